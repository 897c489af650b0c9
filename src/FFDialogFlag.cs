/*
 * Swaps the displayed flag for a country code. It loads the prefab "Flags/L/<code> Atlas",
 * instantiates it under this object, points the FlagImg sprite at its UIAtlas, sets the sprite
 * name to the code and destroys the previously loaded atlas object. Setting CountryCode swaps at
 * once, and Start repeats this with the serialized code.
 */
using UnityEngine;

public class FFDialogFlag : MonoBehaviour
{
	[SerializeField]
	private string flagImageObjectName = "FlagImg";	// フラッグの親オブジェクトに UITexture, UISprite のある GameObject を指定する

	[SerializeField]
	private string _countryCode;

	public string CountryCode {
		private get { return _countryCode; }
		set { _countryCode = value; ChangeFlag(); }
	}

	private UISprite _flagSprite;
	private GameObject _prevObject;

	void Start(){
		ChangeFlag ();
	}

	void Update(){
	}

	// FLASH の絵を読みに行く
	public void ChangeFlag()
	{
		ChangeFlag( CountryCode );
	}

	private void ChangeFlag(string contryId){
		string path = "Flags/L/" + contryId + " Atlas";
		Object prefab = ResourcesEx.Load( path );

		// A missing prefab leaves the current flag in place.
		if( ! prefab ){
			DebugUtil.LogWarning( path + " is not found!" );
			return;
		}

		GameObject flagObj = Instantiate(prefab) as GameObject;
		
		if (flagObj) {
			if( _prevObject ){
				Destroy( _prevObject );
				_prevObject = null;
			}

			flagObj.transform.parent = this.transform;
			
			_flagSprite = transform.gameObject.transform.Find (flagImageObjectName).GetComponent<UISprite> ();

			// 前に設定してあった、atlasの先も replacement にしておく
			UIAtlas prevAtlas = _flagSprite.atlas;

			// 読み込んだ新しい方に差し替える
			UIAtlas newAtlas = flagObj.GetComponent<UIAtlas>();
			_flagSprite.atlas = newAtlas;

			if (prevAtlas) {
				// The old atlas redirects to the new one, so anything still referencing it draws
				// from the new atlas.
				prevAtlas.replacement = newAtlas;
			} else {
				// なぜか最初に呼んだときに　prevAtlas が null になるので、その処理を追加。
				_flagSprite.atlas = newAtlas;
			}

			_prevObject = flagObj;

			_flagSprite.spriteName = contryId;
		}
	}
}
