/*
 * An empty component: attached to an object, it runs nothing.
 */
using UnityEngine;

public class PlayerInput : MonoBehaviour {
}
