using UnityEngine;

/// <summary>
/// Holds a Facebook ID on a circuit list item's button.
/// </summary>
public class WebUserCircuitInfo : MonoBehaviour {

	public string facebookID;
}
