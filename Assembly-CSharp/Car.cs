using UnityEngine;

public class Car : MonoBehaviour {

	public bool autoControlOn = true;		// the car drives itself: before the start and after the finish
	[HideInInspector]	public Racer racer;

	void Awake()
	{
		racer = (Racer)GetComponent(typeof(Racer));
	}
}
