/*
 * Handles title-screen buttons: loading scenes, a sound toggle stored under PlayerPrefs key
 * "VolumenJuego11", and opening a store page. The sound button's sprite decides which way the
 * toggle goes, and ChequearVolumen sets the sprite, master volume and a click sound together.
 */
using DoozyUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BtnsPortada : MonoBehaviour
{
    [SerializeField]
    private Image btnSonido;
    [SerializeField]
    private Sprite[] spritesBtnSonido;

    private void Start()
    {
        // Only the muted case needs work at startup, because the default value 1 keeps the sprite
        // and volume set in the inspector.
        if (PlayerPrefs.GetInt("VolumenJuego11", 1) == 0)
        {
            ChequearVolumen(1, 0);
        }
    }
    public void BtnLoadLevel(int escena)
    {
        SceneManager.LoadScene(escena);
    }
    public void CambiarSonido()
    {
        // Sprite index 1 marks muted, matching ChequearVolumen(1, 0) when the volume is 0.
        if (btnSonido.sprite == spritesBtnSonido[1])
        {
            PlayerPrefs.SetInt("VolumenJuego11", 1);
            ChequearVolumen(0, 1);
        }
        else
        {
            PlayerPrefs.SetInt("VolumenJuego11", 0);
            ChequearVolumen(1, 0);
        }
    }

    void ChequearVolumen(int sprite, float volumen)
    {
        btnSonido.sprite = spritesBtnSonido[sprite];
        UIManager.Soundy.masterVolume = volumen;
        UIManager.PlaySound("Camera Shutter");
    }

    public void BtnRate()
    {
        Application.OpenURL("market://details?id=com.lorrorio.geometryJump");
    }
}
