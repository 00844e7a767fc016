/*
 * Has no members; the example scene puts it on a Track Tour object.
 */
using UnityEngine;

public class CameraTrackPath : MonoBehaviour {
}
