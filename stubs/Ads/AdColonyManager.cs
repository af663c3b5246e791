// Stand-in for the project's AdColony wrapper (AdColonyManager): rewarded videos count as watched.
public class AdColonyManager
{
	static AdColonyManager instance = new AdColonyManager();

	public static AdColonyManager GetInstance
	{
		get { return instance; }
	}

	public bool ShowAdColony(int zoneIndex)
	{
		return AdVideo.Play("AdColony", false);
	}
}
