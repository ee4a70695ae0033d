using UnityEngine;

// Screen size as the layout code reads it, the size before MakeOpenning fixes the resolution, and the
// sleep setting.
public static class MyScreen {
	public static int orgwidth;
	public static int orgheight;

	public static int width { get { return Screen.width; } }
	public static int height { get { return Screen.height; } }

	// The SleepTimeout setting asked for; nothing here sleeps.
	public static int sleepTimeout;
}
