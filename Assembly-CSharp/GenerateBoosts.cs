/*
 * Declares nothing, so attaching it gives an object no behaviour.
 */
using UnityEngine;

public class GenerateBoosts : MonoBehaviour {
}
