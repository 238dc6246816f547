/*
 * Whenever anything outside layer 8 collides with or enters the platform, re-enables its Joint2D
 * and returns it to the position recorded in Start.
 */
using UnityEngine;

public class PlataformaRompible : MonoBehaviour {

	Vector3 posInicial;
	void Start () {
		posInicial = transform.position;
	}

	
	private void OnCollisionEnter2D(Collision2D col) {
		if(col.gameObject.layer != 8) {
			ReiniciarPlataforma();
			Debug.Log("Colisionando...");
		}
	}

	private void OnTriggerEnter2D(Collider2D col) {
		if(col.gameObject.layer != 8) {
			ReiniciarPlataforma();
			Debug.Log("Colisionando...");
		}
	}

	void ReiniciarPlataforma(){
		gameObject.GetComponent<Joint2D>().enabled = true;
		transform.position = posInicial;
	}

}
