/*
 * Holds one text string on a scene object; it has no behaviour of its own.
 */
using UnityEngine;

public class Ayuda : MonoBehaviour {
	public string texto;
}
