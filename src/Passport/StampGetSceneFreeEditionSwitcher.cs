/*
 * On Awake, adds an instance of the assigned prefab under StampRoot/2D.
 */
using UnityEngine;

namespace Passport
{
	public class StampGetSceneFreeEditionSwitcher : MonoBehaviour 
	{
		[SerializeField]
		GameObject _prefabNormalEditionFeature;

		void Awake()
		{
			SetupFreeEdition();
		}

		void SetupFreeEdition()
		{
			var rootObj = GameObject.Find("StampRoot/2D");
			var rootTrans = rootObj.transform;

			var normalEdition = Instantiate(_prefabNormalEditionFeature) as GameObject;
			normalEdition.transform.parent = rootTrans;
			// Instantiate names the copy with a "(Clone)" suffix; restoring the prefab name lets
			// path lookups match it.
			normalEdition.name = _prefabNormalEditionFeature.name;
		}
	}//class
}//Passport
