using UnityEngine;

public class GenerateProps : MonoBehaviour {

	public GameObject[] props;
	public int interval = 10;
	public float distance = 12;

	// Places the props in turn beside the track, one every interval points.
	public void Generate()
	{
		GeneratePath path = GameDirector.use.path;
		for(int i = 0; i < path.points.Length; i += interval)
		{
			TrackPoint point = path.points[i];
			Vector3 side = Vector3.Cross(point.tangent, Vector3.up);
			Instantiate(props[i / interval % props.Length], point.center + side * distance, Quaternion.identity);
		}
	}
}
