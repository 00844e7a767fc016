using System.Collections;
using UnityEngine;

public class GeneratePath : MonoBehaviour {

	public int pointsPerSegment = 10;
	public int checkpointInterval = 10;
	[HideInInspector]	public GameObject prefabBarrier;
	[HideInInspector]	public Material materialDirt;
	[HideInInspector]	public TrackPoint[] points;
	[HideInInspector]	public TrackPoint[] checkpoints;

	// Builds the closed loop of track points through the bridge's control points, with a
	// checkpoint every checkpointInterval points. No meshes are built, as nothing is drawn.
	public void GenerateMeshes()
	{
		Vector3[] control = GameDirector.use.bridge.track.controlPoints;
		ArrayList list = new ArrayList();
		ArrayList check = new ArrayList();
		for(int i = 0; i < control.Length; i++)
		{
			Vector3 next = control[(i + 1) % control.Length];
			for(int j = 0; j < pointsPerSegment; j++)
			{
				TrackPoint point = new TrackPoint();
				point.index = list.Count;
				point.center = Vector3.Lerp(control[i], next, (float)j / pointsPerSegment);
				point.tangent = (next - control[i]).normalized;
				if(point.index % checkpointInterval == 0) check.Add(point);
				list.Add(point);
			}
		}
		points = (TrackPoint[]) list.ToArray(typeof(TrackPoint));
		checkpoints = (TrackPoint[]) check.ToArray(typeof(TrackPoint));
	}

	// The loop is closed, so any index wraps around it, a negative one too.
	public TrackPoint GetPoint(int index)
	{
		return points[(index % points.Length + points.Length) % points.Length];
	}
}
