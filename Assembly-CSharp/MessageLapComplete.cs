/// <summary>
/// Reaches listeners' _LapComplete with a lap and its time.
/// </summary>
public class MessageLapComplete : Message {

	public int lap;
	public float time;

	public MessageLapComplete(int lap, float time)
	{
		this.lap = lap;
		this.time = time;
		Send();
	}
}
