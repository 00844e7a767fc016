using System.Collections;
using UnityEngine;

public class Racer : MonoBehaviour {

	[HideInInspector]	public ArrayList ghostPoints;

	void Awake()
	{
		ghostPoints = new ArrayList();
	}

	// While the race runs, each frame's position and rotation are recorded for the ghost.
	void Update()
	{
		if(GameDirector.use.isRacing)
			ghostPoints.Add(new DataGhostPoint(GameDirector.use.raceTime, transform.position, transform.rotation));
	}
}
