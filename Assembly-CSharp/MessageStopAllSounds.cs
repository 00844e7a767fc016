/// <summary>
/// Reaches _StopAllSounds handlers on the race channel; the example sends one.
/// </summary>
public class MessageStopAllSounds : Message {

	public MessageStopAllSounds() { Send(); }
}
