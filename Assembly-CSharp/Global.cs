using System.Collections;
using UnityEngine;

public class Global : MonoBehaviour {

	public static Global use;

	void Awake()
	{
		use = this;
	}

	// Counts real seconds, so it runs on while Time.timeScale is 0.
	public IEnumerator WaitForRealSeconds(float seconds)
	{
		float end = Time.realtimeSinceStartup + seconds;
		while(Time.realtimeSinceStartup < end) yield return null;
	}
}
