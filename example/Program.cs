using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

// The engine's part: loads the title, presses Play, then the level's start button, and taps.
// Arguments: izq (tap the left half), der (tap the right half) or a number of seconds to wait.
string[] toques = args.Length > 0 ? args : new[] { "der", "1", "der" };
Engine.BuildScene = Escenas.Construir;
SceneManager.LoadScene(0);
Engine.Step();
UnityEngine.Object.FindObjectOfType<BtnsPortada>().BtnLoadLevel(1);
Engine.Step();
UnityEngine.Object.FindObjectOfType<MenuesController>().EmpezarLvl();
PlayerController jugador = UnityEngine.Object.FindObjectOfType<PlayerController>();
foreach (string toque in toques) {
	if (!jugador) break;
	if (float.TryParse(toque, NumberStyles.Float, CultureInfo.InvariantCulture, out float segundos)) {
		Engine.Run(segundos);
	} else {
		Input.Tap(toque == "izq" ? Screen.width * .25f : Screen.width * .75f, Screen.height * .5f);
		Engine.Step();
	}
}
// A few seconds more: the level-complete menu opens 3 s after a win and lights its stars.
Engine.Run(5);
Console.WriteLine($"Estado: {GameManager.EstadoJuego}, vidas: {GameManager.ScoreM.vidasFinales}, " +
	$"estrellas: {PlayerPrefs.GetInt("EstrellasObtenidas733", 0)}, nivel alcanzado: {PlayerPrefs.GetInt("NivelAlcanzado950", 1)}");
