using UnityEngine;

/// <summary>
/// The ten best scores with their names, kept in PlayerPrefs and shown in this object's TextMesh.
/// </summary>
public class HighScore : MonoBehaviour {
	internal bool keyboardActive = false;
	internal float playerAdmiringHighScoreTimeOver = -1;
	float admiringDuration = 3;
	int tableLength = 10;
	int newScore;
	string playerName = "";
	TextMesh tm;

	void Awake () {
		tm = GetComponent<TextMesh>();
	}

	/// <summary>
	/// Asks for a name when the score enters the table, else shows the table at once.
	/// </summary>
	public void GetPlayerNameForHighScores (int score) {
		newScore = score;
		if(score > PlayerPrefs.GetInt("HighScore"+(tableLength-1))){
			playerName = "";
			keyboardActive = true;
			ShowNamePrompt();
		}else{
			ShowTable();
		}
	}

	void Update () {
		if(!keyboardActive){
			return;
		}
		foreach (char c in Input.inputString) {
			if(c == '\b'){
				if(playerName.Length > 0){
					playerName = playerName.Substring(0, playerName.Length-1);
				}
			}else if(c == '\n' || c == '\r'){
				AddEntry(newScore, playerName);
				keyboardActive = false;
				ShowTable();
				return;
			}else{
				playerName += c;
			}
		}
		ShowNamePrompt();
	}

	void ShowNamePrompt () {
		tm.text = "New high score "+newScore+"! Your name: "+playerName;
	}

	/// <summary>
	/// Puts the entry in at its rank, below equal scores, and saves the table; the last entry drops out.
	/// </summary>
	void AddEntry (int score, string name) {
		int rank = tableLength-1;
		while(rank > 0 && score > PlayerPrefs.GetInt("HighScore"+(rank-1))){
			PlayerPrefs.SetInt("HighScore"+rank, PlayerPrefs.GetInt("HighScore"+(rank-1)));
			PlayerPrefs.SetString("HighScoreName"+rank, PlayerPrefs.GetString("HighScoreName"+(rank-1)));
			rank--;
		}
		PlayerPrefs.SetInt("HighScore"+rank, score);
		PlayerPrefs.SetString("HighScoreName"+rank, name);
		PlayerPrefs.Save();
	}

	void ShowTable () {
		string text = "HIGH SCORES";
		for (int i = 0; i < tableLength && PlayerPrefs.GetInt("HighScore"+i) > 0; i++) {
			text += "\n"+(i+1)+". "+PlayerPrefs.GetString("HighScoreName"+i)+" "+PlayerPrefs.GetInt("HighScore"+i);
		}
		tm.text = text;
		playerAdmiringHighScoreTimeOver = Time.time+admiringDuration;
	}
}
