using UnityEngine;

// What the menu hands to the race scene: the track, the mode, the scenery and the ghosts.
public class Bridge : MonoBehaviour {

	[HideInInspector]	public string inMode = string.Empty;
	[HideInInspector]	public string inScenery = string.Empty;
	[HideInInspector]	public DataTrack track = new DataTrack(string.Empty);
	[HideInInspector]	public DataGhost[] ghosts = new DataGhost[0];

	// Reads InTrackData, InMode and InScenery from PlayerPrefs. Without a track there, the
	// director's debug text for the mode stands in: debugPlay for mode_play, else debugPreview.
	public void Initialize()
	{
		GameDirector director = (GameDirector)GetComponent(typeof(GameDirector));
		inMode = PlayerPrefs.GetString("InMode", "mode_preview");
		inScenery = PlayerPrefs.GetString("InScenery");
		string text;
		if(PlayerPrefs.HasKey("InTrackData")) text = PlayerPrefs.GetString("InTrackData");
		else if(inMode == "mode_play") text = director.debugPlay.text;
		else text = director.debugPreview.text;
		track = new DataTrack(text);
		
		ghosts = new DataGhost[director.debugGhosts.Length];
		for(int i = 0; i < ghosts.Length; i++) ghosts[i] = new DataGhost(director.debugGhosts[i].text);
	}
}
