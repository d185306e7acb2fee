/// <summary>
/// Offline or online play; PlayerActions picks its enemy mask by it.
/// </summary>
public enum GameModeType {
	kOffline = 0,
	kOnline
}
