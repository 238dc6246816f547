/*
 * Drives the game's scenes through xUnit facts and checks scene objects, PlayerPrefs keys and
 * console output. A test loads a build-index scene with Cargar, starts play with Jugar, taps with
 * Tocar or teleports with Poner, and advances time with Engine.Step and Engine.Run. Logged sounds,
 * ad calls and URLs go to the salida writer, so Veces can count how often one happened. The
 * constructor sets up the engine, the scene builder and the purchase flag before any scene loads,
 * because the tests read GameManager, PlayerPrefs and IapVerificador.comprado as statics.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using DynamicLight2D;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The jobs, run through the example's scenes and the engine stand-in's steps. One class, so the
/// tests run one at a time; each starts from no scene, no saved preferences and time scale 1.
/// </summary>
public class Pruebas {

	/// <summary>
	/// Holds all console text since the constructor, so Veces counts are cumulative for the whole
	/// test, not per step.
	/// </summary>
	readonly StringWriter salida = new();

	public Pruebas(){
		Engine.Reset();
		// Scenes requested through SceneManager.LoadScene are built by Escenas.Construir; this
		// must be set before the first Cargar.
		Engine.BuildScene = Escenas.Construir;
		// A static flag, cleared here because tests set it true to block ads and would otherwise
		// leak it.
		IapVerificador.comprado = false;
		Console.SetOut(salida);
	}

	/// <summary>
	/// Counts literal occurrences of texto; Regex.Escape keeps the dots in texts like
	/// "Colisionando..." from matching any character. For example, eleven jump sounds logged gives
	/// 11.
	/// </summary>
	int Veces(string texto) => Regex.Matches(salida.ToString(), Regex.Escape(texto)).Count;

	/// <summary>Loads the scene and runs the step in which its scripts start.</summary>
	static void Cargar(int escena){
		SceneManager.LoadScene(escena);
		// LoadScene takes effect on a later step, which is why BtnLoadLevel and BtnContinue are
		// each followed by one Step before the active index is checked.
		Engine.Step();
		Engine.Step();
	}

	/// <summary>
	/// Returns the level's player after pressing start; before EmpezarLvl taps don't jump, as
	/// MenusDelNivel checks.
	/// </summary>
	static PlayerController Jugar(int nivel = 1){
		Cargar(nivel);
		GameManager.MenuesC.EmpezarLvl();
		return Object.FindObjectOfType<PlayerController>();
	}

	/// <summary>
	/// Taps at (x, y) and runs one step. With the defaults, x 900 is a right-hand tap and x 100 a
	/// left-hand one.
	/// </summary>
	static void Tocar(float x, float y = 900){
		Input.Tap(x, y);
		Engine.Step();
	}

	/// <summary>
	/// The step after the move lets triggers at the new spot act before the caller asserts, for
	/// example the tag change at (2.25, 1).
	/// </summary>
	static void Poner(Component objeto, float x, float y){
		objeto.transform.position = new Vector3(x, y, 0);
		Engine.Step();
	}

	/// <summary>
	/// GameObject.Find skips inactive objects, so Assert.Null on a menu also covers a hidden one.
	/// </summary>
	static GameObject Buscar(string nombre) => GameObject.Find(nombre);

	/// <summary>The default run of the example: two jumps to the right reach WinLvl.</summary>
	static void Ganar(){
		// Each round is a right jump plus one second to land; the first passes the door that turns
		// the player magenta.
		for(int i = 0; i < 2; i++) {
			Tocar(900);
			Engine.Run(1);
		}
	}

	[Fact]
	public void PortadaJuegaGuardaElSonidoYAbreLaTienda(){
		Cargar(0);
		// Toggling once stores 0, and reloading the title shows the saved value applied to
		// Soundy's master volume.
		Object.FindObjectOfType<BtnsPortada>().CambiarSonido();
		Assert.Equal(0, PlayerPrefs.GetInt("VolumenJuego11"));
		Cargar(0);
		Assert.Equal(0, DoozyUI.UIManager.Soundy.masterVolume);
		BtnsPortada botones = Object.FindObjectOfType<BtnsPortada>();
		botones.CambiarSonido();
		Assert.Equal(1, PlayerPrefs.GetInt("VolumenJuego11"));
		Assert.Equal(1, DoozyUI.UIManager.Soundy.masterVolume);
		botones.BtnRate();
		// Only the prefix of the store URL is checked.
		Assert.Equal(1, Veces("OpenURL market://details?id="));
		botones.BtnLoadLevel(1);
		Engine.Step();
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
	}

	[Fact]
	public void AnunciosConEscapeRewardYAlAzarTrasElNivel2(){
		Jugar();
		// Ads initialise once when the level starts.
		Assert.Equal(1, Veces("Ads initialised app-prueba"));
		Input.Press(KeyCode.Escape);
		Engine.Step();
		Assert.Equal(1, Veces("interstitial shown"));
		// The first reward request opens the wheel menu with its dark backdrop.
		GameManager.adMob.MostrarReward();
		Assert.NotNull(Buscar("MenuRueda"));
		Assert.NotNull(Buscar("FondoNegroRueda"));
		GameManager.adMob.MostrarReward();
		Assert.Equal(2, Veces("rewarded video shown"));
		// With the purchase flag set, Escape shows no interstitial, so the count stays at 1.
		IapVerificador.comprado = true;
		Input.Press(KeyCode.Escape);
		Engine.Step();
		Assert.Equal(1, Veces("interstitial shown"));

		IapVerificador.comprado = false;
		// With level 2 reached, reloading level 1 may show an interstitial by chance; up to ten
		// loads of eight seconds each are tried, stopping at the first.
		PlayerPrefs.SetInt("NivelAlcanzado950", 2);
		for(int i = 0; i < 10 && Veces("interstitial shown") == 1; i++) {
			Cargar(1);
			Engine.Run(8);
		}
		Assert.Equal(2, Veces("interstitial shown"));
	}

	[Fact]
	public void IntersticialAlAzarSoloDesdeElNivel2YSinCompra(){
		Jugar();
		// With only level 1 reached, ten retries show none.
		for(int i = 0; i < 10; i++) GameManager.MenuesC.BtnRetry();
		Assert.Equal(0, Veces("interstitial shown"));
		PlayerPrefs.SetInt("NivelAlcanzado950", 2);
		// Level 2 reached but bought: still none.
		IapVerificador.comprado = true;
		for(int i = 0; i < 10; i++) GameManager.MenuesC.BtnRetry();
		Assert.Equal(0, Veces("interstitial shown"));
		IapVerificador.comprado = false;
		for(int i = 0; i < 10; i++) GameManager.MenuesC.BtnRetry();
		// Neither condition blocks now, so a range of 1 to 9 of the ten tries allows for chance.
		Assert.InRange(Veces("interstitial shown"), 1, 9);
	}

	[Fact]
	public void PlayGamesEntraMuestraElRankingYRecibeLasEstrellas(){
		// Seven saved stars plus the three of this win give the 10 posted below.
		PlayerPrefs.SetInt("EstrellasObtenidas733", 7);
		Jugar();
		Ganar();
		Cargar(0);
		GooglePlayServices servicios = Object.FindObjectOfType<GooglePlayServices>();
		// The first call posts nothing; only the second logs the leaderboard with the star total.
		servicios.MostrarRanking();
		Assert.Equal(0, Veces("Leaderboard"));
		servicios.MostrarRanking();
		Assert.Equal(1, Veces("Leaderboard YOUR_LEADERBOARD_ID: 10"));
	}

	[Fact]
	public void SaltaSegunElLadoMasDebilEnCadenaYRecuperaAlAterrizar(){
		Rigidbody2D cuerpo = Jugar().GetComponent<Rigidbody2D>();
		// This right-hand tap near the top makes no jump sound.
		Tocar(900, 1910);
		Assert.Equal(0, Veces("Sound Salto"));
		// A left-hand tap at the same height jumps to the left.
		Tocar(100, 1910);
		Assert.True(cuerpo.velocity.x < 0);
		float primero = cuerpo.velocity.y;
		Tocar(900);
		Assert.True(cuerpo.velocity.x > 0);
		// A jump chained in the air has 0.8 times the vertical speed of the one before.
		Assert.Equal(primero * .8f, cuerpo.velocity.y, 3);
		for(int i = 0; i < 10; i++) Tocar(900);
		// The left jump plus ten right ones make 11 sounds; the top-right tap made none.
		Assert.Equal(11, Veces("Sound Salto"));

		// After three seconds on the ground, a jump has the full first speed again.
		Engine.Run(3);
		Tocar(900);
		Assert.Equal(primero, cuerpo.velocity.y, 3);
		Engine.Step();
		// Speed lost in the step right after the jump; 0.4 s later the loss per step is larger.
		float subida = primero - cuerpo.velocity.y;
		Engine.Run(.4f);
		float antes = cuerpo.velocity.y;
		Engine.Step();
		Assert.True(antes - cuerpo.velocity.y > subida);
	}

	[Fact]
	public void LaPuertaCambiaElColorYElMismoColorEsElPuntoDeControl(){
		PlayerController jugador = Jugar();
		// One right jump passes the door: tag "2", and light, sprite and trail head turn magenta
		// while the trail tail stays white.
		Tocar(900);
		Engine.Run(1);
		Color magenta = new Color(1, 0, 1);
		Assert.Equal("2", jugador.tag);
		Assert.Equal(magenta, Buscar("Luz").GetComponent<DynamicLight>().LightColor);
		Assert.Equal(magenta, Buscar("Visual").GetComponent<SpriteRenderer>().color);
		Assert.Equal(magenta, jugador.GetComponent<TrailRenderer>().colorGradient.colorKeys[0].color);
		Assert.Equal(Color.white, jugador.GetComponent<TrailRenderer>().colorGradient.colorKeys[1].color);
		Assert.Equal(3, GameManager.ScoreM.vidasFinales);
		Vector3 puntoDeControl = jugador.transform.position;
		// A fall at y -5.5 returns the player after 1.6 s to the spot after the door, keeping tag
		// "2".
		Poner(jugador, 4, -5.5f);
		Engine.Run(1.6f);
		Assert.Equal(puntoDeControl, jugador.transform.position);
		Assert.Equal("2", jugador.tag);

		// At (2.25, 1) the tag becomes "1"; leaving and coming back at once keeps "1", but after
		// 25 more steps there, leaving and coming back gives "2".
		Poner(jugador, 2.25f, 1);
		Assert.Equal("1", jugador.tag);
		Poner(jugador, 2.25f, 5);
		Poner(jugador, 2.25f, 1);
		Assert.Equal("1", jugador.tag);
		for(int i = 0; i < 25; i++) Poner(jugador, 2.25f, 1);
		Poner(jugador, 2.25f, 5);
		Poner(jugador, 2.25f, 1);
		Assert.Equal("2", jugador.tag);
	}

	[Fact]
	public void LaCajaSuenaYLaRompibleCae(){
		PlayerController jugador = Jugar();
		// A left jump hits the box: one ChoqueCaja sound and no life lost.
		Tocar(100);
		Engine.Run(1);
		Assert.Equal(1, Veces("Sound ChoqueCaja"));
		Assert.Equal(3, GameManager.ScoreM.vidasFinales);
		// The second left jump lands on Rompible; its joint is still on at 1.2 s and off 0.6 s
		// later, so it drops.
		Tocar(100);
		Engine.Run(1.2f);
		Assert.True(Buscar("Rompible").GetComponent<Joint2D>().enabled);
		Engine.Run(.6f);
		Assert.False(Buscar("Rompible").GetComponent<Joint2D>().enabled);
		// The fall costs a life, and the player is back at the level start (0, .34, 0).
		Engine.Run(3);
		Assert.Equal(2, GameManager.ScoreM.vidasFinales);
		Assert.Equal(new Vector3(0, .34f, 0), jugador.transform.position);
	}

	[Fact]
	public void LasVidasSePierdenYLaTerceraEsElFin(){
		PlayerController jugador = Jugar();
		Poner(jugador, 2.25f, 1);
		// After the tag became "1", the spot at (0, .5) kills: the player is deactivated and death
		// particles spawn.
		Poner(jugador, 0, .5f);
		Engine.Run(.2f);
		Assert.False(jugador.gameObject.activeSelf);
		Assert.NotNull(Buscar("PartMuerte(Clone)"));
		Assert.Equal("1", jugador.tag);
		// 1.5 s later the player is back at the start and Vida3 is blacked out.
		Engine.Run(1.5f);
		Assert.True(jugador.gameObject.activeSelf);
		Assert.Equal(Color.black, Buscar("Vida3").GetComponent<Image>().color);
		Assert.Equal(new Vector3(0, .34f, 0), jugador.transform.position);

		// A fall pauses play; 1.5 s later one life of the three is left, play resumes and no lose
		// menu shows.
		Poner(jugador, 0, -5.5f);
		Assert.Equal(GameState.pause, GameManager.EstadoJuego);
		Engine.Run(1.5f);
		Assert.Equal(1, GameManager.ScoreM.vidasFinales);
		Assert.Equal(GameState.playing, GameManager.EstadoJuego);
		Assert.Null(Buscar("MenuLose"));

		// Losing the last life ends the game, and Assert.False uses the Unity bool check, which is
		// false once the player is destroyed.
		Poner(jugador, -9.75f, .5f);
		Engine.Run(.2f);
		Assert.Equal(GameState.gameover, GameManager.EstadoJuego);
		Assert.False(jugador);
		Assert.NotNull(Buscar("MenuLose"));
		Assert.False(Object.FindObjectOfType<AudioSource>().isPlaying);
	}

	[Fact]
	public void GanarSumaLasEstrellasYAbreElMenuConEllas(){
		PlayerPrefs.SetInt("EstrellasObtenidas733", 7);
		PlayerController jugador = Jugar();
		Tocar(900);
		Engine.Run(1);
		// The second jump reaches WinLvl; stepping until the player object is destroyed.
		Tocar(900);
		while(jugador) Engine.Step();
		Assert.Equal(10, PlayerPrefs.GetInt("EstrellasObtenidas733"));
		Assert.Equal(2, PlayerPrefs.GetInt("NivelAlcanzado950"));
		Engine.Run(1);
		// WinLvl is at half scale one second after the win.
		Assert.Equal(.5f, Buscar("WinLvl").transform.localScale.x, 2);
		// The complete menu appears between 1.9 and 2.1 s later.
		Engine.Run(1.9f);
		Assert.Null(Buscar("MenuLvlComplete"));
		Engine.Run(.2f);
		Assert.NotNull(Buscar("MenuLvlComplete"));
		// Stars fill one at a time: Estrella1 at once, Estrella3 a second later.
		Assert.Equal(Color.white, Buscar("Estrella1").GetComponent<Image>().color);
		Assert.Equal(Color.black, Buscar("Estrella2").GetComponent<Image>().color);
		Engine.Run(1);
		Assert.Equal(Color.white, Buscar("Estrella3").GetComponent<Image>().color);
		Assert.Equal(new Vector3(0, 0, 0), Buscar("WinLvl").transform.localScale);
	}

	[Fact]
	public void ElNivelAlcanzadoSoloAvanzaHasta18(){
		PlayerPrefs.SetInt("NivelAlcanzado950", 5);
		Jugar(1);
		// Winning level 1 doesn't lower the reached level 5, but its 2 stars are still added.
		GameManager.MenuesC.WinLvl(2);
		Assert.Equal(5, PlayerPrefs.GetInt("NivelAlcanzado950"));
		Assert.Equal(2, PlayerPrefs.GetInt("EstrellasObtenidas733"));
		Jugar(17);
		GameManager.MenuesC.WinLvl(1);
		Assert.Equal(18, PlayerPrefs.GetInt("NivelAlcanzado950"));
		// Winning 18 leaves the reached level at 18, and Continue stays on scene 18.
		Jugar(18);
		GameManager.MenuesC.WinLvl(1);
		Assert.Equal(18, PlayerPrefs.GetInt("NivelAlcanzado950"));
		GameManager.MenuesC.BtnContinue();
		Engine.Step();
		Assert.Equal(18, SceneManager.GetActiveScene().buildIndex);
	}

	[Fact]
	public void MenusDelNivel(){
		Cargar(1);
		// Before start, help shows and there is no dark backdrop.
		Assert.Null(Buscar("MenuFondoNegro"));
		Assert.NotNull(Buscar("AyudaGlobal"));
		MenuesController menus = GameManager.MenuesC;
		PlayerController jugador = Object.FindObjectOfType<PlayerController>();
		Tocar(900);
		Assert.Equal(0, Veces("Sound Salto"));
		menus.EmpezarLvl();
		Tocar(900);
		Engine.Run(.3f);
		Assert.NotNull(Buscar("AyudaInGame"));
		Assert.Equal("Toca a la derecha para saltar", Object.FindObjectOfType<TMPro.TextMeshProUGUI>().text);

		// Pause stops the player for a whole second.
		menus.Pausa();
		Vector3 quieto = jugador.transform.position;
		Engine.Run(1);
		Assert.Equal(quieto, jugador.transform.position);
		Assert.Equal(GameState.pause, GameManager.EstadoJuego);
		// Both calls come before the step; then the player moves again.
		menus.BackPausa();
		menus.VolverTimeScale();
		Engine.Step();
		Assert.NotEqual(quieto, jugador.transform.position);
		Assert.Equal(GameState.playing, GameManager.EstadoJuego);
		jugador.TimeScaleZero();
		Assert.Equal(0, Time.timeScale);
		jugador.TimeScaleOne();
		Assert.Equal(1, Time.timeScale);
		// Losing shows a half-transparent black backdrop.
		menus.LoseLvl();
		Assert.Equal(new Color(0, 0, 0, .5f), Buscar("MenuFondoNegro").GetComponent<Image>().color);

		// After Retry the global help is gone within 0.04 s.
		menus.BtnRetry();
		Engine.Run(.04f);
		Assert.Null(Buscar("AyudaGlobal"));
		GameManager.MenuesC.BtnContinue();
		Engine.Step();
		Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
		GameManager.MenuesC.CargarEscena(5);
		Engine.Step();
		Assert.Equal(5, SceneManager.GetActiveScene().buildIndex);
		// Home from pause goes to the title and sets time scale back to 1.
		GameManager.MenuesC.Pausa();
		GameManager.MenuesC.BtnHome();
		Engine.Step();
		Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void LaAyudaNoSeCambiaMientrasSeMuestra(){
		Jugar();
		// A second help request while the first is shown is ignored.
		GameManager.MenuesC.ActivarAyuda("primera");
		GameManager.MenuesC.ActivarAyuda("segunda");
		Assert.Equal("primera", Object.FindObjectOfType<TMPro.TextMeshProUGUI>().text);
	}

	[Fact]
	public void LasPlataformasMovilesVanYVuelven(){
		PlayerController jugador = Jugar();
		// PadreTween reaches x -18 by 1.2 s, waits at least 0.5 s, then goes back; the other two
		// platforms have not moved.
		Engine.Run(1.2f);
		Assert.Equal(-18, Buscar("PadreTween").transform.position.x, 3);
		Engine.Run(.5f);
		Assert.Equal(-18, Buscar("PadreTween").transform.position.x, 3);
		Engine.Run(.3f);
		Assert.True(Buscar("PadreTween").transform.position.x > -18);
		Assert.Equal(-22, Buscar("PadreIda").transform.position.x, 3);
		Assert.Equal(-30, Buscar("PadreUnicaVez").transform.position.x, 3);

		// Standing on PadreIda parents the player to it and carries him past -23; a second later
		// it is back at -22 and he is unparented near -26.
		Poner(jugador, -22, .34f);
		Engine.Run(.5f);
		Assert.Same(Buscar("PadreIda").transform, jugador.transform.parent);
		Assert.True(jugador.transform.position.x < -23);
		Engine.Run(1);
		Assert.Equal(-22, Buscar("PadreIda").transform.position.x, 3);
		Assert.Null(jugador.transform.parent);
		Assert.Equal(-26, jugador.transform.position.x, 1);

		// A touch sends PadreUnicaVez to -34 even after the player leaves; it waits there for over
		// a second before going back.
		Poner(jugador, -30, .34f);
		Poner(jugador, -26, -1.66f);
		Engine.Run(1);
		Assert.Equal(-34, Buscar("PadreUnicaVez").transform.position.x, 3);
		Engine.Run(1.2f);
		Assert.True(Buscar("PadreUnicaVez").transform.position.x > -34);
	}

	[Fact]
	public void SinEsperaLaPlataformaDeUnaVezNoSeDetiene(){
		PlayerController jugador = Jugar();
		// With no wait, the platform moves back on the step after reaching -34; the loop gives it
		// at most 100 steps.
		Buscar("PadreUnicaVez").GetComponent<MoveTweenUnicaVez>().Set("tiempoEspera", 0f);
		Poner(jugador, -30, .34f);
		Transform plataforma = Buscar("PadreUnicaVez").transform;
		for(int i = 0; i < 100 && plataforma.position.x != -34; i++) Engine.Step();
		Engine.Step();
		Assert.True(plataforma.position.x > -34);
	}

	[Fact]
	public void LaRompibleVuelveAColgarSoloSiNoLaTocaElJugador(){
		PlayerController jugador = Jugar();
		// Standing on Rompible logs no collision at first; by 1.1 s it has fallen below -0.5.
		Poner(jugador, -6.5f, .34f);
		Engine.Run(.5f);
		Assert.Equal(0, Veces("Colisionando..."));
		Engine.Run(.6f);
		Transform rompible = Buscar("Rompible").transform;
		Assert.True(rompible.position.y < -.5f);
		// 1.5 s later it has logged one collision and hangs again at (-6.5, -.5) with its joint
		// on.
		Engine.Run(1.5f);
		Assert.Equal(1, Veces("Colisionando..."));
		Assert.Equal(new Vector3(-6.5f, -.5f, 0), rompible.position);
		Assert.True(rompible.GetComponent<Joint2D>().enabled);
	}

	[Fact]
	public void LaCamaraSigueAlJugadorSeDetieneEnElPrecipicioYTrasGanar(){
		PlayerController jugador = Jugar();
		Transform camara = Camera.main.transform;
		// The camera follows the player's x and y and keeps z at -10.
		Tocar(900);
		Engine.Run(.3f);
		Assert.Equal(jugador.transform.position.x, camara.position.x, 3);
		Assert.Equal(jugador.transform.position.y, camara.position.y, 3);
		Assert.Equal(-10, camara.position.z);

		// During a fall the camera holds still, then it is at the respawn point once 1.6 s have
		// passed.
		Poner(jugador, 0, -5.5f);
		Vector3 quieta = camara.position;
		Engine.Run(1);
		Assert.Equal(quieta, camara.position);
		Engine.Run(.6f);
		Assert.Equal(new Vector3(0, .34f, -10), camara.position);

		// After a win the camera stays where it is.
		Ganar();
		quieta = camara.position;
		Engine.Run(1);
		Assert.Equal(quieta, camara.position);
	}
}
