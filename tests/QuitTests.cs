/*
 * Quitting from the title must leave the session's end and then a Quit view as the last two
 * analytics records.
 */
using UnityEngine;
using Xunit;

public class QuitTests : GameTest
{
	[Fact]
	public void QuitEndsTheAnalyticsSession()
	{
		Start("Title");
		Application.Quit();
		var recorded = GoogleAnalytics.sharedInstance.recorded;
		Assert.Equal(new[] { "end session True", "view Quit" }, recorded.GetRange(recorded.Count - 2, 2));
	}
}
