/*
 * Dims this object's RageSplines to half alpha while pressed and, on click, sends
 * NumberButtonOnClick with this object to the parent; Start replaces any serialized target with
 * the parent.
 */
using UnityEngine;

public class PGNumberButton : MonoBehaviour {

	[SerializeField]
	private GameObject _target;
	
	private RageUtility.RageChangeAlpha _rageChangeAlpha;

	// Use this for initialization
	void Start () {
		_target = transform.parent.gameObject;
		_rageChangeAlpha = new RageUtility.RageChangeAlpha(gameObject);
	}
	
	void OnPress( bool isPressed )
	{
		if (isPressed) {
			_rageChangeAlpha.SetAlpha(0.5f);
		} else {
			_rageChangeAlpha.SetAlpha(1.0f);
		}
	}		
	void OnClick()
	{
		if( enabled == true && _target ) {
			_target.SendMessage( "NumberButtonOnClick", gameObject, SendMessageOptions.DontRequireReceiver );
		}
	}
}
