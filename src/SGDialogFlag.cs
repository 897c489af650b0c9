/*
 * Swaps the flag image under this object to the atlas for CountryId, loaded from Resources.
 */
using UnityEngine;
using RageUtility;

public class SGDialogFlag : MonoBehaviour {

    public string CountryId;
    public int LayerId;

	UISprite flagSprite;
	string atlasName;
	private GameObject prevObject;

	// Use this for initialization
	void Start () {
	}

	
	// Update is called once per frame
	void Update () {
	}

	public void ChangeFlag() {
		
		atlasName = "Flags/L/" + CountryId + " Atlas";
		
		// When the atlas resource is missing nothing changes, and the previous atlas instance is
		// kept.
		Object prefab = Resources.Load(atlasName);
		GameObject obj = prefab ? Instantiate(prefab) as GameObject : null;
		
		if (obj) {
			if (prevObject) {
				Destroy(prevObject);
				prevObject = null;
			}
			obj.transform.parent = transform;
			flagSprite = this.gameObject.transform.Find("FlagImg").GetComponent<UISprite>();
			
			UIAtlas atlas = flagSprite.atlas;
			
			UIAtlas newAtlas = obj.GetComponent<UIAtlas>();
			flagSprite.atlas = newAtlas;
			
			// The old atlas's replacement points to the new one, so sprites still using the old
			// atlas follow the swap.
			if (atlas) {
				atlas.replacement = newAtlas;
			} else {
				flagSprite.atlas = newAtlas;
			}
            prevObject = obj;
			flagSprite.spriteName = CountryId;
		}
	}
}
