/*
 * Turns one touch or mouse drag into piece commands. Sideways drags step the piece left or right,
 * and short downward drags move it down. An upward drag as the first action swaps the held piece,
 * a quick downward flick drops it, and a tap rotates it. Each accepted step moves startPos to the
 * current point, so the next step needs a fresh drag past a threshold.
 */
using UnityEngine;

public class TouchInput : MonoBehaviour {
	private bool hasMovedSideways = false;
	Vector3 inputPos{
		get {
			if(Input.touchCount > 0){
				return Input.touches[0].position;
			}else{
				return Input.mousePosition;
			}
		}
	}
	bool nothingDoneYet = true;
	bool stopTouch = false;
	float tapSens = 0.5f;
	float sensX = 0.05f;
	float sensY = 0.01f;
	Vector3 startPos;
	float lastActionTime;
	Camera cam;
	TetrisVisualizer tv;
	int flickDownCounter = 0;
	bool slideDownCanLock = false;
	float flickDownTimeout = -1;
	float flickDownDelay = 0.2f;
	void Start () {
		cam = Camera.main;
		tv = (TetrisVisualizer)FindObjectOfType(typeof(TetrisVisualizer));
	}
	void Update () {
		if(BlackBoard.GameInputNotAllowed){
			return;
		}
		if(Input.GetMouseButtonDown(0)){
			startPos = cam.ScreenToViewportPoint(inputPos);
			flickDownCounter = 0;
			flickDownTimeout = Time.time+flickDownDelay;
			lastActionTime = Time.time;
			nothingDoneYet = true;
			stopTouch = false;
			hasMovedSideways = false;
		}else if(Input.GetMouseButton(0) && ! stopTouch){
			Vector3 movement = cam.ScreenToViewportPoint(inputPos)-startPos;
			if(Mathf.Abs(movement.x) > sensX){ // sideways notification only triggered by sideways movement
				hasMovedSideways = true;
				if(movement.x < 0){
					tv.MoveLeft();
				}else{
					tv.MoveRight();
				}
				flickDownCounter = 0;
			}else if(movement.y < -sensY || movement.y > sensY*3){
				if(movement.y < 0){
					flickDownCounter++;
					SlideDown();
				}else if(nothingDoneYet){
					SavePiece();
				}
			}else{
				return; // do not apply "Time.time-lastActionTime"
			}
			lastActionTime = Time.time;
			nothingDoneYet = false;
			startPos += movement;
		}else if(Input.GetMouseButtonUp(0)){ // fall, rotate
			// A flick needs release within 0.2 s of the press, at least two downward steps and no
			// sideways step. It is ignored once a slide has glued the piece.
			if(!stopTouch && Time.time < flickDownTimeout && flickDownCounter >= 2 && !hasMovedSideways){ // last move is a slingshot
				tv.DropPiece();
			}
			if(nothingDoneYet && Time.time-lastActionTime < tapSens){
				nothingDoneYet = false;
				tv.RotatePiece(-1);
			}
		}
	}
	void SlideDown () {
		// Unless slideDownCanLock is set, a slide stops on the last row before gluing. If MoveDown
		// does glue, stopTouch ends the rest of the gesture.
		if(slideDownCanLock || !tv.MoveDownWouldGlue()){
			if(tv.MoveDown()){
				stopTouch = true;
			}
		}
	}
	void SavePiece () {
		tv.SwapSavedPiece();
	}
}
