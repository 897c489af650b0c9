// Stand-in for the analytics service: it records what it is told and sends nothing.
using System.Collections.Generic;

public class GoogleAnalytics
{
	public static GoogleAnalytics sharedInstance { get; } = new GoogleAnalytics();

	/// <summary>Every view and event it was told, in order, as plain text.</summary>
	public readonly List<string> recorded = new List<string>();

	public void RegisterView(string name) { recorded.Add("view " + name); }
	public void RegisterEvent(string category, string action, string label) { recorded.Add("event " + category + " " + action + " " + label); }
	public void RegisterEventLanguage() { recorded.Add("event language"); }
	public void SetEndSesstion(bool end) { recorded.Add("end session " + end); }
}
