/*
 * Defines no fields or methods, so the engine finds nothing to call.
 */
using UnityEngine;

public class GenerateObstacles : MonoBehaviour {
}
