/*
 * Draws a gizmo icon at the object's position in the Scene view.
 */
using UnityEngine;

public class HelperIcon : MonoBehaviour
{
	public void OnDrawGizmos()
	{
		Gizmos.DrawIcon( transform.position, "helperBlue.tif");
	}
}
