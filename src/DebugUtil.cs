using UnityEngine;

/// <summary>
/// Debug output through the engine's log. A failed assert is logged; it does not throw.
/// </summary>
public static class DebugUtil
{
	public static bool IsEnable()
	{
		return true;
	}

	public static void Log(object message)
	{
		Debug.Log(message);
	}

	public static void LogWarning(string message)
	{
		Debug.LogWarning(message);
	}

	public static void LogError(string message)
	{
		Debug.LogError(message);
	}

	public static void Assert(bool condition)
	{
		AssertWithMessage(condition, "Assertion failed");
	}

	public static void AssertWithMessage(bool condition, string message)
	{
		if (!condition) {
			Debug.LogError(message);
		}
	}
}
