/// <summary>
/// Holds the app version string, taken from AppVersion.version.
/// </summary>
public class AppInfo {
	public static readonly string version = AppVersion.version;
}

public sealed class AppVersion
{
	public static readonly string version = "2.0.3";
}
