/// <summary>
/// Reaches listeners' _RaceComplete method and carries no data.
/// </summary>
public class MessageRaceComplete : Message {

	public MessageRaceComplete() { Send(); }
}
