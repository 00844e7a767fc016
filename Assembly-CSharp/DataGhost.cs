using System.Collections;

// A recorded run as GameDirector._RaceComplete writes it: the "verify" line, then one point a line.
public class DataGhost {

	public ArrayList points = new ArrayList();

	public DataGhost(string text)
	{
		foreach(string line in text.Split('\n'))
			if(line.Trim().Length > 0 && !line.StartsWith("verify")) points.Add(new DataGhostPoint(line));
	}
}
