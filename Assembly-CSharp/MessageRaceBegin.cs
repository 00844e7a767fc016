/// <summary>
/// Reaches listeners' _RaceBegin method and carries no data.
/// </summary>
public class MessageRaceBegin : Message {

	public MessageRaceBegin() { Send(); }
}
