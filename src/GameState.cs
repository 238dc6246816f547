/// <summary>
/// Game states; GameManager.EstadoJuego holds the current one and is set to pause in Awake.
/// </summary>
public enum GameState {
	playing,
	pause,
	gameover
}
