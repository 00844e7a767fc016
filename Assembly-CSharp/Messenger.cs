using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// Hands each message sent on a channel to the listeners of that channel: a message of class
// MessageX goes to each listener's _X(message), and one that returns IEnumerator runs as a coroutine.
public class Messenger {

	public static Messenger use = new Messenger();
	Dictionary<string, List<MonoBehaviour>> listeners = new Dictionary<string, List<MonoBehaviour>>();

	public void Listen(string channel, MonoBehaviour listener)
	{
		if(!listeners.ContainsKey(channel)) listeners[channel] = new List<MonoBehaviour>();
		listeners[channel].Add(listener);
	}

	public void Send(string channel, Message message)
	{
		if(!listeners.ContainsKey(channel)) return;
		string method = "_" + message.GetType().Name.Substring("Message".Length);
		foreach(MonoBehaviour listener in listeners[channel].ToArray())
		{
			MethodInfo handler = listener.GetType().GetMethod(method);
			if(!listener || handler == null) continue;		// gone with its scene, or not listening for this
			IEnumerator routine = handler.Invoke(listener, new object[] { message }) as IEnumerator;
			if(routine != null) listener.StartCoroutine(routine);
		}
	}
}
