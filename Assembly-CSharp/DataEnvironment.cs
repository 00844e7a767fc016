using System;
using UnityEngine;

// One scenery: its name (the bridge's inScenery) and what the director sets up from it.
[Serializable]
public class DataEnvironment {
	public string name;
	public GenerateProps prefabProps;
	public GameObject prefabLight;
	public GameObject prefabBarrier;
	public ParticleEmitter prefabDirtParticle;
	public Material materialSkybox;
	public Color ambientLight;
	public Material materialSidetrack;
	public Material materialGround;
}
