// The Common Objects that every scene shares: the scene change with its loading screen, and the
// analytics' end of session when the game quits.
using UnityEngine;

public static class CommonObjects
{
	public static void Create()
	{
		GameObject root = Build.Go("Common Objects");
		root.tag = "CommonObjects";
		Build.Add<SceneChange>(root);
		Build.Add<ApplicationFocus>(root);
		GameObject ui = Build.Go("Loding UI Root(2D)", root);
		Build.Go("Loading", ui);
		GameObject bg = Build.Go("BG", ui);
		Build.Add<MeshRenderer>(bg).enabled = false;
	}
}
