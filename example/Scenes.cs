// The engine's part: builds the objects that the game's scenes would hold, and plays the player and
// the physics in the race. The tests build their scenes with this code too.
using UnityEngine;

public static class Scenes
{
	public const string Level = "Race";

	public static void Run(float seconds)
	{
		for (int i = 0; i < seconds * 10; i++) Engine.Frame();
	}

	// A call as the menu makes it: started as a coroutine, with a second for the answers.
	public static void Call(MonoBehaviour script, System.Collections.IEnumerator routine)
	{
		script.StartCoroutine(routine);
		Run(1);
	}

	// The menu scene: WebCalls with its lists and their item prefabs, and the button sound.
	public static WebCalls Menu()
	{
		Engine.Clear();
		Application.loadedLevelName = "UI_MainMenu";
		Add<AudioSource>("Audio_Button");
		WebCalls web = Add<WebCalls>("Menu");
		web.picture = new GameObject("Profile Picture");
		web.CircuitScrollList = Add<UIScrollList>("Circuits");
		web.UserTrackScrollList = Add<UIScrollList>("User Tracks");
		web.LeaderScrollList = Add<UIScrollList>("Leaderboards");
		web.ScoreScrollList = Add<UIScrollList>("Scores");
		web.CircuitListItem = Item("Circuit", "Button/control_text");
		Child(web.CircuitListItem, "Button").AddComponent<UIBtnChangePanel>();
		Child(web.CircuitListItem, "Button").AddComponent<WebUserCircuitInfo>();
		web.UserTrackListItem = Item("User Track", "Button/Dynamic_Creator", "Button/Dynamic_Name", "Button/Dynamic_Player", "Button/Dynamic_Rating", "Button/Dynamic_Time");
		Child(web.UserTrackListItem, "Button").AddComponent<UIBtnChangePanel>();
		Child(web.UserTrackListItem, "Button").AddComponent<WebUserTrackInfo>();
		Child(web.UserTrackListItem, "Preview").AddComponent<WebTrackImage>();
		web.LeaderListItem = Item("Leader");
		Child(web.LeaderListItem, "Button_Leader").AddComponent<UIButton>();
		Child(web.LeaderListItem, "Button_Leader/Helper").AddComponent<LeaderboardHelper>();
		web.LeaderSeperatorItem = web.ScoreSeperatorItem = Item("Seperator", "Seperator/control_text");
		web.ScoreListItem = Item("Score", "Button_Score/control_text", "Button_Score/control_score");
		foreach (GameObject prefab in new[] { web.CircuitListItem, web.UserTrackListItem, web.LeaderListItem, web.ScoreSeperatorItem, web.ScoreListItem })
			Engine.Prefab(prefab);
		Engine.Load();
		return web;
	}

	// The texts that a list shows, an item a line.
	public static string Texts(UIScrollList list)
	{
		string lines = string.Empty;
		for (int i = 0; i < list.Count; i++)
		{
			string line = string.Empty;
			foreach (SpriteText text in list.GetItem(i).transform.GetComponentsInChildren<SpriteText>())
				if (text.Text != string.Empty) line += (line == string.Empty ? string.Empty : " | ") + text.Text;
			lines += line + "\n";
		}
		return lines;
	}

	// The race scene, not loaded yet: the director's object with its prefabs and two environments,
	// and what else the scene holds. A hand-placed track has a start and three checkpoint markers.
	public static GameDirector Race(bool handPlaced = false)
	{
		Engine.Clear();
		Application.loadedLevelName = Level;
		Application.levelToLoad = null;
		GameDirector director = Add<GameDirector>("Director");
		director.gameObject.AddComponent<Bridge>();
		director.debugPreview = director.debugPlay = new TextAsset("0\t0\t0\n60\t0\t0\n60\t0\t60\n");
		director.debugGhosts = new[] { new TextAsset(Ghost(0)), new TextAsset(Ghost(5)) };
		director.environments = new[] { Environment("Monaco"), Environment("Desert") };
		director.materialGhosts = new[] { Material("Ghost Blue"), Material("Ghost Red") };
		GameObject car = Engine.Prefab(new GameObject("Car"));
		director.prefabCar = car.AddComponent<Car>();
		car.AddComponent<Racer>();
		car.AddComponent<Rigidbody>();
		car.AddComponent<Collider>();
		GameObject ghost = Engine.Prefab(new GameObject("Ghost"));
		director.prefabGhost = ghost.AddComponent<GhostRacer>();
		ghost.AddComponent<Renderer>().sharedMaterial = Material("Ghost");
		director.prefabCheckpointTrigger = Engine.Prefab(new GameObject("Checkpoint")).AddComponent<CheckpointTrigger>();
		director.music = Add<AudioSource>("Music");
		director.StartPosition = new GameObject("StartPosition").transform;
		director.enemyCar = new[] { new GameObject("Enemy Car 1"), new GameObject("Enemy Car 2") };
		Add<GeneratePath>("Path");
		Add<GameGUI>("GUI");
		Add<Global>("Global");
		Add<Camera>("Main Camera").gameObject.AddComponent<CameraCarFollow>();
		Add<CameraTrackPath>("Track Tour");
		Add<Renderer>("Ground Plane");

		Add<FlurryController>("Flurry");
		GameObject sign = Add<SetRenderQueue>("Sign").gameObject;
		sign.GetComponent<SetRenderQueue>().offset = 5;
		Material shared = Material("Sign");
		for (int i = 0; i < 2; i++) Child(sign, "Panel " + i).AddComponent<Renderer>().sharedMaterial = shared;
		Add<QCARBehaviour>("AR Camera").gameObject.AddComponent<TrackerEventHandler>();
		Add<HelperIcon>("Helper").transform.position = new Vector3(5, 0, 5);

		if (handPlaced)
		{
			director.UseBridge = false;
			director.StartPosition.position = new Vector3(0, 0, -20);
			director.manualCheckpoints = new Transform[3];
			director.manualTrackPoint = new TrackPoint[3];
			for (int i = 0; i < 3; i++)
			{
				director.manualCheckpoints[i] = new GameObject("Checkpoint Marker " + i).transform;
				director.manualCheckpoints[i].position = new Vector3(i * 40, 10, 30);
				director.manualCheckpoints[i].eulerAngles = new Vector3(0, i * 45, 0);
				director.manualTrackPoint[i] = new TrackPoint();
			}
		}
		return director;
	}

	// The player and the physics: the car drives to each checkpoint trigger in turn and enters it,
	// until the finish; then a second passes for the results.
	public static void Drive(GameDirector director)
	{
		CheckpointTrigger trigger;
		while (director.isRacing && (trigger = (CheckpointTrigger)Object.FindObjectOfType(typeof(CheckpointTrigger))))
		{
			Transform car = director.playerCar.transform;
			Vector3 from = car.position;
			car.LookAt(trigger.transform.position);
			for (int i = 1; i <= 20; i++)
			{
				car.position = Vector3.Lerp(from, trigger.transform.position, i / 20f);
				Engine.Frame();
			}
			trigger.SendMessage("OnTriggerEnter", car.GetComponent(typeof(Collider)));
		}
		Run(1);
	}

	// A recorded run as the race writes it: a ghost driving along x from offset.
	public static string Ghost(float offset)
	{
		string text = "verify\t0\n";
		for (int t = 0; t <= 20; t++) text += new DataGhostPoint(t, new Vector3(offset + t * 5, 0, 0), Quaternion.identity).Serialize() + "\n";
		return text;
	}

	static DataEnvironment Environment(string name)
	{
		DataEnvironment environment = new DataEnvironment();
		environment.name = name;
		GameObject props = Engine.Prefab(new GameObject(name + " Props"));
		environment.prefabProps = props.AddComponent<GenerateProps>();
		environment.prefabProps.props = new[] { Engine.Prefab(new GameObject(name + " Tree")) };
		environment.prefabLight = Engine.Prefab(new GameObject(name + " Light"));
		environment.prefabBarrier = Engine.Prefab(new GameObject(name + " Barrier"));
		environment.prefabDirtParticle = Engine.Prefab(new GameObject(name + " Dirt")).AddComponent<ParticleEmitter>();
		environment.materialSkybox = Material(name + " Sky");
		environment.materialSidetrack = Material(name + " Sidetrack");
		environment.materialGround = Material(name + " Ground");
		environment.ambientLight = new Color(0.5f, 0.5f, 0.5f, 1);
		return environment;
	}

	static T Add<T>(string name) where T : Component, new()
	{
		return new GameObject(name).AddComponent<T>();
	}

	// The object at path under parent, made where missing.
	static GameObject Child(GameObject parent, string path)
	{
		foreach (string name in path.Split('/'))
		{
			Transform t = parent.transform.Find(name);
			if (t == null)
			{
				t = new GameObject(name).transform;
				t.parent = parent.transform;
			}
			parent = t.gameObject;
		}
		return parent;
	}

	// A list item prefab with a text at each path.
	static GameObject Item(string name, params string[] texts)
	{
		GameObject item = new GameObject(name);
		item.AddComponent<UIListItemContainer>();
		foreach (string path in texts) Child(item, path).AddComponent<SpriteText>();
		return item;
	}

	static Material Material(string name)
	{
		return new Material(new Shader()) { name = name };
	}
}
