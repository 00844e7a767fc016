using System;
using System.Collections;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

// A track as text: one control point a line, x, y and z separated by tabs.
public class DataTrack {

	public Vector3[] controlPoints;
	public string hash;		// MD5 of the text, in hex

	public DataTrack(string text)
	{
		ArrayList points = new ArrayList();
		foreach(string line in text.Split('\n'))
		{
			string[] v = line.Trim().Split('\t');
			if(v.Length >= 3) points.Add(new Vector3(Parse(v[0]), Parse(v[1]), Parse(v[2])));
		}
		controlPoints = (Vector3[]) points.ToArray(typeof(Vector3));
		hash = Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(text)));
	}

	static float Parse(string value) { return float.Parse(value, CultureInfo.InvariantCulture); }
}
