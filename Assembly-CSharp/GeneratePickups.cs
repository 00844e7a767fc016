/*
 * An empty MonoBehaviour: once attached, it has no messages to receive.
 */
using UnityEngine;

public class GeneratePickups : MonoBehaviour {
}
