/*
 * Has no members, so an object carrying it gains no behaviour.
 */
using UnityEngine;

public class GeneratePlot : MonoBehaviour {
}
