/// <summary>
/// Reaches listeners' _CheckpointComplete with the checkpoint whose trigger the player's car
/// entered.
/// </summary>
public class MessageCheckpointComplete : Message {

	public RaceCheckpoint checkpoint;

	public MessageCheckpointComplete(RaceCheckpoint checkpoint)
	{
		this.checkpoint = checkpoint;
		Send();
	}
}
