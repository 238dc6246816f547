/*
 * Stays still until something on layer 8 touches it, then ping-pongs between its start position
 * and pos2 with no further trigger needed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MoveTweenUnicaVez : MonoBehaviour {

	Vector3 pos1;
	[SerializeField]
	Vector3 pos2;	
	Vector3 puntoActual;

	[SerializeField]
	float velocidad = 5;
	[SerializeField]
	float tiempoEspera = 1;
	/// <summary>
	/// Starting true keeps FixedUpdate idle before the first layer 8 collision.
	/// </summary>
	bool freno = true;

	void Start () {
		pos1 = transform.position;
		puntoActual = pos2;
	}

	void FixedUpdate(){
		if (freno)
			return;
		
		transform.position = Vector3.MoveTowards (transform.position, puntoActual, velocidad * Time.deltaTime);
		if (transform.position == pos2) {
			puntoActual = pos1;
			// A tiempoEspera of 0 skips the pause, so the object turns around at once without
			// stopping.
			if(tiempoEspera != 0)
				StartCoroutine("TiempoFijo");
		} else if (transform.position == pos1) {
			puntoActual = pos2;
			if(tiempoEspera != 0)
				StartCoroutine("TiempoFijo");
		}
	}

	IEnumerator TiempoFijo(){
		freno = true;
		yield return new WaitForSeconds(tiempoEspera);
		freno = false;
	}

	private void OnCollisionEnter2D(Collision2D col) {
		if(col.gameObject.layer == 8) {
			freno = false;
		}
	}
}
