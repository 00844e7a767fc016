/*
 * One sampled point of the track loop: its index, position and direction.
 */
using System;
using UnityEngine;

[Serializable]
public class TrackPoint {
	public int index;
	public Vector3 center;
	public Vector3 tangent;
}
