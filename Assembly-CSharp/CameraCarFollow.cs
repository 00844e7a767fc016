/*
 * Stores the followed Car, its Rigidbody and a rotation damping of 3.
 */
using UnityEngine;

public class CameraCarFollow : MonoBehaviour {

	public Car target;
	public Rigidbody rbCar;
	public float rotationDamping = 3;
}
