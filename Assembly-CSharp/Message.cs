// A message is sent on its channel when it is created; each subclass sends once its fields are set.
public class Message {

	protected void Send()
	{
		Messenger.use.Send("race", this);
	}
}
