/*
 * Runs the global scene changer through two pushes and two pops from the title. Half a second into
 * a push, the cover is on and half faded while the title is still loaded. Each push adds to the
 * history and each pop goes back one step until the history is empty. The same component is still
 * there after every load.
 */
using UnityEngine;
using Xunit;

public class SceneChangeTests : GameTest
{
	[Fact]
	public void FadesLoadsAndKeepsTheHistory()
	{
		Start("Title");
		SceneChange sceneChange = SceneChange.GetGlobalThisComponent();
		Renderer fade = GameObject.Find("/Common Objects/Loding UI Root(2D)/BG").renderer;

		sceneChange.StartLoadLevelWithPushHistory("FlagQuiz");
		Host.Wait(0.5f);
		Assert.True(fade.enabled);
		Assert.InRange(fade.material.color.a, 0.3f, 0.7f);
		Assert.Equal("Title", Application.loadedLevelName);
		WaitForScene("FlagQuiz");
		Assert.Equal(new[] { "FlagQuiz" }, sceneChange.sceneHistroyList);
		Assert.True(Host.RunUntil(() => !sceneChange.isActive, 3f));
		Assert.False(fade.enabled);

		sceneChange.StartLoadLevelWithPushHistory("MapQuiz");
		WaitForScene("MapQuiz");
		sceneChange.StartLoadLevelWithPopHistory();
		WaitForScene("FlagQuiz");
		sceneChange.StartLoadLevelWithPopHistory();
		WaitForScene("Title");
		Assert.Empty(sceneChange.sceneHistroyList);
		Assert.Same(sceneChange, SceneChange.GetGlobalThisComponent());
	}
}
