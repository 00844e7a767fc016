// Stand-in for the localisation: only English ships, and its keys are the English texts.
public static class Language
{
	public static string Get(string key) { return key; }
}
