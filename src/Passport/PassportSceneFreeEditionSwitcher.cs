/*
 * On Awake, cuts the passport down by deactivating pages under 3D/Passport and moving the third
 * page's back side under Page1.
 */
using UnityEngine;

namespace Passport
{
	public class PassportSceneFreeEditionSwitcher : MonoBehaviour 
	{
		void Awake()
		{
			SetupFreeEdition();
		}

		void SetupFreeEdition()
		{
			var tgtRoot = "3D/Passport/";
			var removeTargets = new string[] {"Page1/Back", "Page2","Page3/Front" };
			foreach(var target in removeTargets)
			{
				Diactive(tgtRoot + target);
			}

			var page1 = GameObject.Find("3D/Passport/Page1");
			var back3rdPage = GameObject.Find("3D/Passport/Page3/Back");
			back3rdPage.transform.parent = page1.transform;
		}

		void Diactive(string path)
		{
			var target = GameObject.Find(path);
			if (target)
			{
				// The suffix keeps later lookups by the original path from matching this object.
				target.name = target.name + ".disable";
				target.SetActive(false);
			}
		}
	}//class
}//Passport
