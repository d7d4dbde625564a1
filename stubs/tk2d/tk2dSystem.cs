// Stand-in for 2D Toolkit's tk2dSystem: the platform name that selects sprite collections.
public class tk2dSystem
{
	public static string CurrentPlatform { get; set; }
}
