
/// <summary>
/// A tip queued on TipsManager and sent as the Msg_Tips payload.
/// </summary>
public class TipInfo {
	public string txt;
	public int mode;
}
