/*
 * Holds menu state in static fields, so the values outlast scene loads and are read or set without
 * any instance. The class itself defines no methods.
 */
using UnityEngine;

// The menu's state, which the race and the web calls read and set. The menu's screens are not part
// of these scripts.
public class MainMenu : MonoBehaviour {

	/// <summary>
	/// Starts with a value. FacebookToken starts empty, and the example sets it before the first
	/// web call.
	/// </summary>
	public static string DatabaseURL = "http://localhost/";
	public static string FacebookToken = string.Empty;
	public static bool DebugBuild;

	/// <summary>
	/// The example copies its first argument other than manual here, which is null when there is
	/// none.
	/// </summary>
	public static string Mode;
	/// <summary>
	/// The example sets 2 laps before each race.
	/// </summary>
	public static int Laps;
	public static string Track;
	public static string Creator;
	public static string Circuit;
	/// <summary>
	/// The example prints it after SetUpUserTrack and builds the BestLap: preference key from it.
	/// </summary>
	public static int DataBaseTrackID;
	public static int DataBaseMode;
	public static string Panel;
	public static string TrackSelected;
	public static bool UserTrackDownloaded;

	public static bool CompetitionActive;
	public static bool CompetitionSelected;
	public static string CompetitionTitle;
	public static int CompetitionID;
	public static int CompetitionTrackID;
	/// <summary>
	/// Screen texts, all null until set. Each _IOS field sits beside a field of the same name
	/// without the suffix.
	/// </summary>
	public static string Competition_BadgeImage, Competition_GarageScreenHeadline, Competition_CompetitionDetailsHeadline,
		Competition_CompetitionDetailsBody, Competition_PreRaceHeadline, Competition_PreRaceBody,
		Competition_CodeEntryScreenHeadline, Competition_CodeEntryScreenBody, Competition_ConfirmationScreenHeadline,
		Competition_ConfirmationScreenBody, Competition_ConfirmationScreenError1Headline, Competition_ConfirmationScreenError1Body,
		Competition_ConfirmationScreenError2Headline, Competition_ConfirmationScreenError2Body, Competition_OfficialRules,
		Competition_ConfirmationURL, Competition_ConfirmationURL_IOS, Competition_ConfirmationScreenHeadline_IOS,
		Competition_ConfirmationScreenBody_IOS, Competition_ConfirmationScreenError1Headline_IOS,
		Competition_ConfirmationScreenError1Body_IOS, Competition_ConfirmationScreenError2Headline_IOS,
		Competition_ConfirmationScreenError2Body_IOS, Competition_GarageScreenHeadline_IOS,
		Competition_CompetitionDetailsHeadline_IOS, Competition_CompetitionDetailsBody_IOS, Competition_PreRaceHeadline_IOS,
		Competition_PreRaceBody_IOS, Competition_CodeEntryScreenHeadline_IOS, Competition_CodeEntryScreenBody_IOS;
	/// <summary>
	/// Ints, so each is 0 until set.
	/// </summary>
	public static int Competition_TargetTime, Competition_CodeRequired, Competition_CodeRequired_IOS;
	public static string Competition_CodeValid, Competition_CodeCountry, Competition_CodeOrigin, Competition_CodeUsed;
}
