
/// <summary>
/// GameConfig.GameMode values.
/// </summary>
public enum GameModel {
	Single = 1,
	PVP = 2
}
