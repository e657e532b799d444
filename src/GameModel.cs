
/// <summary>
/// GameConfig.GameMode values.
/// </summary>
public enum GameModel {
	PVP = 2
}
