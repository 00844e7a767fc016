using System;

[Serializable]
public class RaceCheckpoint {
	public TrackPoint trackPoint;
	public bool isLap;		// the first checkpoint of a lap
}
