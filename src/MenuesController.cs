/*
 * Drives the level's overlay menus and saved progress. On a win it spawns particles, passes the
 * star count to MenuLvlComplete, saves totals to PlayerPrefs, reports a score and, three seconds
 * later, shows the completion menu over the black backdrop. Other buttons show or hide DoozyUI
 * elements, set Time.timeScale and GameManager.EstadoJuego, or load scenes.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.SocialPlatforms;

public class MenuesController : MonoBehaviour {

	[SerializeField]
	GameObject menuLvlComplete;
	[SerializeField]
	GameObject menuLose;
	[SerializeField]
	GameObject menuPause;
	[SerializeField]
	GameObject menuFondoNegro;
	[SerializeField]
	GameObject ayudaInGame;
	[SerializeField]
	GameObject ayudaGlobal;
	[SerializeField]
	TextMeshProUGUI txtAyuda;
    [Header("Fondo Negro Imagen")]
	[SerializeField]
	Image fondoNegroImg;
    [Header("Particulas")]
	[SerializeField]
	ParticleSystem partWinLvl;


    void Start(){
		menuFondoNegro.GetComponent<DoozyUI.UIElement>().Hide(false);

		// On build index 1 the global help is destroyed once the "ayuda" key exists; otherwise the
		// key is set, so the help shows only on the first visit.
		if(SceneManager.GetActiveScene().buildIndex == 1 && PlayerPrefs.HasKey("ayuda")) {
            Destroy(ayudaGlobal);
        } else {
			PlayerPrefs.SetInt("ayuda", 1);
		}
    }


	public void WinLvl(int estrellas) {
		Vector3 posInst = new Vector3(transform.position.x, transform.position.y + 8, 0);
		Instantiate(partWinLvl, posInst, Quaternion.Euler(-180, 0, 0));
		// The count must be in place before MenuLvlComplete lights its stars, since that component
		// reads it.
		menuLvlComplete.GetComponent<MenuLvlComplete>().estrellasObtenidas = estrellas;
		Invoke("TiempoWinLvl", 3f);
		
		int estrellasTot = PlayerPrefs.GetInt("EstrellasObtenidas733", 0);
        PlayerPrefs.SetInt("EstrellasObtenidas733", estrellasTot + estrellas);
        int lvlActual = SceneManager.GetActiveScene().buildIndex;
        // Only raises the saved record: at build index 5 with 3 stored, it becomes 6; build index
        // 18 never changes it.
        if(lvlActual != 18 && PlayerPrefs.GetInt("NivelAlcanzado950", 1) < lvlActual + 1) { 
            PlayerPrefs.SetInt("NivelAlcanzado950", SceneManager.GetActiveScene().buildIndex + 1);
        }
		Social.ReportScore(estrellasTot + estrellas, "YOUR_LEADERBOARD_ID", success => { return;
		});
	}


	void TiempoWinLvl(){
		ActivarFondoNegro();
		menuLvlComplete.SetActive(true);
		menuLvlComplete.GetComponent<DoozyUI.UIElement>().Show(false);
		
	}


	public void LoseLvl(){
		menuLose.SetActive(true);
		menuLose.GetComponent<DoozyUI.UIElement>().Show(false);
		ActivarFondoNegro();
	}

	public void Pausa(){
		// A timeScale of 0 stops time-scaled motion and Invoke delays until VolverTimeScale sets
		// it back to 1.
		Time.timeScale = 0;
		GameManager.EstadoJuego = GameState.pause;
	}
	public void BackPausa(){
		menuFondoNegro.GetComponent<DoozyUI.UIElement>().Hide(false);
		menuPause.GetComponent<DoozyUI.UIElement>().Hide(false);
		DoozyUI.UIManager.PlaySound("Camera Shutter");
	}

	void ActivarFondoNegro(){
		menuFondoNegro.SetActive(true);
		menuFondoNegro.GetComponent<DoozyUI.UIElement>().Show(false);
	}

	public void EmpezarLvl(){
		Color colorPuro = Color.black;
        colorPuro.a = 0.5f;
        fondoNegroImg.color = colorPuro;
		GameManager.EstadoJuego = GameState.playing;
		
	}

	public void BtnHome() {
		GameManager.adMob.AzarIntersticial();
        SceneManager.LoadScene(0);
		// LoadScene finishes after this frame, so this reset still runs and undoes a pause before
		// the menu scene.
		VolverTimeScale();
    }

    public void BtnRetry() {
		GameManager.adMob.AzarIntersticial();
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void BtnContinue() {
		GameManager.adMob.AzarIntersticial();
        int lvlActual = SceneManager.GetActiveScene().buildIndex;
		// Past build index 17 the current level is reloaded instead of advancing.
		if(lvlActual < 18) {
			SceneManager.LoadScene(lvlActual + 1);
		} else {
			SceneManager.LoadScene(lvlActual);
		}
    }

    public void VolverTimeScale() {
        Time.timeScale = 1;
		GameManager.EstadoJuego = GameState.playing;
		
    }
	public void CargarEscena(int indice){
		SceneManager.LoadScene(indice);
	}


	public void ActivarAyuda(string texto){
		// While the help panel is already active, the new text is ignored.
		if(!ayudaInGame.activeSelf){
			txtAyuda.text = texto;
			ayudaInGame.SetActive(true);
			ayudaInGame.GetComponent<DoozyUI.UIElement>().Show(false);
		}
	}

	

}
