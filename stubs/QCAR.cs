// Stand-in for the QCAR AR tracker of a camera device: with no camera, each frame counts as one
// tracker update, and the registered handlers are told of it.
using System.Collections.Generic;
using UnityEngine;

public interface ITrackerEventHandler
{
	void OnTrackablesUpdated();
}

public class QCARBehaviour : MonoBehaviour
{
	public List<ITrackerEventHandler> handlers = new List<ITrackerEventHandler>();

	public void RegisterTrackerEventHandler(ITrackerEventHandler handler) { handlers.Add(handler); }

	void Update()
	{
		foreach (ITrackerEventHandler handler in handlers) handler.OnTrackablesUpdated();
	}
}
