/*
 * Creates one flag object per country in two passes. Start at once makes flags for countries that
 * are not culled, pass SGCountryOmitter and lie within 30 degrees of the default view longitude,
 * and records their numbers. A coroutine then waits 0.3 s and creates the other kept countries in
 * batches, hiding culled ones. Flags are stored by country ID, so skipped IDs leave null slots.
 * Holding Ctrl or Alt and pressing F logs each flag's rotation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace SpinningGlobe
{
	public class SGFlagGenerator : MonoBehaviour
	{
		private GameObject _flagClothObject;
		private SGFlagObject[] _flagObjArray;

		
		private List<int> _firstPassCountryNumbers = new List<int>();

		// Use this for initialization
		void Start ()
		{
			generateFlags();
		}

		private GameObject instantiateFlag(Country country, int index){
			GameObject go = (GameObject)Instantiate(_flagClothObject);
			go.transform.parent = transform;
			
			SGFlagObject flag = go.GetComponent<SGFlagObject>();
			flag.Initialize(country);
			
			// The array index is the country ID, not a count of created flags.
			_flagObjArray[index] = flag;

			return go;
		}
		
		private void generateFlags(){
			_flagClothObject = (GameObject)ResourcesEx.Load("SG/pf_flagCloth", typeof(GameObject));
			
			int numberOfFlags = CountriesInfo.SharedInstance.NumberOfCountry();
			_flagObjArray = new SGFlagObject[numberOfFlags];

			int flagIndex = -1;
			while(++flagIndex < numberOfFlags){
				Country country = CountriesInfo.SharedInstance.GetCountryWithID(flagIndex);

				if(country.isCulled ){
					continue;
				}

				if(SGCountryOmitter.isOmit(country)){
					continue;
				}

				// Example: longitude -90 gives 270, matching the 270 view, so that flag is made at
				// once; longitude 90 gives 90, 180 away, so it waits for the coroutine.
				float flagLongitude =  CYREVIK.MathfEx.RoundAngle360(180.0f - country.longitude);
				float viewLongitude =  CYREVIK.MathfEx.RoundAngle360(SGEarthObject.defaultAngleY);

				if(Mathf.Abs(flagLongitude - viewLongitude) > 30.0f){
					continue;
				}

				_firstPassCountryNumbers.Add(country.countryNumber);
				instantiateFlag(country, flagIndex);
			}

			StartCoroutine("generateFlagsWithBackGround");
		}

		private IEnumerator generateFlagsWithBackGround(){
			yield return new WaitForSeconds(0.3f);

			int numberOfFlags = CountriesInfo.SharedInstance.NumberOfCountry();
			int flagIndex = -1;
			while(++flagIndex < numberOfFlags){
				Country country = CountriesInfo.SharedInstance.GetCountryWithID(flagIndex);
				// Culled countries skipped in the first pass are created here, with their renderer
				// disabled.
				if(_firstPassCountryNumbers.Contains(country.countryNumber)){
					continue;
				}
				
				if(SGCountryOmitter.isOmit(country)){
					continue;
				}

				GameObject go = instantiateFlag(country,flagIndex);

				if( country.isCulled ){
					go.renderer.enabled = false;
				}

				// It pauses 0.15 s after creating a flag whose ID leaves 4 when divided by 5,
				// spreading the work over several frames.
				if(flagIndex % 5 == 4 ){
					yield return new WaitForSeconds(0.15f);
				}
			}
			
			DebugUtil.Log("Loading of all Flags was Completed");
		}

		void Update(){
			if(Input.GetKey (KeyCode.LeftControl) || Input.GetKey (KeyCode.RightControl)
			   || Input.GetKey (KeyCode.LeftAlt) || Input.GetKey (KeyCode.RightAlt) ){

				if(Input.GetKeyDown(KeyCode.F)){
					System.Text.StringBuilder sb = new System.Text.StringBuilder();
					sb.AppendLine("FLAG ROTATION");

					int numberOfFlags = _flagObjArray.Length;

					for(int flagIndex = 0;flagIndex < numberOfFlags;flagIndex++ ){
						// Slots for omitted countries, or for ones the coroutine has not reached,
						// are null.
						if(_flagObjArray[flagIndex] == null){
							continue;
						}
						Country country = _flagObjArray[flagIndex].country;

						sb.AppendLine(
							"FLAG ["+country.countryNumber+" / ["+country.countryCode+"]\t"+
							_flagObjArray[flagIndex].GetLocalRotateAngle());
					}

					DebugUtil.Log(sb);
				}
			}
		}
	}
}
