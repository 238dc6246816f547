/// <summary>
/// Whether the ad-removal purchase was verified. The game has no purchase flow, so it stays false.
/// </summary>
public static class IapVerificador {
	public static bool comprado;
}
