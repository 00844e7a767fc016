using System;
using System.Globalization;
using UnityEngine;

public class DataGhostPoint {

	public float time;
	public Vector3 position;
	public Quaternion rotation;

	public DataGhostPoint(float time, Vector3 position, Quaternion rotation)
	{
		this.time = time;
		this.position = position;
		this.rotation = rotation;
	}

	// Reads a line that Serialize wrote.
	public DataGhostPoint(string line)
	{
		float[] v = Array.ConvertAll(line.Trim().Split('\t'), s => float.Parse(s, CultureInfo.InvariantCulture));
		time = v[0];
		position = new Vector3(v[1], v[2], v[3]);
		rotation = Quaternion.Euler(new Vector3(v[4], v[5], v[6]));
	}

	// Time, position and rotation (Euler angles) on one line, separated by tabs.
	public string Serialize()
	{
		Vector3 e = rotation.eulerAngles;
		return string.Format(CultureInfo.InvariantCulture, "{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}", time, position.x, position.y, position.z, e.x, e.y, e.z);
	}
}
