using UnityEngine;

// The game's log wrapper: logs only in debug mode (ManageScript.isDebug).
public static class MyDebug {
	public static void Log(object msg) {
		if (ManageScript.isDebug)
			Debug.Log(msg);
	}

	public static void LogWarning(object msg) {
		if (ManageScript.isDebug)
			Debug.LogWarning(msg);
	}
}
