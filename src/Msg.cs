
/// <summary>
/// Message names used through constants; each equals the literal the other files send or register.
/// </summary>
public class Msg {
	public const string Msg_ShopChangeTab = "Msg_ShopChangeTab";
	public const string Msg_JianbaPerfect = "Msg_JianbaPerfect";
	public const string Msg_EnableJianbaMove = "Msg_EnableJianbaMove";
	public const string Msg_JianbaGreate = "Msg_JianbaGreate";
	public const string Msg_JianbaBlink = "Msg_JianbaBlink";
	public const string Msg_JianbaDown = "Msg_JianbaDown";
}
