/*
 * Keeps the race screen's state in fields and prints each change. Start runs a countdown that
 * sends MessageRaceBegin. The results and ranking lines read the director's race data. The pause,
 * results and ranking methods are iterators, so their bodies run only when started as coroutines.
 */
using System.Collections;
using UnityEngine;

// The race's screen: what it shows stays in its fields, and each change is printed.
public class GameGUI : MonoBehaviour {

	[HideInInspector]	public string text = string.Empty;
	[HideInInspector]	public string title = string.Empty;
	[HideInInspector]	public int points;
	[HideInInspector]	public int countdown;
	[HideInInspector]	public bool pauseShown;
	[HideInInspector]	public bool resultsShown;
	[HideInInspector]	public string ranking = string.Empty;

	void Start()
	{
		StartCoroutine(Countdown());
	}

	// When the countdown completes, the race begins, and the player gets control once a car is
	// on the track.
	IEnumerator Countdown()
	{
		// countdown reads 3, 2 and 1 through each one-second wait, and is 0 once the loop ends.
		for(countdown = 3; countdown > 0; countdown--)
		{
			ShowText(countdown.ToString(), string.Empty);
			yield return new WaitForSeconds(1);
		}
		ShowText("GO", string.Empty);
		// Creating the message sends it, so the race begins before the player gets control.
		new MessageRaceBegin();
		if(GameDirector.use.playerCar) GameDirector.use.EnableControl();
	}

	public void ShowText(string text, string title)
	{
		this.text = text;
		this.title = title;
		print("GUI: " + (title + " " + text).Trim());
	}

	public void CheckPoint(int points)
	{
		// Points add up: 10 and then 5 prints score 15.
		this.points += points;
		print("GUI: score " + this.points);
	}

	public void ShowPause()
	{
		pauseShown = true;
		print("GUI: paused");
	}

	public IEnumerator HidePause()
	{
		pauseShown = false;
		print("GUI: pause screen hidden");
		yield break;
	}

	public IEnumerator ShowResults()
	{
		resultsShown = true;
		// A raceTime of 83.456 rounds to 8346 hundredths and prints as 1:23:46.
		print("GUI: results, race time " + Helpers.FormatTimePrecise(GameDirector.use.raceTime) + ", score " + points);
		yield break;
	}

	public IEnumerator ShowRanking()
	{
		GameDirector director = GameDirector.use;
		ranking = "lap " + director.currentLap + "/" + director.laps + ", checkpoint " + director.currentCheckpoint + "/" + director.checkpoints.Length;
		print("GUI: ranking, " + ranking);
		yield break;
	}
}
