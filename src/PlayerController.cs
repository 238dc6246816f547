/*
 * Drives a 2D player that jumps left or right depending on which half of the screen is tapped.
 * Each jump in a chain is weaker than the last until ground contact resets the chain. The player
 * carries one of two color tags: hitting a differently tagged object on layers 9 or 12 costs a
 * life, while same-tagged surfaces record the respawn point. Trigger zones swap the color, finish
 * the level, handle falls or show help text. Lives and game state go through GameManager and its
 * ScoreManager, and respawns run through delayed Invoke calls.
 */
using DoozyUI;
using DynamicLight2D;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class PlayerController : MonoBehaviour
{
    [Header("Luz y Animador")]
    [SerializeField]
    private Animator visual;

    [SerializeField]
    private GameObject luz;

    [Header("Colores")]
    [SerializeField]
    private Color[] colores;
    [SerializeField]
    private string[] tagsColores;
    [SerializeField]
    private ParticleSystem partMuerte;

    [SerializeField]
    private LayerMask layerMask;

    /// <summary>
    /// These are the current jump strengths. They shrink by porcentajeSalto after each jump and go
    /// back to saltoX and saltoY in ReiniciarVelocidad.
    /// </summary>
    float saltoActualX;
    float saltoActualY;

    #region Datos de salto
    [Header("Datos de salto")]
    [SerializeField]
    int maxSaltos = 11;
    [SerializeField]
    float velocidad = 20f;
    [SerializeField]
    private float maximaValorCaida = 2.5f;
    [SerializeField]
    private float menorValorCaida = 2f;
    [SerializeField]
    private float saltoY = 17f;
    [SerializeField]
    private float saltoX = 12f;
    [SerializeField]
    private float porcentajeSalto = 0.8f;
    [SerializeField]
    private float tiempoCaida = 1f;
    #endregion

    /// <summary>
    /// This is the tag of the last safe surface. On respawn it is compared with the player's own
    /// tag so the color can be switched to match.
    /// </summary>
    private string ultimoTag = "1";

    Rigidbody2D rb2d;

    int indiceColor = 0;

    /// <summary>
    /// Respawn position, updated on landing on a same-tagged surface that is not breakable.
    /// </summary>
    Vector3 ultimaPosicion;

    /// <summary>
    /// Blocks a new color change for 0.5 seconds, so one trigger cannot flip the color twice.
    /// </summary>
    bool cambiandoColor;

    int saltos = 0;
    void Start()
    {
        ultimaPosicion = transform.position;
        saltoActualY = saltoY;
        saltoActualX = saltoX;

        rb2d = GetComponent<Rigidbody2D>();
    }
    private void FixedUpdate()
    {
        // Adds extra gravity on top of the normal gravity. With maximaValorCaida 2.5, a falling
        // body gets 1.5 times gravity added, or 2.5 times in total. With menorValorCaida 2, a
        // rising body gets 2 times in total.
        if (rb2d.velocity.y < 0)
        {
            rb2d.velocity += Vector2.up * Physics2D.gravity * (maximaValorCaida - 1) * Time.deltaTime;
        }
        else if (rb2d.velocity.y >= 0)
        {
            rb2d.velocity += Vector2.up * Physics2D.gravity * (menorValorCaida - 1) * Time.deltaTime;
        }
    }
    void Update()
    {
        if (GameManager.EstadoJuego == GameState.playing)
        {
            // A thin box under the pivot, 0.48 wide and spanning 0.35 to 0.36 below it, serves as
            // the ground check. It detects only colliders in layerMask.
            Collider2D col = Physics2D.OverlapArea(new Vector2(this.transform.position.x -.24f,this.transform.position.y -.35f), new Vector2(this.transform.position.x +.24f, this.transform.position.y - .36f), layerMask);

            // These lines only draw the check box in the editor Scene view.
            Debug.DrawLine(new Vector3(this.transform.position.x -.24f, this.transform.position.y - .35f, 0), new Vector3(this.transform.position.x + .24f, this.transform.position.y - .36f, 0), Color.green);
            Debug.DrawLine(new Vector3(this.transform.position.x + .24f, this.transform.position.y, 0), new Vector3(this.transform.position.x + .24f, this.transform.position.y - .36f, 0), Color.green);
            Debug.DrawLine(new Vector3(this.transform.position.x - .24f, this.transform.position.y - .35f, 0), new Vector3(this.transform.position.x - .24f, this.transform.position.y, 0), Color.green);
            Debug.DrawLine(new Vector3(this.transform.position.x - .24f, this.transform.position.y, 0), new Vector3(this.transform.position.x + .24f, this.transform.position.y, 0), Color.green);
            // The jump chain resets only when the player touches ground while rotated. Landing
            // upright keeps the reduced strength and the jump count.
            if (col && this.transform.rotation != Quaternion.identity)
            {
                ReiniciarVelocidad();
                this.transform.rotation = Quaternion.identity;
                visual.SetBool("Saltando", false);
                Debug.Log("REINICIAR VELOCIDAD");
            }

            if (Input.GetMouseButtonDown(0) && saltos < maxSaltos)
            {
                float posX = Input.mousePosition.x;

                // A tap on the left half jumps left, and the torque spins the body the other way
                // from the right jump.
                if (posX < Screen.width * .5f)
                {
                    Vector2 cuanto = new Vector2(-saltoActualX * velocidad, saltoActualY * velocidad);
                    rb2d.velocity = Vector2.zero;
                    rb2d.AddForce(cuanto);
                    rb2d.AddTorque(saltoActualX + Time.deltaTime);
                }
                else if (posX < Screen.width * .5f - 65 || Input.mousePosition.y < Screen.height - 65)
                {
                    Vector2 cuanto = new Vector2(saltoActualX * velocidad, saltoActualY * velocidad);
                    rb2d.velocity = Vector2.zero;
                    rb2d.AddForce(cuanto);
                    rb2d.AddTorque(-saltoActualX + Time.deltaTime);
                }
                else
                {
                    return;
                }

                saltos++;
                UIManager.PlaySound("Salto");
                // The force just applied used the value before scaling. With saltoY 17 and
                // porcentajeSalto 0.8, successive jumps use 17, 13.6 and then 10.88, and the chain
                // stops at maxSaltos.
                saltoActualY = saltoActualY * porcentajeSalto;
                saltoActualX = saltoActualX * porcentajeSalto;
                visual.SetBool("Saltando", true);
            }
        }
    }

    public void ReiniciarVelocidad()
    {
        saltoActualY = saltoY;
        saltoActualX = saltoX;
        saltos = 0;
    }
    private void OnCollisionEnter2D(Collision2D col)
    {
        // Only objects on layers 9 and 12 take part in color checks.
        if (col.gameObject.layer == 9 || col.gameObject.layer == 12)
        {
            if (col.transform.tag != this.transform.gameObject.tag)
            {
                // The hit is handled only while the player is active, so a hidden player awaiting
                // respawn loses no more lives.
                if (this.gameObject.activeSelf)
                {
                    // DescontarVidas returns true when the last life is gone. In that case the
                    // player is destroyed instead of hidden and respawned after 1.5 seconds.
                    bool gameOver = GameManager.ScoreM.DescontarVidas();

                    if (!gameOver)
                    {
                        this.gameObject.SetActive(false);
                        Invoke("RestartearPJ", 1.5f);
                    }
                    else
                    {
                        Destroy(this.gameObject);
                    }

                    // Muerte still runs after Destroy, because Unity removes the object at the end
                    // of the frame.
                    Muerte();
                }
            }
            else if (col.transform.tag == this.transform.gameObject.tag)
            {
                Debug.Log("MISMO TAG...");
                if (col.transform.name.Contains("Padre"))
                {
                    // Parenting to a "Padre" object makes the player move with it.
                    // OnCollisionExit2D clears the parent again.
                    this.transform.parent = col.transform;
                }
                else if (col.transform.name.Contains("Caja"))
                {
                    UIManager.PlaySound("ChoqueCaja");
                }
                else if (!col.gameObject.name.Contains("Rompible"))
                {
                    ultimaPosicion = this.transform.position;
                    ultimoTag = col.transform.tag;
                }
            }

            // A breakable platform starts to fall whichever color touched it.
            if (col.transform.name.Contains("Rompible"))
            {
                StartCoroutine(CaidaPlataforma(col.gameObject));
            }

            Debug.Log("TAG COLLISION: " + col.transform.tag);
        }

    }
    System.Collections.IEnumerator CaidaPlataforma(GameObject plataforma)
    {
        yield return new WaitForSeconds(tiempoCaida);

        // Disabling the joint releases the platform after tiempoCaida seconds. The platform must
        // have a Joint2D.
        plataforma.transform.GetComponent<Joint2D>().enabled = false;

    }
    private void OnCollisionExit2D(Collision2D col)
    {
        if (col.transform.name.Contains("Padre"))
        {
            this.transform.parent = null;
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag == "CambiarColor")
        {
            if (!cambiandoColor)
            {
                UIManager.PlaySound("CambiarColor");
                // The current index is passed in and CambiarColor switches to the other one.
                CambiarColor(indiceColor);
            }
        }
        else if (col.gameObject.tag == "WinLvl")
        {
            col.gameObject.transform.DOScale(Vector3.zero, 2f);
            // The camera is pointed at itself before the player is destroyed, so it does not
            // follow a destroyed object.
            GameManager.CamaraF.objectFollow = Camera.main.gameObject;
            Destroy(this.gameObject);
            GameManager.MenuesC.WinLvl(GameManager.ScoreM.vidasFinales);

            UIManager.PlaySound("CompleteLvl");
        }
        else if (col.gameObject.tag == "Precipicio")
        {
            if (GameManager.EstadoJuego == GameState.playing)
            {
                // The pause state stops input in Update and blocks repeat falls until Precipicio
                // sets the game back to playing.
                GameManager.EstadoJuego = GameState.pause;
                GameManager.CamaraF.objectFollow = null;
                UIManager.PlaySound("CaidaPlayer");
                bool gameOver = GameManager.ScoreM.DescontarVidas();

                if (!gameOver)
                {
                    Invoke("Precipicio", 1.5f);
                }
                else
                {
                    Destroy(this.gameObject);
                }
            }
        }
        else if (col.gameObject.tag == "Ayuda")
        {
            string texto = col.GetComponent<Ayuda>().texto;
            GameManager.MenuesC.ActivarAyuda(texto);
            Destroy(col.gameObject);
        }
    }
    void Precipicio()
    {
        // With two colors, one switch restores the color of the last safe surface, so the player
        // does not respawn on a surface that kills it.
        if (this.transform.tag != ultimoTag)
        {
            CambiarColor(indiceColor);
        }

        this.transform.position = ultimaPosicion;
        this.transform.parent = null;
        // Velocity and the jump chain are cleared, so the player starts still with full jump
        // strength.
        rb2d.velocity = Vector2.zero;
        ReiniciarVelocidad();
        GameManager.CamaraF.objectFollow = this.transform.gameObject;
        GameManager.EstadoJuego = GameState.playing;
        UIManager.PlaySound("PerderVida");
    }
    private void Muerte()
    {
        var moduleMuerte = partMuerte.main;

        // startColor is set on the prefab before Instantiate, so the spawned copy takes the
        // current color.
        moduleMuerte.startColor = colores[indiceColor];

        ParticleSystem psmuerte = Instantiate(partMuerte, this.transform.position, Quaternion.identity);

        UIManager.PlaySound("Muerte");
        Destroy(psmuerte.gameObject, 3f);

        if (this.transform.tag != ultimoTag)
        {
            CambiarColor(indiceColor);
        }
    }
    private void RestartearPJ()
    {
        // Only the parent, position and active state are restored here. Color was already handled
        // in Muerte.
        this.transform.parent = null;
        this.transform.position = ultimaPosicion;
        this.gameObject.SetActive(true);

        UIManager.PlaySound("PerderVida");
    }
    void CambiarColor(int indice)
    {
        cambiandoColor = true;
        // The index switches between 0 and 1, so colores and tagsColores need at least two
        // entries.
        if (indice == 0)
        {
            indiceColor = 1;
        }
        else
        {
            indiceColor = 0;
        }

        // The tag drives the collision color checks, and the lines below update light, sprite and
        // trail to match.
        this.transform.tag = tagsColores[indiceColor];

        Color nuevoColor = colores[indiceColor];
        luz.GetComponent<DynamicLight>().LightColor = nuevoColor;

        visual.GetComponent<SpriteRenderer>().color = nuevoColor;

        TrailRenderer trail = GetComponent<TrailRenderer>();
        Gradient gradient = trail.colorGradient;

        GradientColorKey[] colorKeys = new GradientColorKey[2];

        colorKeys[0] = new GradientColorKey(nuevoColor, 0.0f);
        // Only the start key is replaced. The trail's existing end color key is kept, which
        // requires the current gradient to have at least two color keys.
        colorKeys[1] = gradient.colorKeys[1];
        gradient.SetKeys(colorKeys, gradient.alphaKeys);
        trail.colorGradient = gradient;
        // The lock set at the top is released after 0.5 seconds.
        Invoke("TerminarCambiandoColor", .5f);
    }
    void TerminarCambiandoColor()
    {
        cambiandoColor = false;
    }
    public void TimeScaleZero()
    {
        GameManager.EstadoJuego = GameState.pause;
        // A time scale of 0 freezes physics and timed Invoke calls, and the pause state stops
        // input in Update.
        Time.timeScale = 0;
    }
    public void TimeScaleOne()
    {
        GameManager.EstadoJuego = GameState.playing;
        Time.timeScale = 1;
    }

}
