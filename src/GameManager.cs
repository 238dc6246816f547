using UnityEngine;

/// <summary>
/// One in each level scene: the level's scripts reach each other through its statics.
/// </summary>
public class GameManager : MonoBehaviour {

	public static GameState EstadoJuego;
	public static GameManager GM;
	public static ScoreManager ScoreM;
	public static MenuesController MenuesC;
	public static CamaraFollow CamaraF;
	public static AdMob_Portada adMob;

	[SerializeField]
	AudioSource musica;

	void Awake(){
		GM = this;
		ScoreM = FindObjectOfType<ScoreManager>();
		MenuesC = FindObjectOfType<MenuesController>();
		CamaraF = FindObjectOfType<CamaraFollow>();
		adMob = FindObjectOfType<AdMob_Portada>();
		// The player waits until the level's start button calls MenuesController.EmpezarLvl.
		EstadoJuego = GameState.pause;
		musica.Play();
	}

	public void PararMusica(){
		musica.Stop();
	}
}
