/*
 * Reveals earned stars one by one, half a second apart, up to the count stored in
 * estrellasObtenidas.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuLvlComplete : MonoBehaviour {

	[SerializeField]
	GameObject[] estrellas;
	[SerializeField]
	GameObject partWinStar;
	public int estrellasObtenidas { get; set; } 
	int indice;
	
	public void ActivarEstrellas(){
		RevisarEstrellas();
	}
	void RevisarEstrellas(){
		// Reschedules itself each pass, so a count of 2 lights stars 0 and 1, then stops.
		if(indice < estrellasObtenidas) {
			estrellas[indice].GetComponent<Image>().color = Color.white;
			Instantiate(partWinStar, estrellas[indice].transform.position, Quaternion.identity);
			DoozyUI.UIManager.PlaySound("UnaEstrella");
			indice++;
			Invoke("RevisarEstrellas", 0.5f);
			Debug.Log("Revisando Estrellas");
		}
	}

}
