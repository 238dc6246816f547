/*
 * Ping-pongs the object between its start position and pos2, pausing tiempoEspera seconds at each
 * end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MoveTween : MonoBehaviour {

	Vector3 pos1;
	[SerializeField]
	Vector3 pos2;	
	Vector3 puntoActual;

	[SerializeField]
	float velocidad = 5;
	[SerializeField]
	float tiempoEspera = 1;
	bool freno;

	void Start () {
		pos1 = transform.position;
		puntoActual = pos2;
	}

	void FixedUpdate(){
		if (freno)
			return;
		
		transform.position = Vector3.MoveTowards (transform.position, puntoActual, velocidad * Time.deltaTime);
		// MoveTowards lands exactly on the target, so these checks hit; freno then halts
		// FixedUpdate until the coroutine clears it.
		if (transform.position == pos2) {
			puntoActual = pos1;
			StartCoroutine("TiempoFijo");
		} else if (transform.position == pos1) {
			puntoActual = pos2;
			StartCoroutine("TiempoFijo");
		}
	}

	IEnumerator TiempoFijo(){
		freno = true;
		yield return new WaitForSeconds(tiempoEspera);
		freno = false;
	}

}
