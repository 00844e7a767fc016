public class Helpers {

	// Seconds as "m:ss:hh": minutes, seconds and hundredths.
	public static string FormatTimePrecise(float seconds)
	{
		int hundredths = (int)System.Math.Round(seconds * 100);
		return string.Format("{0}:{1:00}:{2:00}", hundredths / 6000, hundredths / 100 % 60, hundredths % 100);
	}
}
