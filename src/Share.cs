/// <summary>
/// Store address of this app; the id is the one PlayerData uses as its key prefix.
/// </summary>
public class Share
{
	public static string GooglePlayLink
	{
		get { return "https://play.google.com/store/apps/details?id=com.zalnodor.Super.DappyBird"; }
	}
}
