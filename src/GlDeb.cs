/// <summary>
/// Global debug switches, all off in a release.
/// </summary>
public static class GlDeb {
	public static bool step = false;
	public static bool stepAddNextStep = false;
	public static bool warningSequencer = false;
	public static bool screen = false;
	public static bool glowDuplicate = false;
	public static bool trash = false;
	public static bool debugOnScreen = false;
}
