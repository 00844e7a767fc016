/*
 * Fetches leaderboard, track, friend and competition data over HTTP with Unity's WWW class inside
 * coroutines. The plain-text replies become items in several UIScrollList menus, or values in
 * PlayerPrefs and MainMenu static fields. Server replies are parsed by hand: records are separated
 * by newlines and fields by colons, and Graph API JSON is split on commas and colons without a
 * JSON parser. Friend ids gathered by GetFriends go into the shared Friends array, which
 * getSpecificScores later queries one by one and CircuitCheck uses to count the items to keep.
 * Results reach other scripts through SendMessageUpwards and BroadcastMessage by method name, and
 * the static ScoreDownloadComplete flag stops a second score download from starting while one is
 * running.
 */
#pragma warning disable 1591

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Each inspector scroll list is paired with the prefab its items are built from; items are made
/// with CreateItem and then fetched back by index so their child text and script components can be
/// filled.
/// </summary>
[Serializable]
public class WebCalls : MonoBehaviour
{
	public GameObject picture;

	public UIScrollList CircuitScrollList;

	public GameObject CircuitListItem;

	public UIScrollList UserTrackScrollList;

	public GameObject UserTrackListItem;

	public UIScrollList TrackScrollList;

	public GameObject TrackListItem;

	public UIScrollList LeaderScrollList;

	public GameObject LeaderListItem;

	public GameObject LeaderSeperatorItem;

	public UIScrollList ScoreScrollList;

	public GameObject ScoreListItem;

	public GameObject ScoreSeperatorItem;

	/// <summary>
	/// Static, so the running track download can be reached without a reference to this component;
	/// each SetUpUserTrack call replaces it.
	/// </summary>
	[NonSerialized]
	public static WWW TrackDownload;

	/// <summary>
	/// Friend ids as strings, filled by GetFriends and emptied by ClearCircuits; getSpecificScores
	/// makes one request per entry, and CircuitCheck keeps one circuit item plus one per entry.
	/// </summary>
	public UnityScript.Lang.Array Friends;

	/// <summary>
	/// Guard for getSpecificScores: false while a run is in progress, and set back to true on each
	/// error exit, on the competition exit and at the normal end.
	/// </summary>
	[NonSerialized]
	public static bool ScoreDownloadComplete = true;

	public WebCalls()
	{
		Friends = new UnityScript.Lang.Array();
	}

	/// <summary>
	/// The flag is static and keeps its value across instances, so a run that never reached its end
	/// would otherwise make every later getSpecificScores call return at once.
	/// </summary>
	public virtual void Start()
	{
		ScoreDownloadComplete = true;
	}

	/// <summary>
	/// Rebuilds ScoreScrollList for one track, or for the competition when TrackID is "0". With the
	/// Facebook pref at 1 it adds, in order, the player's own score, one row per friend and the
	/// country top list; then, for a real track only, the global top list. Each reply row is
	/// name0:name1:time, and name1 is shown when name0 is empty, so ":Ann:83.5" shows Ann with 83.5
	/// formatted by Helpers.FormatTimePrecise. A failed request ends the run and leaves the rows
	/// built so far in the list.
	/// </summary>
	public virtual IEnumerator getSpecificScores(string TrackID)
	{
		// A call made while another run is in progress does nothing.
		if (!ScoreDownloadComplete)
		{
			yield break;
		}
		string info;
		WWW info_get;
		ScoreDownloadComplete = false;
		ScoreScrollList.ClearList(true);
		string url;
		Transform listItem;
		string[] part;
		string[] lines;
		int i;
		int j;
		if (PlayerPrefs.GetInt("Facebook") == 1)
		{
			if (TrackID == "0")
			{
				url = MainMenu.DatabaseURL + "BrireRoF1_GetUsersLBCompetition.php?competitionid=" + MainMenu.CompetitionID + "&facebookid=" + PlayerPrefs.GetString("fb_id");
			}
			else
			{
				url = MainMenu.DatabaseURL + "BrireRoF1_GetUsersLB.php?trackid=" + TrackID + "&facebookid=" + PlayerPrefs.GetString("fb_id");
			}
			print(url);
			info_get = new WWW(url);
			yield return info_get;
			if (!string.IsNullOrEmpty(info_get.error))
			{
				print("There was an error: " + info_get.error);
				ScoreDownloadComplete = true;
				yield break;
			}
			print("USER LEADERBOARD: " + info_get.text);
			info = info_get.text;
			info = info.Trim();
			ScoreScrollList.CreateItem(ScoreSeperatorItem);
			// The list was cleared just above, so this first separator sits at index 0.
			listItem = ScoreScrollList.GetItem(0).transform;
			((SpriteText)listItem.transform.Find("Seperator/control_text").GetComponent(typeof(SpriteText))).Text = Language.Get("MY SCORE");
			// An empty reply means the player has no score here, and a placeholder row is shown
			// instead.
			if (info != string.Empty)
			{
				ScoreScrollList.CreateItem(ScoreListItem);
				part = info.Split(':');
				listItem = ScoreScrollList.GetItem(ScoreScrollList.Count - 1).transform;
				if (part[0] != string.Empty)
				{
					((SpriteText)listItem.transform.Find("Button_Score/control_text").GetComponent(typeof(SpriteText))).Text = part[0];
				}
				else
				{
					((SpriteText)listItem.transform.Find("Button_Score/control_text").GetComponent(typeof(SpriteText))).Text = part[1];
				}
				((SpriteText)listItem.transform.Find("Button_Score/control_score").GetComponent(typeof(SpriteText))).Text = Helpers.FormatTimePrecise(UnityBuiltins.parseFloat(part[2]));
			}
			else
			{
				ScoreScrollList.CreateItem(ScoreListItem);
				listItem = ScoreScrollList.GetItem(ScoreScrollList.Count - 1).transform;
				((SpriteText)listItem.transform.Find("Button_Score/control_text").GetComponent(typeof(SpriteText))).Text = "---";
				((SpriteText)listItem.transform.Find("Button_Score/control_score").GetComponent(typeof(SpriteText))).Text = "-:--:--";
			}
			// The friends header appears only when GetFriends has filled Friends. The loop below
			// then makes one request per friend, each after the previous one finishes, so the rows
			// follow the Friends order.
			if (Friends.length > 0)
			{
				ScoreScrollList.CreateItem(ScoreSeperatorItem);
				listItem = ScoreScrollList.GetItem(ScoreScrollList.Count - 1).transform;
				((SpriteText)listItem.transform.Find("Seperator/control_text").GetComponent(typeof(SpriteText))).Text = Language.Get("FRIENDS SCORES");
			}
			int h = 0;
			while (h < Friends.length)
			{
				print("LEADERBOARD FRIENDS: " + Friends.length);
				print("LEADERBOARD FRIEND: " + Friends[h]);
				if (TrackID == "0")
				{
					url = MainMenu.DatabaseURL + "BrireRoF1_GetUsersLBCompetition.php?competitionid=" + MainMenu.CompetitionID + "&facebookid=" + Friends[h];
				}
				else
				{
					url = MainMenu.DatabaseURL + "BrireRoF1_GetUsersLB.php?trackid=" + TrackID + "&facebookid=" + Friends[h];
				}
				print(url);
				info_get = new WWW(url);
				yield return info_get;
				if (!string.IsNullOrEmpty(info_get.error))
				{
					print("There was an error: " + info_get.error);
					ScoreDownloadComplete = true;
					yield break;
				}
				print("FRIEND LEADERBOARD: " + info_get.text);
				info = info_get.text;
				info = info.Trim();
				if (info != string.Empty)
				{
					ScoreScrollList.CreateItem(ScoreListItem);
					part = info.Split(':');
					listItem = ScoreScrollList.GetItem(ScoreScrollList.Count - 1).transform;
					if (part[0] != string.Empty)
					{
						((SpriteText)listItem.transform.Find("Button_Score/control_text").GetComponent(typeof(SpriteText))).Text = part[0];
					}
					else
					{
						((SpriteText)listItem.transform.Find("Button_Score/control_text").GetComponent(typeof(SpriteText))).Text = part[1];
					}
					((SpriteText)listItem.transform.Find("Button_Score/control_score").GetComponent(typeof(SpriteText))).Text = Helpers.FormatTimePrecise(UnityBuiltins.parseFloat(part[2]));
				}
				else
				{
					ScoreScrollList.CreateItem(ScoreListItem);
					listItem = ScoreScrollList.GetItem(ScoreScrollList.Count - 1).transform;
					((SpriteText)listItem.transform.Find("Button_Score/control_text").GetComponent(typeof(SpriteText))).Text = string.Empty + Friends[h];
					((SpriteText)listItem.transform.Find("Button_Score/control_score").GetComponent(typeof(SpriteText))).Text = "-:--:--";
				}
				h++;
			}
			// The locale chosen here goes into both the country query and the separator title.
			string locale = null;
			if (PlayerPrefs.HasKey("User_country"))
			{
				locale = PlayerPrefs.GetString("User_locale");
			}
			else
			{
				locale = PlayerPrefs.GetString("Device_locale");
			}
			if (TrackID == "0")
			{
				url = MainMenu.DatabaseURL + "BrireRoF1_GetLBCountryCompetition.php?competitionid=" + MainMenu.CompetitionID + "&country=" + locale;
			}
			else
			{
				url = MainMenu.DatabaseURL + "BrireRoF1_GetLBCountry.php?trackid=" + TrackID + "&country=" + locale;
			}
			print(url);
			info_get = new WWW(url);
			yield return info_get;
			if (!string.IsNullOrEmpty(info_get.error))
			{
				ScoreDownloadComplete = true;
				print("There was an error: " + info_get.error);
				yield break;
			}
			print("COUNTRY LEADERBOARD: " + info_get.text);
			info = info_get.text;
			info = info.Trim();
			ScoreScrollList.CreateItem(ScoreSeperatorItem);
			listItem = ScoreScrollList.GetItem(ScoreScrollList.Count - 1).transform;
			((SpriteText)listItem.transform.Find("Seperator/control_text").GetComponent(typeof(SpriteText))).Text = locale + " " + Language.Get("TOP SCORES");
			if (info != string.Empty)
			{
				// Each line is one ranked row, and the prefix is the line position plus one, so
				// the third line reads "3. name".
				lines = info.Split('\n');
				i = 0;
				while (i < lines.Length)
				{
					ScoreScrollList.CreateItem(ScoreListItem);
					part = lines[i].Split(':');
					listItem = ScoreScrollList.GetItem(ScoreScrollList.Count - 1).transform;
					if (part[0] != string.Empty)
					{
						((SpriteText)listItem.transform.Find("Button_Score/control_text").GetComponent(typeof(SpriteText))).Text = (i + 1) + ". " + part[0];
					}
					else
					{
						((SpriteText)listItem.transform.Find("Button_Score/control_text").GetComponent(typeof(SpriteText))).Text = (i + 1) + ". " + part[1];
					}
					((SpriteText)listItem.transform.Find("Button_Score/control_score").GetComponent(typeof(SpriteText))).Text = Helpers.FormatTimePrecise(UnityBuiltins.parseFloat(part[2]));
					i++;
				}
			}
			else
			{
				// An empty top list is shown as ten placeholder rows.
				for (j = 0; j < 10; j++)
				{
					ScoreScrollList.CreateItem(ScoreListItem);
					listItem = ScoreScrollList.GetItem(ScoreScrollList.Count - 1).transform;
					((SpriteText)listItem.transform.Find("Button_Score/control_text").GetComponent(typeof(SpriteText))).Text = "---";
					((SpriteText)listItem.transform.Find("Button_Score/control_score").GetComponent(typeof(SpriteText))).Text = "-:--:--";
				}
			}
		}
		// No global list is requested for TrackID "0". The run ends here, either after the country
		// section or, when the Facebook pref is not 1, with the list left empty.
		if (TrackID == "0")
		{
			ScoreDownloadComplete = true;
			yield break;
		}
		// Reached for every real track id whatever the Facebook pref, so a player without that
		// pref still gets the global list.
		url = MainMenu.DatabaseURL + "BrireRoF1_GetLB.php?trackid=" + TrackID;
		print(url);
		info_get = new WWW(url);
		yield return info_get;
		if (!string.IsNullOrEmpty(info_get.error))
		{
			ScoreDownloadComplete = true;
			print("There was an error: " + info_get.error);
			yield break;
		}
		print("GLOBAL LEADERBOARD: " + info_get.text);
		info = info_get.text;
		info = info.Trim();
		ScoreScrollList.CreateItem(ScoreSeperatorItem);
		listItem = ScoreScrollList.GetItem(ScoreScrollList.Count - 1).transform;
		((SpriteText)listItem.transform.Find("Seperator/control_text").GetComponent(typeof(SpriteText))).Text = Language.Get("TOP SCORES");
		if (info != string.Empty)
		{
			lines = info.Split('\n');
			i = 0;
			while (i < lines.Length)
			{
				ScoreScrollList.CreateItem(ScoreListItem);
				part = lines[i].Split(':');
				listItem = ScoreScrollList.GetItem(ScoreScrollList.Count - 1).transform;
				if (part[0] != string.Empty)
				{
					((SpriteText)listItem.transform.Find("Button_Score/control_text").GetComponent(typeof(SpriteText))).Text = (i + 1) + ". " + part[0];
				}
				else
				{
					((SpriteText)listItem.transform.Find("Button_Score/control_text").GetComponent(typeof(SpriteText))).Text = (i + 1) + ". " + part[1];
				}
				((SpriteText)listItem.transform.Find("Button_Score/control_score").GetComponent(typeof(SpriteText))).Text = Helpers.FormatTimePrecise(UnityBuiltins.parseFloat(part[2]));
				i++;
			}
		}
		else
		{
			for (j = 0; j < 10; j++)
			{
				ScoreScrollList.CreateItem(ScoreListItem);
				listItem = ScoreScrollList.GetItem(ScoreScrollList.Count - 1).transform;
				((SpriteText)listItem.transform.Find("Button_Score/control_text").GetComponent(typeof(SpriteText))).Text = "---";
				((SpriteText)listItem.transform.Find("Button_Score/control_score").GetComponent(typeof(SpriteText))).Text = "-:--:--";
			}
		}
		ScoreDownloadComplete = true;
	}

	/// <summary>
	/// Clears the score list and trims the leaderboard list. The loop runs for a from Count down to
	/// 4, so a list of three or fewer items is left alone.
	/// </summary>
	public virtual void ClearLeaderboard()
	{
		ScoreScrollList.ClearList(true);
		for (int a = LeaderScrollList.Count; a > 3; a--)
		{
			LeaderScrollList.RemoveItem(a, true);
		}
	}

	/// <summary>
	/// Trims the circuit list the same way, stopping once a reaches 1. It also empties Friends, so
	/// later score and circuit code sees no friends.
	/// </summary>
	public virtual void ClearCircuits()
	{
		for (int a = CircuitScrollList.Count; a > 1; a--)
		{
			CircuitScrollList.RemoveItem(a, true);
		}
		Friends.Clear();
	}

	public virtual void CircuitCheck()
	{
		// One fixed item plus one per friend; with two friends the loop stops once a reaches 3.
		int itemsToKeep = 1 + Friends.length;
		for (int a = CircuitScrollList.Count; a > itemsToKeep; a--)
		{
			CircuitScrollList.RemoveItem(a, true);
		}
	}

	/// <summary>
	/// Requests the player's own profile fields with the stored token and hands the raw reply to
	/// ParseInfo, which writes them to PlayerPrefs. Nothing is stored when the request fails.
	/// </summary>
	public virtual IEnumerator getInfo()
	{
		print("GET FACEBOOK INFO");
		string url = "https://graph.facebook.com/me?fields=id,username,first_name,locale,email&access_token=" + MainMenu.FacebookToken;
		WWW info_get = new WWW(url);
		yield return info_get;
		if (!string.IsNullOrEmpty(info_get.error))
		{
			print("There was an error: " + info_get.error);
			yield break;
		}
		print(info_get.text);
		ParseInfo(info_get.text);
	}

	/// <summary>
	/// Parses a flat JSON object by hand. Braces are dropped, the text is split on commas into
	/// pairs and each pair on colons, and the first and last character of key and value are cut to
	/// remove the quotes. Each pair is stored as fb_ plus the key, so "first_name":"Ann" becomes
	/// fb_first_name = Ann. A value holding a comma or colon gets split apart, and a pair with no
	/// colon throws.
	/// </summary>
	public virtual void ParseInfo(string info)
	{
		info = info.Replace("{", string.Empty);
		info = info.Replace("}", string.Empty);
		string[] pairs = info.Split(',');
		int i;
		for (i = 0; i < pairs.Length; i++)
		{
			string[] values = pairs[i].Split(':');
			int length = values[0].Length;
			values[0] = values[0].Substring(1, length - 2);
			length = values[1].Length;
			values[1] = values[1].Substring(1, length - 2);
			PlayerPrefs.SetString("fb_" + values[0], values[1]);
		}
		// PlayerPrefs persist between sessions, so without these lines a field missing from the
		// reply would keep any value stored earlier.
		if (!info.Contains("username"))
		{
			PlayerPrefs.SetString("fb_username", string.Empty);
			print("NO USERNAME");
		}
		if (!info.Contains("email"))
		{
			PlayerPrefs.SetString("fb_email", string.Empty);
			print("NO EMAIL");
		}
		string email = PlayerPrefs.GetString("fb_email");
		if (email != string.Empty)
		{
			i = email.IndexOf("u0040");
			if (i != -1)
			{
				int emailLength = email.Length;
				email = email.Substring(0, i - 1) + "_at_" + email.Substring(i + 5, emailLength - (i + 5));
				print(emailLength);
				print(i);
				print(email);
				PlayerPrefs.SetString("fb_email", email);
			}
		}
		// Keeps characters 3 and 4 of the stored locale, so en_US becomes US. A value shorter than
		// five characters throws here, before the messages below are sent.
		string locale = PlayerPrefs.GetString("fb_locale").Substring(3, 2);
		PlayerPrefs.SetString("fb_locale", locale);
		print("USER LOGGED IN WITH THIS INFO");
		print(PlayerPrefs.GetString("fb_id"));
		print(PlayerPrefs.GetString("fb_username"));
		print(PlayerPrefs.GetString("fb_first_name"));
		print(PlayerPrefs.GetString("fb_locale"));
		print(PlayerPrefs.GetString("fb_email"));
		// Sent only after every fb_ pref is written, so receivers read the final values.
		SendMessageUpwards("SetFacebookUserName");
		SendMessageUpwards("SetFacebookProfilePicture");
	}

	/// <summary>
	/// Builds the square profile picture URL for the stored fb_id and broadcasts it to this object
	/// and its children. SetImageObject is sent before GetImage, so a receiver has the target
	/// object before it gets the URL.
	/// </summary>
	public virtual void getPicture(GameObject profileObject)
	{
		print("GET PICTURE STEP 2");
		string url = "https://graph.facebook.com/" + PlayerPrefs.GetString("fb_id") + "/picture?type=square&access_token=" + MainMenu.FacebookToken;
		BroadcastMessage("SetImageObject", profileObject);
		BroadcastMessage("GetImage", url);
	}

	/// <summary>
	/// Fetches friend ids, stores them in Friends and starts one CreateFriendCircuit coroutine per
	/// id. The reply is dropped when it contains error_code or message or is shorter than six
	/// characters, and in that case Friends keeps its old contents. For [1,2] the brackets are
	/// removed and "1" and "2" are pushed.
	/// </summary>
	public virtual IEnumerator GetFriends()
	{
		print("GET FACEBOOK FRIENDS");
		string url = "https://api.facebook.com/method/friends.getAppUsers?access_token=" + MainMenu.FacebookToken + "&format=json";
		WWW info_get = new WWW(url);
		yield return info_get;
		if (!string.IsNullOrEmpty(info_get.error))
		{
			print("There was an error: " + info_get.error);
			yield break;
		}
		print("FACEBOOK FRIENDS: " + info_get.text);
		string info = info_get.text;
		if (info.Contains("error_code") || info.Contains("message") || info.Length < 6)
		{
			yield break;
		}
		info = info.Replace("[", string.Empty);
		info = info.Replace("]", string.Empty);
		Friends.Clear();
		string[] lines = info.Split(',');
		for (int i = 0; i < lines.Length; i++)
		{
			print(lines[i]);
			Friends.Push(lines[i]);
			// Each coroutine creates its list item before its first yield, so items are added in
			// id order even though the name requests finish in any order.
			StartCoroutine_Auto(CreateFriendCircuit(lines[i]));
		}
	}

	/// <summary>
	/// Only logs the friend's reply; nothing is stored. The text is logged even after an error.
	/// </summary>
	public virtual IEnumerator getFriendInfo(string friend_id)
	{
		Debug.Log("GET FRIEND INFO");
		string url = "https://graph.facebook.com/" + friend_id + "?fields=username,first_name&access_token=" + MainMenu.FacebookToken;
		WWW info_get = new WWW(url);
		yield return info_get;
		if (!string.IsNullOrEmpty(info_get.error))
		{
			print("There was an error: " + info_get.error);
		}
		else
		{
			print("FRIEND INFO: " + info_get.text);
		}
		string info = info_get.text;
		print(info);
	}

	/// <summary>
	/// Fills UserTrackScrollList with one item per line, for a single creator. Fields by index are:
	/// 0 track name, 2 creator id, 3 creator text, 4 player text, 5 time, 6 divided by 7 as the
	/// rating, and 8 location type. The whole line is kept in WebUserTrackInfo.TrackInfo for
	/// SetUpUserTrack, which reads field 1 as the track id. A line with fewer than nine fields
	/// throws.
	/// </summary>
	public virtual IEnumerator getUserTrackList(string FacebookID)
	{
		UserTrackScrollList.ClearList(true);
		string url = MainMenu.DatabaseURL + "BrireRoF1_GetFriendTrackInfo.php?facebookid=" + FacebookID;
		print(url);
		WWW info_get = new WWW(url);
		yield return info_get;
		if (!string.IsNullOrEmpty(info_get.error))
		{
			print("There was an error: " + info_get.error);
			yield break;
		}
		print("USER TRACK NAMES: " + info_get.text);
		string info = info_get.text;
		info = info.Trim();
		if (info == string.Empty)
		{
			yield break;
		}
		string[] lines = info.Split('\n');
		// Empty lines make no item, so errorEntries counts them to turn a line index into an item
		// index; for lines a, (empty), b the item for b is at 2 - 1 = 1.
		int errorEntries = 0;
		int i = 0;
		while (i < lines.Length)
		{
			string[] values = lines[i].Split(':');
			print(lines[i].Length);
			print(lines[i]);
			if (lines[i].Length > 0)
			{
				UserTrackScrollList.CreateItem(UserTrackListItem, lines[i]);
				if (values[4] == string.Empty)
				{
					values[4] = "- - -";
				}
				Transform listItem = UserTrackScrollList.GetItem(i - errorEntries).transform;
				((SpriteText)listItem.transform.Find("Button/Dynamic_Creator").GetComponent(typeof(SpriteText))).Text = values[3];
				((SpriteText)listItem.transform.Find("Button/Dynamic_Name").GetComponent(typeof(SpriteText))).Text = values[0];
				((SpriteText)listItem.transform.Find("Button/Dynamic_Player").GetComponent(typeof(SpriteText))).Text = values[4];
				// A count of "0" shows a placeholder instead of dividing; 9 over 2 shows 4.5.
				if (values[7] != "0")
				{
					((SpriteText)listItem.transform.Find("Button/Dynamic_Rating").GetComponent(typeof(SpriteText))).Text = string.Format("{0:0.0}", UnityBuiltins.parseFloat(values[6]) / UnityBuiltins.parseInt(values[7]));
				}
				else
				{
					((SpriteText)listItem.transform.Find("Button/Dynamic_Rating").GetComponent(typeof(SpriteText))).Text = "- . -";
				}
				// A time of "0" is shown as a placeholder rather than formatted.
				if (values[5] != "0")
				{
					((SpriteText)listItem.transform.Find("Button/Dynamic_Time").GetComponent(typeof(SpriteText))).Text = Helpers.FormatTimePrecise(UnityBuiltins.parseFloat(values[5]));
				}
				else
				{
					((SpriteText)listItem.transform.Find("Button/Dynamic_Time").GetComponent(typeof(SpriteText))).Text = "- : - - : - -";
				}
				((WebTrackImage)listItem.transform.Find("Preview").GetComponent(typeof(WebTrackImage))).facebookID = values[2];
				((WebTrackImage)listItem.transform.Find("Preview").GetComponent(typeof(WebTrackImage))).trackName = values[0];
				((UIBtnChangePanel)listItem.transform.Find("Button").GetComponent(typeof(UIBtnChangePanel))).soundOnClick = (AudioSource)GameObject.Find("Audio_Button").GetComponent(typeof(AudioSource));
				((WebUserTrackInfo)listItem.transform.Find("Button").GetComponent(typeof(WebUserTrackInfo))).facebookID = values[2];
				((WebUserTrackInfo)listItem.transform.Find("Button").GetComponent(typeof(WebUserTrackInfo))).locationType = values[8];
				((WebUserTrackInfo)listItem.transform.Find("Button").GetComponent(typeof(WebUserTrackInfo))).TrackInfo = lines[i];
			}
			else
			{
				errorEntries++;
			}
			i++;
		}
	}

	/// <summary>
	/// Adds leaderboard buttons. First comes a competition button with TrackID "0" when a
	/// competition is active; it is added before the request, so it appears even if the request
	/// fails. Then comes a separator titled with field 3 of the first line plus " Tracks", then one
	/// button per track line. Each button calls GetScoresReady on its LeaderboardHelper, which
	/// holds the track id, creator id and name. Every line is also added to UserTrackScrollList as
	/// a raw item.
	/// </summary>
	public virtual IEnumerator SetUpUserLeaderboards(string FacebookID)
	{
		if (MainMenu.CompetitionActive)
		{
			LeaderScrollList.CreateItem(LeaderListItem, Language.Get("COMPETITION"));
			Transform listItem = LeaderScrollList.GetItem(LeaderScrollList.Count - 1).transform;
			LeaderboardHelper HelperScript = (LeaderboardHelper)listItem.transform.Find("Button_Leader/Helper").GetComponent(typeof(LeaderboardHelper));
			// "0" is the id that getSpecificScores treats as the competition.
			HelperScript.TrackID = "0";
			HelperScript.TrackName = Language.Get("COMPETITION");
			UIButton LeaderboardScript = (UIButton)listItem.transform.Find("Button_Leader").GetComponent(typeof(UIButton));
			LeaderboardScript.scriptWithMethodToInvoke = HelperScript;
			LeaderboardScript.methodToInvoke = "GetScoresReady";
			LeaderboardScript.soundOnClick = (AudioSource)GameObject.Find("Audio_Button").GetComponent(typeof(AudioSource));
		}
		string url = MainMenu.DatabaseURL + "BrireRoF1_GetFriendTrackInfo.php?facebookid=" + FacebookID;
		print(url);
		WWW info_get = new WWW(url);
		yield return info_get;
		if (!string.IsNullOrEmpty(info_get.error))
		{
			print("There was an error: " + info_get.error);
			yield break;
		}
		print("USER TRACK NAMES: " + info_get.text);
		string info = info_get.text;
		info = info.Trim();
		if (info == string.Empty)
		{
			yield break;
		}
		string[] lines = info.Split('\n');
		LeaderScrollList.CreateItem(LeaderSeperatorItem);
		Transform separatorItem = LeaderScrollList.GetItem(LeaderScrollList.Count - 1).transform;
		string[] values = lines[0].Split(':');
		((SpriteText)separatorItem.transform.Find("Seperator/control_text").GetComponent(typeof(SpriteText))).Text = values[3] + " Tracks";
		for (int i = 0; i < lines.Length; i++)
		{
			UserTrackScrollList.CreateItem(UserTrackListItem, lines[i]);
			values = lines[i].Split(':');
			print(lines[i]);
			LeaderScrollList.CreateItem(LeaderListItem, values[0]);
			Transform listItem = LeaderScrollList.GetItem(LeaderScrollList.Count - 1).transform;
			LeaderboardHelper HelperScript = (LeaderboardHelper)listItem.transform.Find("Button_Leader/Helper").GetComponent(typeof(LeaderboardHelper));
			HelperScript.TrackID = values[1];
			HelperScript.CreatorID = values[2];
			HelperScript.TrackName = values[0];
			UIButton LeaderboardScript = (UIButton)listItem.transform.Find("Button_Leader").GetComponent(typeof(UIButton));
			LeaderboardScript.scriptWithMethodToInvoke = HelperScript;
			LeaderboardScript.methodToInvoke = "GetScoresReady";
			LeaderboardScript.soundOnClick = (AudioSource)GameObject.Find("Audio_Button").GetComponent(typeof(AudioSource));
		}
	}

	/// <summary>
	/// Adds one circuit button for a friend and labels it from the Graph reply, or with the raw id
	/// if the request fails. The item is fetched right after CreateItem, before the yield, so items
	/// added by other coroutines later do not change which item this one fills.
	/// </summary>
	public virtual IEnumerator CreateFriendCircuit(string friend_id)
	{
		CircuitScrollList.CreateItem(CircuitListItem, friend_id);
		IUIListObject listItem = CircuitScrollList.GetItem(CircuitScrollList.Count - 1);
		string url = "https://graph.facebook.com/" + friend_id + "?fields=username,first_name&access_token=" + MainMenu.FacebookToken;
		WWW info_get = new WWW(url);
		yield return info_get;
		if (!string.IsNullOrEmpty(info_get.error))
		{
			print("There was an error: " + info_get.error);
			((UIBtnChangePanel)listItem.transform.Find("Button").GetComponent(typeof(UIBtnChangePanel))).Text = friend_id;
			yield break;
		}
		string friendInfo = info_get.text;
		print(friendInfo);
		string friendName = null;
		// The name is the value of the first comma-separated field, with its first and last
		// characters cut as in ParseInfo.
		string[] values = friendInfo.Split(',');
		int length;
		print(values[0]);
		print(values[1]);
		if (friendInfo.Contains("username"))
		{
			string[] keyValue = values[0].Split(':');
			length = keyValue[1].Length;
			keyValue[1] = keyValue[1].Substring(1, length - 2);
			friendName = keyValue[1];
		}
		else
		{
			string[] keyValue = values[0].Split(':');
			length = keyValue[1].Length;
			keyValue[1] = keyValue[1].Substring(1, length - 2);
			friendName = keyValue[1];
		}
		print(friendName);
		print(friendName.Length);
		// Names over ten characters get character size 2. Names over five characters put the label
		// on two lines, so a six-character name is followed by 's, a newline and the translated
		// CIRCUIT.
		if (friendName.Length > 10)
		{
			((SpriteText)listItem.transform.Find("Button/control_text").GetComponent(typeof(SpriteText))).SetCharacterSize(2f);
		}
		if (friendName.Length > 5)
		{
			((UIButton)listItem.transform.Find("Button").GetComponent(typeof(UIButton))).Text = friendName + "'s\n" + Language.Get("CIRCUIT");
		}
		else
		{
			((UIButton)listItem.transform.Find("Button").GetComponent(typeof(UIButton))).Text = friendName + "'s " + Language.Get("CIRCUIT");
		}
		((WebUserCircuitInfo)listItem.transform.Find("Button").GetComponent(typeof(WebUserCircuitInfo))).facebookID = friend_id;
		((UIButton)listItem.transform.Find("Button").GetComponent(typeof(UIButton))).soundOnClick = (AudioSource)GameObject.Find("Audio_Button").GetComponent(typeof(AudioSource));
	}

	/// <summary>
	/// Downloads a user track described by a WebUserTrackInfo line, which has the same field layout
	/// as in getUserTrackList. The track is handed on through PlayerPrefs as InTrackData, InMode,
	/// InTrackName and InScenery. MainMenu.DataBaseTrackID is set from field 1 before the checks,
	/// so it changes even when the download is refused or fails.
	/// </summary>
	public virtual IEnumerator SetUpUserTrack(string TrackInfo)
	{
		print("SetUpUserTrack");
		string[] values = TrackInfo.Split(':');
		string facebookID = values[2];
		string trackName = values[0];
		string locationType = values[8];
		MainMenu.DataBaseTrackID = UnityBuiltins.parseInt(values[1]);
		// The creator id and the file name must each be a single path segment, so the URL names
		// one file directly under uploads and the creator id; values such as .., a/b or a\b are
		// refused.
		if (!IsPathSegment(facebookID) || !IsPathSegment(trackName + ".txt"))
		{
			print("DOWNLOAD TRACK ERROR: invalid track location");
			yield break;
		}
		string trackUrl = MainMenu.DatabaseURL + "uploads/" + Uri.EscapeDataString(facebookID) + "/" + Uri.EscapeDataString(trackName + ".txt");
		TrackDownload = new WWW(trackUrl);
		print(MainMenu.DataBaseTrackID);
		print(locationType);
		print(trackUrl);
		yield return TrackDownload;
		if (!string.IsNullOrEmpty(TrackDownload.error))
		{
			print("DOWNLOAD TRACK ERROR: " + TrackDownload.error);
			yield break;
		}
		print("DOWNLOAD TRACK SUCCESS!");
		string info = TrackDownload.text;
		PlayerPrefs.SetString("InTrackData", info);
		PlayerPrefs.SetString("InMode", "mode_preview");
		PlayerPrefs.SetString("InTrackName", trackName);
		// The scenery value Monoco is stored as Monaco; every other value is stored unchanged.
		if (locationType == "Monoco")
		{
			locationType = "Monaco";
		}
		PlayerPrefs.SetString("InScenery", locationType);
		// Set only after the track prefs above are written.
		MainMenu.UserTrackDownloaded = true;
		MainMenu.Circuit = values[3];
		MainMenu.Track = values[0];
	}

	private static bool IsPathSegment(string value)
	{
		return !string.IsNullOrEmpty(value) && value != "." && value != ".." && value.IndexOf('/') == -1 && value.IndexOf('\\') == -1;
	}

	/// <summary>
	/// Loads the current competition for the player's locale, using the debug endpoint in debug
	/// builds. An empty reply marks no competition. Otherwise 36 colon-separated fields, indices 0
	/// to 35, fill the MainMenu competition settings, so no field text may contain a colon. A reply
	/// with fewer fields throws partway through, and then neither message is sent.
	/// SetUpLeaderboards is sent after an error and after an empty reply alike.
	/// </summary>
	public virtual IEnumerator GetCompetition()
	{
		string locale = null;
		if (PlayerPrefs.HasKey("User_country"))
		{
			locale = PlayerPrefs.GetString("User_locale");
		}
		else
		{
			locale = PlayerPrefs.GetString("Device_locale");
		}
		string url = MainMenu.DatabaseURL + "BrireRoF1_GetCompetitionUpdate.php?location=" + locale;
		if (MainMenu.DebugBuild)
		{
			url = MainMenu.DatabaseURL + "BrireRoF1_GetCompetitionDebugUpdate.php?location=" + locale;
		}
		print("---COMPETITION URL---");
		print(url);
		WWW info_get = new WWW(url);
		yield return info_get;
		if (!string.IsNullOrEmpty(info_get.error))
		{
			print("There was an error: " + info_get.error);
		}
		else
		{
			print("COMPETITION SUCCESS!");
			string info = info_get.text;
			if (info == string.Empty)
			{
				MainMenu.CompetitionActive = false;
				print("NO COMPETITION");
			}
			else
			{
				MainMenu.CompetitionActive = true;
				print("COMPETITION INFO: " + info);
				MainMenu.UserTrackDownloaded = true;
				string[] values = info.Split(':');
				MainMenu.CompetitionActive = true;
				MainMenu.CompetitionSelected = false;
				MainMenu.CompetitionTitle = values[0];
				MainMenu.CompetitionID = UnityBuiltins.parseInt(values[1]);
				MainMenu.Competition_BadgeImage = values[2];
				MainMenu.CompetitionTrackID = UnityBuiltins.parseInt(values[3]);
				MainMenu.Competition_GarageScreenHeadline = values[4];
				MainMenu.Competition_CompetitionDetailsHeadline = values[5];
				MainMenu.Competition_CompetitionDetailsBody = values[6];
				MainMenu.Competition_PreRaceHeadline = values[7];
				MainMenu.Competition_PreRaceBody = values[8];
				MainMenu.Competition_CodeEntryScreenHeadline = values[9];
				MainMenu.Competition_CodeEntryScreenBody = values[10];
				MainMenu.Competition_ConfirmationScreenHeadline = values[11];
				MainMenu.Competition_ConfirmationScreenBody = values[12];
				MainMenu.Competition_ConfirmationScreenError1Headline = values[13];
				MainMenu.Competition_ConfirmationScreenError1Body = values[14];
				MainMenu.Competition_ConfirmationScreenError2Headline = values[15];
				MainMenu.Competition_ConfirmationScreenError2Body = values[16];
				MainMenu.Competition_OfficialRules = values[17];
				MainMenu.Competition_TargetTime = UnityBuiltins.parseInt(values[18]);
				MainMenu.Competition_CodeRequired = UnityBuiltins.parseInt(values[19]);
				MainMenu.Competition_CodeRequired_IOS = UnityBuiltins.parseInt(values[20]);
				MainMenu.Competition_ConfirmationURL = values[21];
				MainMenu.Competition_ConfirmationURL_IOS = values[22];
				MainMenu.Competition_ConfirmationScreenHeadline_IOS = values[23];
				MainMenu.Competition_ConfirmationScreenBody_IOS = values[24];
				MainMenu.Competition_ConfirmationScreenError1Headline_IOS = values[25];
				MainMenu.Competition_ConfirmationScreenError1Body_IOS = values[26];
				MainMenu.Competition_ConfirmationScreenError2Headline_IOS = values[27];
				MainMenu.Competition_ConfirmationScreenError2Body_IOS = values[28];
				MainMenu.Competition_GarageScreenHeadline_IOS = values[29];
				MainMenu.Competition_CompetitionDetailsHeadline_IOS = values[30];
				MainMenu.Competition_CompetitionDetailsBody_IOS = values[31];
				MainMenu.Competition_PreRaceHeadline_IOS = values[32];
				MainMenu.Competition_PreRaceBody_IOS = values[33];
				MainMenu.Competition_CodeEntryScreenHeadline_IOS = values[34];
				MainMenu.Competition_CodeEntryScreenBody_IOS = values[35];
				print(MainMenu.CompetitionTitle);
				print(MainMenu.CompetitionID);
				print(MainMenu.Competition_BadgeImage);
				print(MainMenu.CompetitionTrackID);
				print(MainMenu.Competition_GarageScreenHeadline);
				print(MainMenu.Competition_CompetitionDetailsHeadline);
				print(MainMenu.Competition_CompetitionDetailsBody);
				print(MainMenu.Competition_PreRaceHeadline);
				print(MainMenu.Competition_PreRaceBody);
				print(MainMenu.Competition_CodeEntryScreenHeadline);
				print(MainMenu.Competition_CodeEntryScreenBody);
				print(MainMenu.Competition_ConfirmationScreenHeadline);
				print(MainMenu.Competition_ConfirmationScreenBody);
				print(MainMenu.Competition_ConfirmationScreenError1Headline);
				print(MainMenu.Competition_ConfirmationScreenError1Body);
				print(MainMenu.Competition_ConfirmationScreenError2Headline);
				print(MainMenu.Competition_ConfirmationScreenError2Body);
				print(MainMenu.Competition_OfficialRules);
				print(MainMenu.Competition_TargetTime);
				print(MainMenu.Competition_CodeRequired);
				print(MainMenu.Competition_CodeRequired_IOS);
				print(MainMenu.Competition_ConfirmationURL);
				print(MainMenu.Competition_ConfirmationURL_IOS);
				print(MainMenu.Competition_ConfirmationScreenHeadline_IOS);
				print(MainMenu.Competition_ConfirmationScreenBody_IOS);
				print(MainMenu.Competition_ConfirmationScreenError1Headline_IOS);
				print(MainMenu.Competition_ConfirmationScreenError1Body_IOS);
				print(MainMenu.Competition_ConfirmationScreenError2Headline_IOS);
				print(MainMenu.Competition_ConfirmationScreenError2Body_IOS);
				print(MainMenu.Competition_GarageScreenHeadline_IOS);
				print(MainMenu.Competition_CompetitionDetailsHeadline_IOS);
				print(MainMenu.Competition_CompetitionDetailsBody_IOS);
				print(MainMenu.Competition_PreRaceHeadline_IOS);
				print(MainMenu.Competition_PreRaceBody_IOS);
				print(MainMenu.Competition_CodeEntryScreenHeadline_IOS);
				print(MainMenu.Competition_CodeEntryScreenBody_IOS);
				SendMessageUpwards("CompetitionDownloaded");
			}
		}
		SendMessageUpwards("SetUpLeaderboards");
	}

	/// <summary>
	/// Checks a bonus code by the number of colon fields in the reply. One field, which includes an
	/// empty reply, sends CodeTryAgain; two send CodePreviouslyWon; three or more send WinningCode.
	/// A failed request sends nothing.
	/// </summary>
	public virtual IEnumerator BonusCode(string code)
	{
		string url = MainMenu.DatabaseURL + "BrireRoF1_CodeCheck.php?code=" + code;
		print(url);
		WWW info_get = new WWW(url);
		yield return info_get;
		if (!string.IsNullOrEmpty(info_get.error))
		{
			print("There was an error: " + info_get.error);
		}
		else
		{
			print("CODE TEST: " + info_get.text);
			string info = info_get.text;
			string[] values = info.Split(':');
			print(values.Length);
			if (values.Length < 3)
			{
				print("INVALID CODE");
				if (values.Length == 1)
				{
					SendMessageUpwards("CodeTryAgain");
				}
				if (values.Length == 2)
				{
					SendMessageUpwards("CodePreviouslyWon");
				}
			}
			else
			{
				print("CODE SUCCESS!");
				SendMessageUpwards("WinningCode");
			}
		}
	}

	/// <summary>
	/// Posts the player's competition result without checking a code. It sends the fb_ prefs, the
	/// locale, the best lap for MainMenu.DataBaseTrackID, the race time, and the current
	/// Competition_CodeOrigin and Competition_CodeCountry. Competition_CodeValid becomes the string
	/// "true" or "false" depending on whether the request succeeded.
	/// </summary>
	public virtual IEnumerator Competition_NoCode()
	{
		string locale = null;
		if (PlayerPrefs.HasKey("User_country"))
		{
			locale = PlayerPrefs.GetString("User_locale");
		}
		else
		{
			locale = PlayerPrefs.GetString("Device_locale");
		}
		string url = MainMenu.DatabaseURL + "BrireRoF1_PostLBCompetition.php?" + "facebookid=" + PlayerPrefs.GetString("fb_id") + "&facebookusername=" + PlayerPrefs.GetString("fb_username") + "&facebookfirstname=" + PlayerPrefs.GetString("fb_first_name") + "&facebookemail=" + PlayerPrefs.GetString("fb_email") + "&facebookcountry=" + locale + "&bestlapms=" + PlayerPrefs.GetFloat("BestLap:" + MainMenu.DataBaseTrackID) + "&totaltimems=" + GameDirector.use.raceTime + "&competitionid=" + MainMenu.CompetitionID + "&mode=" + MainMenu.DataBaseMode + "&codeorigin=" + MainMenu.Competition_CodeOrigin + "&codecountry=" + MainMenu.Competition_CodeCountry;
		print(url);
		WWW info_get = new WWW(url);
		yield return info_get;
		if (!string.IsNullOrEmpty(info_get.error))
		{
			MainMenu.Competition_CodeValid = "false";
			print("There was an error: " + info_get.error);
			SendMessageUpwards("CodeError3_IOS");
		}
		else
		{
			MainMenu.Competition_CodeValid = "true";
			print("COMPETITION LEADERBOARD ADDED!");
			SendMessageUpwards("Success_NoCode");
		}
	}

	/// <summary>
	/// Checks a competition code and, only when it is accepted, posts the result the same way as
	/// Competition_NoCode. Fewer than three fields clear CompetitionActive and send CodeError1 for
	/// one field or CodeError2 for two. Three or more store fields 0 to 2 and an optional field 3.
	/// </summary>
	public virtual IEnumerator CompetitionCode(string code)
	{
		bool codeValid = false;
		string url = MainMenu.DatabaseURL + "BrireRoF1_CodeCheckCompetition.php?code=" + code;
		print(url);
		WWW info_get = new WWW(url);
		yield return info_get;
		if (!string.IsNullOrEmpty(info_get.error))
		{
			print("There was an error: " + info_get.error);
		}
		else
		{
			print("CODE TEST: " + info_get.text);
			string info = info_get.text;
			string[] values = info.Split(':');
			print(values.Length);
			if (values.Length < 3)
			{
				MainMenu.CompetitionActive = false;
				print("INVALID CODE");
				if (values.Length == 1)
				{
					SendMessageUpwards("CodeError1");
				}
				if (values.Length == 2)
				{
					SendMessageUpwards("CodeError2");
				}
			}
			else
			{
				print("CODE SUCCESS!");
				codeValid = true;
				MainMenu.Competition_CodeValid = values[0];
				MainMenu.Competition_CodeCountry = values[1];
				MainMenu.Competition_CodeOrigin = values[2];
				MainMenu.Competition_CodeUsed = values.Length > 3 ? values[3] : null;
			}
		}
		// codeValid stays false after a request error or a rejected code, so nothing is posted and
		// no further message is sent.
		if (!codeValid)
		{
			yield break;
		}
		string locale = null;
		if (PlayerPrefs.HasKey("User_country"))
		{
			locale = PlayerPrefs.GetString("User_locale");
		}
		else
		{
			locale = PlayerPrefs.GetString("Device_locale");
		}
		// Built from the code fields just stored, so codeorigin and codecountry match the code
		// that was accepted.
		url = MainMenu.DatabaseURL + "BrireRoF1_PostLBCompetition.php?" + "facebookid=" + PlayerPrefs.GetString("fb_id") + "&facebookusername=" + PlayerPrefs.GetString("fb_username") + "&facebookfirstname=" + PlayerPrefs.GetString("fb_first_name") + "&facebookemail=" + PlayerPrefs.GetString("fb_email") + "&facebookcountry=" + locale + "&bestlapms=" + PlayerPrefs.GetFloat("BestLap:" + MainMenu.DataBaseTrackID) + "&totaltimems=" + GameDirector.use.raceTime + "&competitionid=" + MainMenu.CompetitionID + "&mode=" + MainMenu.DataBaseMode + "&codeorigin=" + MainMenu.Competition_CodeOrigin + "&codecountry=" + MainMenu.Competition_CodeCountry;
		print(url);
		info_get = new WWW(url);
		yield return info_get;
		if (!string.IsNullOrEmpty(info_get.error))
		{
			print("There was an error: " + info_get.error);
			SendMessageUpwards("CodeError3");
		}
		else
		{
			print("COMPETITION LEADERBOARD ADDED!");
			SendMessageUpwards("CodeSuccess");
		}
	}

	public virtual void Main()
	{
	}
}
