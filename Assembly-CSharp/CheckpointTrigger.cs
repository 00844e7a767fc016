using UnityEngine;

public class CheckpointTrigger : MonoBehaviour {

	[HideInInspector]	public RaceCheckpoint checkpoint;

	// When the player's car enters, the checkpoint is complete and the trigger goes.
	void OnTriggerEnter(Collider other)
	{
		Car car = GameDirector.use.playerCar;
		if(car == null || other.gameObject != car.gameObject) return;
		new MessageCheckpointComplete(checkpoint);
		Destroy(gameObject);
	}
}
