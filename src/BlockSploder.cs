using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Blocks of removed rows fly off from their place and are gone when the effects end.
/// </summary>
public class BlockSploder : MonoBehaviour {
	class Burst {
		public Transform block;
		public Vector3 velocity;
		public float endAt;
	}
	List<Burst> bursts = new List<Burst>();
	TetrisVisualizer tv;

	void Start () {
		tv = (TetrisVisualizer)FindObjectOfType(typeof(TetrisVisualizer));
	}

	public void Explode (Transform block) {
		bursts.Add(new Burst{
			block = block,
			velocity = new Vector3(Random.Range(-0.5f,0.5f), Random.Range(-0.5f,0.5f), 0),
			endAt = Time.time+tv.effectsDuration
		});
	}

	void Update () {
		foreach (Burst burst in bursts.ToArray()) {
			if(Time.time >= burst.endAt){
				Destroy(burst.block.gameObject);
				bursts.Remove(burst);
			}else{
				burst.block.localPosition += burst.velocity;
			}
		}
	}
}
