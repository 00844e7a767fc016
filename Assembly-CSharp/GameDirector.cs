/*
 * Runs one race scene. Awake reads the menu's static settings, filling defaults when none were
 * set, and finds the scene's generator components. When UseBridge is set it also builds the track
 * from bridge data and places StartPosition before the first checkpoint. Start creates the ghosts,
 * listens for "race" messages and builds the checkpoint list. The underscore-prefixed handlers
 * then spawn the player car, advance checkpoints and laps, and on completion write results and
 * ghost data to PlayerPrefs keys prefixed "Out". Update adds to race and lap time only while
 * isRacing is true.
 */
using UnityEngine;
using System.Collections;

public class GameDirector : MonoBehaviour {

	public TextAsset debugPreview;
	public TextAsset debugPlay;
	public TextAsset[] debugGhosts;

	
	// PREFABS
	public DataEnvironment[] environments;
	public Car prefabCar;
	public GhostRacer prefabGhost;
	public Material[] materialGhosts;
	public PlayerInput playerInput;
	public CheckpointTrigger prefabCheckpointTrigger;
	public FireworksTrigger prefabFireworksTrigger;
	public GameObject prefabFireworks;	
	public AudioSource music;

	// RACE STATE
	public int laps = 3;
	[HideInInspector]	public int currentLap = 1;
	[HideInInspector]	public bool isPlaying;
	[HideInInspector]   public bool isPaused;
	[HideInInspector]	public bool allowCameraTilt = true;

	[HideInInspector]	public Car playerCar;
	[HideInInspector]	public GhostRacer[] ghosts;
	
	// COMPONENTS
	[HideInInspector]	public GeneratePath path;
	[HideInInspector] 	public GeneratePlot plot;
	[HideInInspector] 	public GenerateProps props;
	[HideInInspector] 	public GeneratePickups pickups;
	[HideInInspector]	public Bridge bridge;
	[HideInInspector] 	public GenerateBoosts boosts;
	[HideInInspector] 	public GenerateObstacles obstacles;
	[HideInInspector]	public ParticleEmitter dirt;

	// RACE TIMING
	public bool isRacing;
	public float raceTime;
	public float lapTime;
	[HideInInspector]	public float[] lapTimes;
	
	public RaceCheckpoint[] checkpoints;
	public int currentCheckpoint;

	[HideInInspector]	public GameGUI gui;

	int countRespots; 	// number of times player respawned
	[HideInInspector]
	public int countBoosts;		// number of boosts gathered by player
	string trackError = string.Empty;
	/// <summary>
	/// Set to this instance in every Awake, so it refers to the most recently loaded director.
	/// </summary>
	public static GameDirector use;
	public static bool userTrack;
	public static bool raceActive;
	/// <summary>
	/// Reset to true in Awake and cleared in _RaceComplete.
	/// </summary>
	public static bool controlsVisible = true;
    public static FlurryAgent flurry;
	
	public bool UseBridge = true;
	public Transform StartPosition;
	public Transform[] manualCheckpoints;
	public TrackPoint[] manualTrackPoint;
	public GameObject[] enemyCar;
	public static Transform[] AIPathPositions;
	public Transform[] AIPath;
	public static int PolePosition=0;
	public void Awake()
	{
		Application.targetFrameRate=60;
		
		use=this;
		controlsVisible=true;
		PolePosition=0;
		AIPathPositions=AIPath;
		print(MainMenu.Mode);
		print(MainMenu.Laps);
		// A null Mode means the scene was opened without the menu, so defaults are filled in: two
		// laps, the loaded scene as track and player number 0.
		if(MainMenu.Mode==null)
		{
			MainMenu.Mode="Single Race";
			MainMenu.Laps=2;
			MainMenu.Track=Application.loadedLevelName;
			MainMenu.Creator=string.Empty;
			MainMenu.DataBaseTrackID=1;
			MainMenu.DataBaseMode=3;
			PlayerPrefs.SetInt("PlayerNumber",0);
		}
		flurry=new FlurryAgent();
		flurry.logEvent("Start "+MainMenu.Track);
		flurry.logEvent("Start "+MainMenu.Mode);
		print(MainMenu.Mode);
		print(MainMenu.Laps);
		
		// These two modes turn off every enemy car, leaving only the player and any ghost.
		if(MainMenu.Mode=="Time Trial" || MainMenu.Mode=="Pass and Play")
		{
			foreach(GameObject go in enemyCar)
				go.SetActiveRecursively(false);
		}
		userTrack = UseBridge;
		
		laps = MainMenu.Laps;
		
		// Sized after laps is read, because _CheckpointComplete stores each lap at index
		// currentLap - 1.
		lapTimes = new float[laps];

		
		gui = (GameGUI)FindObjectOfType(typeof(GameGUI));
		path = (GeneratePath)FindObjectOfType(typeof(GeneratePath));
		plot = (GeneratePlot)FindObjectOfType(typeof(GeneratePlot));
		pickups = (GeneratePickups)FindObjectOfType(typeof(GeneratePickups));
		boosts = (GenerateBoosts)FindObjectOfType(typeof(GenerateBoosts));
		obstacles = (GenerateObstacles)FindObjectOfType(typeof(GenerateObstacles));
		
		
		bridge = (Bridge)GetComponent(typeof(Bridge));

		if(UseBridge)
		{
			bridge.Initialize();
			Debug.Log("Bridge initialized");
			
			// Returning here leaves trackError set, so Start skips ghosts and checkpoints, and the
			// Pass and Play block below never runs.
			if(bridge.track.controlPoints.Length == 0)
			{
				trackError = "No points generated";
				Debug.Log("No points found!  Can't generate a track.");
				return;
			}
			
			// Falls back to the first environment when no name matches bridge.inScenery; if
			// several match, the last one wins.
			DataEnvironment environment = environments[0];
			foreach(DataEnvironment envir in environments) if(envir.name == bridge.inScenery) environment = envir;
			props = (GenerateProps)Instantiate(environment.prefabProps);
			Instantiate(environment.prefabLight);
			path.prefabBarrier = environment.prefabBarrier;
			dirt = (ParticleEmitter)Instantiate(environment.prefabDirtParticle);
			RenderSettings.skybox = environment.materialSkybox;
			RenderSettings.ambientLight = environment.ambientLight;
			path.materialDirt = environment.materialSidetrack;
			
			GameObject groundPlane = GameObject.Find("Ground Plane");
			if(groundPlane)	groundPlane.renderer.material = environment.materialGround;
			
			// The barrier prefab and sidetrack material are assigned to path above, before this
			// call.
			path.GenerateMeshes();
			Debug.Log("Meshes generated");
			
			
			props.Generate();
			
			Debug.Log("Props generated");
		
			StartCoroutine(ReportLoadingComplete());
		
		
			// Places the start eleven track points before the first checkpoint, facing the point
			// ten before it; with a first checkpoint at index 30 that is point 19 looking at point
			// 20. _RaceBegin uses the same offsets.
			int firstCheckpoint = path.checkpoints[0].index;
			TrackPoint point = path.GetPoint(firstCheckpoint - 11);
			TrackPoint nextPoint = path.GetPoint(firstCheckpoint - 10);
			StartPosition.position=point.center;
			StartPosition.transform.LookAt(nextPoint.center);
		}
		print(PlayerPrefs.GetInt("PlayerNumber"));
		int player=PlayerPrefs.GetInt("PlayerNumber");
		// In Pass and Play the stored player number rises on each load: the first run goes from 0
		// to 1 with no ghost, and the reload goes to 2. That run spawns a ghost from the
		// OutGhostData written by the previous run's _RaceComplete.
		if(MainMenu.Mode=="Pass and Play")
		{
			player++;
			PlayerPrefs.SetInt("PlayerNumber",player);
			print(PlayerPrefs.GetInt("PlayerNumber"));
			if(player>1)
			{	
				GhostRacer g = (GhostRacer)Instantiate(prefabGhost, StartPosition.position, StartPosition.rotation);
				DataGhost  dataGhost = new DataGhost(PlayerPrefs.GetString("OutGhostData"));
				Debug.Log("GHOST CAR");
				Debug.Log(PlayerPrefs.GetString("OutGhostData"));
				g.data = dataGhost;
			}
		}
	
	}

	IEnumerator ReportLoadingComplete()
	{
		yield return null;	// need to let the engine catch up for memory calculations to be accurate
		PlayerPrefs.SetInt("OutLoadingComplete", 1);
	}
	
	public void CreateGhosts()
	{
		// Creates one ghost per entry in bridge.ghosts. Materials cycle by modulo, so with 3
		// materials, 5 ghosts get indices 0, 1, 2, 0, 1.
		ArrayList list = new ArrayList();
		int matIndex = 0;
		foreach(DataGhost data in bridge.ghosts)
		{
			GhostRacer g = (GhostRacer)Instantiate(prefabGhost);
			g.data = data;
			g.visual.material = materialGhosts[matIndex % materialGhosts.Length];
			matIndex++;
			list.Add(g);
		}

		ghosts = (GhostRacer[]) list.ToArray(typeof(GhostRacer));
	}

	public void SetDebugText(string text)
	{
	}
	
	public void Start()
	{
		// trackError is only set when the bridge produced no control points.
		if(trackError.Length > 1)
			SetDebugText(trackError);
		else
		{
			SetDebugText(bridge.inMode + ", " + bridge.inScenery + ", " + bridge.track.controlPoints.Length + " cp");
			
			CreateGhosts();
			
			Messenger.use.Listen("race", this);
			// SetupCheckpoints also spawns the trigger for the first checkpoint.
			SetupCheckpoints();
			raceActive = false;
		}
	}
	
	///
	///  Start the race when the countdown is complete
	/// 
	
	// stop the sounds
	public void _StopAllSounds(MessageStopAllSounds msg)
	{
		Debug.Log("Stopping music");
		music.Stop();
	}
	
	// begin the race
	public void _RaceBegin(MessageRaceBegin msg)
	{
		music.Play();
		if(UseBridge)
		{
			// spawn the car at the beginning of the race
			int firstCheckpoint = path.checkpoints[0].index;
			TrackPoint point = path.GetPoint(firstCheckpoint - 11);
			TrackPoint nextPoint = path.GetPoint(firstCheckpoint - 10);
			
			// The car spawns on the same track points Awake used for StartPosition, which is then
			// removed.
			playerCar = (Car)Instantiate(prefabCar, point.center, Quaternion.identity);
			playerCar.transform.LookAt(nextPoint.center);
			if(StartPosition != null)
			Destroy(StartPosition.gameObject);
		}
		else
		{
			playerCar = (Car)Instantiate(prefabCar, StartPosition.position, StartPosition.rotation);
			Destroy(StartPosition.gameObject);
		}
		
		// The follow camera gets both the car and its rigidbody once the car exists.
		CameraCarFollow cameraFollow = (CameraCarFollow)FindObjectOfType(typeof(CameraCarFollow));
		cameraFollow.target = playerCar;
		// car camera gets the car when the race begins
		cameraFollow.rbCar = playerCar.GetComponent(typeof(Rigidbody)) as Rigidbody;
		
		// destroy the tours AFTER the setup that destroys them
		Destroy(FindObjectOfType(typeof(CameraTrackPath)));
	}
	
	/// <summary>
	/// Hands the car from autopilot to the player and starts the timing in Update.
	/// </summary>
	public void EnableControl()
	{
		isRacing = true;
		playerCar.autoControlOn = false;
		raceActive = true;
	}
	
	public virtual void SetFinished()
	{
		
		PlayerPrefs.SetInt("OutIsFinished", 1);
		// When the first Pass and Play player finishes (player number 1) the scene reloads so
		// Awake spawns their ghost for the next player; otherwise the game returns to the main
		// menu through the loading scene.
		if(MainMenu.Mode=="Pass and Play" && PlayerPrefs.GetInt("PlayerNumber")==1 && !isPaused)
		{
			     Application.LoadLevel(Application.loadedLevel);
		}
		else{
			MainMenu.Panel="Panel_Main";
			MainMenu.TrackSelected="UI_MainMenu";
			Application.LoadLevel("UI_Loading");
			flurry.logEvent("Exit "+MainMenu.Track);
			flurry.logEvent("Exit "+MainMenu.Mode);
		}
	}
	
	public void ShowText(string text, string title) { gui.ShowText(text,title); }
	
    /// <summary>
    /// Time scale stays 0 until the three-second wait ends, so play resumes only after it.
    /// </summary>
    public virtual IEnumerator Unpause() {
        gui.StartCoroutine(gui.HidePause());
        yield return Global.use.StartCoroutine(Global.use.WaitForRealSeconds(3));
        isPaused = false;
        Time.timeScale = 1.0f;
    }
    public virtual void Pause()
	{
		gui.ShowPause();
		isPaused = true;
        // A zero time scale makes Time.deltaTime 0, so Update stops adding to raceTime and
        // lapTime.
        Time.timeScale = 0.0f;
	}
	
	///
	///  Race complete stuff
	///
	
	public virtual IEnumerator _RaceComplete(MessageRaceComplete msg)
	{
		// After the finish the car drives itself and the on-screen controls are hidden.
		playerCar.autoControlOn = true;
		allowCameraTilt = false;
		controlsVisible = false;
	 if(UseBridge) {
    // Freeze camera while driving
     CameraCarFollow follow = (CameraCarFollow)Camera.main.GetComponent(typeof(CameraCarFollow));
     follow.rotationDamping = 0;
	}
	
		// store the race time
		PlayerPrefs.SetFloat("OutRaceTime", raceTime);
		
		// calculate best lap time
		float bestLap = float.PositiveInfinity;
		// Best lap is the smallest stored lap time; lap times of 41.2 and 39.8 give 39.8.
		foreach(float lapTime in lapTimes)
			if(lapTime < bestLap) bestLap = lapTime;
		
		// write out the results
		if(UseBridge) {
			PlayerPrefs.SetFloat("OutLapTime", bestLap);
			PlayerPrefs.SetInt("OutRaceCrashes", countRespots);
			PlayerPrefs.SetInt("OutRaceBoosts", countBoosts);
		}
		else {
			// Without the bridge the best lap is kept per scene under the scene name plus "Best".
			// The infinite default means the first finished race always saves.
			string prefName = Application.loadedLevelName + "Best";
			if(bestLap < PlayerPrefs.GetFloat(prefName, float.PositiveInfinity))
				PlayerPrefs.SetFloat(prefName, bestLap);
		}
		Debug.Log("Best lap is "+bestLap);
		// A separate best lap is kept per database track ID, updated only when beaten.
		if(bestLap<PlayerPrefs.GetFloat("BestLap:"+MainMenu.DataBaseTrackID,float.PositiveInfinity))
		{
			PlayerPrefs.SetFloat("BestLap:"+MainMenu.DataBaseTrackID,bestLap);
			print("NEW BEST LAP!");
		}
		gui.StartCoroutine(gui.ShowResults());
		
		Debug.Log("Race time: " + raceTime);
		// Sums the lap times so the log can compare them with the accumulated raceTime.
		float checkTime = 0;
		foreach(float r in lapTimes) checkTime+= r;
		Debug.Log("Check time: " + checkTime);
		
		yield return new WaitForSeconds(0.5f);
		
		string ghostOutput = string.Empty;
		// The ghost text starts with a "verify" line holding the track hash, followed by one
		// serialized point per line.
		ghostOutput += string.Format("{0}\t{1}\n", "verify", bridge.track.hash);
		
		int i = 0;
		foreach(DataGhostPoint point in playerCar.racer.ghostPoints)
		{
			ghostOutput += point.Serialize() + "\n";
		
			// Yields a frame after points 0, 50, 100 and so on, spreading the string building over
			// several frames.
			if(i++ % 50 == 0) yield return null;
		}
		
		PlayerPrefs.SetString("OutGhostData", ghostOutput);
		
		Debug.Log(PlayerPrefs.GetString("OutGhostData"));
		flurry.logEvent("Finished "+MainMenu.Track);
		flurry.logEvent("Finished "+MainMenu.Mode);
	}
	
	public virtual void WriteFile(string fileData)
	{
	    // Writes to the scene name plus "1.txt", replacing any earlier file.
	    System.IO.StreamWriter writer = System.IO.File.CreateText (Application.loadedLevelName+"1"+ ".txt"); // HARDCODED
        writer.WriteLine(fileData);
		print("WRITE FILE");
		writer.Close();
	}
	
	//// checkpoint managment
	
	// some checkpoint stuff
	public void _CheckpointComplete(MessageCheckpointComplete msg)
	{
		// The checkpoint list covers every lap, so reaching its length means the final finish line
		// was crossed.
		currentCheckpoint++;
		if(currentCheckpoint >= checkpoints.Length) {
			// last checkpoint (finish line) reached
			lapTimes[currentLap - 1] = lapTime;
			new MessageRaceComplete();
			isRacing = false;
		}
		else {
			// Lap checkpoints record the lap time and reset lapTime; others award 100 points.
			if(msg.checkpoint.isLap)
			{
				lapTimes[currentLap - 1] = lapTime;
				new MessageLapComplete(currentLap, lapTime);
				ShowText(Helpers.FormatTimePrecise(lapTime), Language.Get("LAP COMPLETE"));
				lapTime = 0;
				currentLap++;
			}
			else 
				{ 
					ShowText("100 "+Language.Get("POINTS"),Language.Get("CHECKPOINT COMPLETE"));
					gui.CheckPoint(100); 
				}
			// Only one trigger exists at a time; the next one is created after the current is
			// completed.
			CreateCheckpointTrigger(checkpoints[currentCheckpoint]);
			gui.StartCoroutine(gui.ShowRanking());
		}
	}
	
	
	void SetupCheckpoints()
	{

		UnityScript.Lang.Array check = new UnityScript.Lang.Array();
		// Adds one copy of the per-lap checkpoints for each lap, marking each lap's first
		// checkpoint as a lap.
		for(int i = 0; i < laps; i++)
		{
			if(UseBridge) {
				for(int j = 0; j < path.checkpoints.Length; j++)		// checkpoints are every checkpointInterval points
				{ 
					RaceCheckpoint checkpoint = new RaceCheckpoint();
					checkpoint.trackPoint = path.checkpoints[j];
						print(path.checkpoints[j].center);
					if(j == 0) checkpoint.isLap = true;
					check.Add(checkpoint);
				}	
			}
			else
			{
				for(int j = 0; j < manualCheckpoints.Length; j++)
				{
						// Manual checkpoints copy their transform position and euler angles into
						// the matching track points, then hide the marker objects.
						manualTrackPoint[j].center=	manualCheckpoints[j].position;
						manualTrackPoint[j].tangent=manualCheckpoints[j].eulerAngles;
						RaceCheckpoint checkpoint = new RaceCheckpoint();
						checkpoint.trackPoint = manualTrackPoint[j];
						if(j == 0) checkpoint.isLap = true;
						check.Add(checkpoint);
						manualCheckpoints[j].gameObject.active=false;
				}
			}
		}
		// Moves the first checkpoint to the end so the list finishes on the line. With 2 laps of A
		// (lap), B, C it becomes B C A B C A: the middle A completes lap 1 and the last A makes
		// currentCheckpoint reach 6, ending the race.
		check.Add(check.Shift());
		checkpoints = (RaceCheckpoint[]) check.ToBuiltin(typeof(RaceCheckpoint));
		CreateCheckpointTrigger(checkpoints[0]);
	}
	
	void CreateCheckpointTrigger(RaceCheckpoint checkpoint)
	{
		TrackPoint point = null;
		Vector3 position = Vector3.zero;
		CheckpointTrigger trigger = null;
		if(UseBridge) {
			point=checkpoint.trackPoint;
			position=point.center;
			// Heights are zeroed so the trigger turns only about the vertical axis, facing the
			// track point one index before.
			position.y=0;
			
			// next one away
			TrackPoint next=path.GetPoint(point.index-1);
			Vector3 nextCP = next.center;
			nextCP.y = 0;
			
			// instantiate the checkpoint trigger (don't need vertical direction)
			trigger = (CheckpointTrigger)Instantiate(prefabCheckpointTrigger, position, Quaternion.identity);
			trigger.transform.LookAt(nextCP);
		}
		else
		{
			point=checkpoint.trackPoint;
			position=point.center;
			
			// Manual triggers sit 10 units lower and take the stored angles plus 90 degrees about
			// the vertical axis.
			position.y-= 10;
			
			trigger = (CheckpointTrigger)Instantiate(prefabCheckpointTrigger, position,Quaternion.identity);
			trigger.transform.eulerAngles=point.tangent;
			float yRot=trigger.transform.eulerAngles.y+90;
			Vector3 rot=trigger.transform.eulerAngles;
			rot.y=yRot;
			trigger.transform.eulerAngles=rot;
		}
		trigger.checkpoint = checkpoint;
	}
		
	public virtual void Update() 
	{
		if(isRacing)
		{
			raceTime += Time.deltaTime;		// total race time
			lapTime += Time.deltaTime;			// this lap time
		}

		// Pressing Z opens the results screen whatever the race state.
		if(Input.GetKeyDown(KeyCode.Z)) gui.StartCoroutine(gui.ShowResults());
	}

}
