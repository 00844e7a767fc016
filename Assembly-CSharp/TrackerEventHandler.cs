/*
 * Registers itself with the QCARBehaviour on the same GameObject, if present, to receive tracker
 * update callbacks.
 */
using UnityEngine;

public class TrackerEventHandler : MonoBehaviour, ITrackerEventHandler
{
    private void Start()
    {
        QCARBehaviour behaviour = GetComponent<QCARBehaviour>();
        if (behaviour)
        {
            behaviour.RegisterTrackerEventHandler(this);
        }
    }

    public void OnTrackablesUpdated()
    {
    }
}
