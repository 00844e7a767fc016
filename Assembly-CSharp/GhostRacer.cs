using UnityEngine;

public class GhostRacer : MonoBehaviour {

	[HideInInspector]	public DataGhost data;
	[HideInInspector]	public Renderer visual;

	void Awake()
	{
		visual = renderer;
	}

	// Replays the recorded run: the ghost stands where it was at the current race time.
	void Update()
	{
		foreach(DataGhostPoint point in data.points)
		{
			if(point.time > GameDirector.use.raceTime) break;
			transform.position = point.position;
			transform.rotation = point.rotation;
		}
	}
}
