/*
 * Tracks three lives and reports game over. DescontarVidas decrements them, and at zero it
 * switches the game state, stops the music and shows the lose menu. After 1.5 seconds
 * EstrellaNegra blackens the image at the new lives index.
 */
using UnityEngine.UI;
using DoozyUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class ScoreManager : MonoBehaviour
{
    [SerializeField]
    private Image[] vidasImg;

    int vidas = 3;

    public int vidasFinales { get { return vidas; } }

    public bool DescontarVidas()
    {
        Invoke("EstrellaNegra", 1.5f);
        vidas--;

        if(vidas == 0)
        {
            GameManager.EstadoJuego = GameState.gameover;
            GameManager.GM.PararMusica();
            GameManager.MenuesC.LoseLvl();
            return true;
        }

        return false;
    }
    void EstrellaNegra()
    {
        Debug.Log("Estrella negra");
        // EstrellaNegra runs after the decrement, so the first loss blackens vidasImg[2] and the
        // third blackens vidasImg[0].
        vidasImg[vidas].color = Color.black;
    }
}
