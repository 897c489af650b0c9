/*
 * Relays press, release and click to the target and its children by broadcasting the configured
 * message names with this component as argument; an empty name sends nothing. Press dimming to
 * half alpha is set up only when a target is assigned.
 */
using UnityEngine;

namespace RageUtility
{
	public class RageActionButton : MonoBehaviour {
		
		[SerializeField] private GameObject target;
		[SerializeField] private string onPress;
		[SerializeField] private string onRelease;
		[SerializeField] private string onClick;
		private RageChangeAlpha _rageChangeAlpha;
		
		// Use this for initialization
		void Start () {
			if( target ) {
				_rageChangeAlpha = new RageChangeAlpha( this.gameObject );
			}
		}
		
		void OnPress( bool isPressed ) {
			if ( isPressed ) {
				if( _rageChangeAlpha != null ) _rageChangeAlpha.SetAlpha(0.5f);
			} else {
				if( _rageChangeAlpha != null ) _rageChangeAlpha.SetAlpha(1.0f);
			}
			
			if( target != null ) {
				if( isPressed == true && string.IsNullOrEmpty( onPress ) != true ) {
					target.BroadcastMessage( onPress,
					                        this,
					                        SendMessageOptions.DontRequireReceiver );
				} else if( isPressed == false && string.IsNullOrEmpty( onRelease ) != true ) {
					target.BroadcastMessage( onRelease,
					                        this,
					                        SendMessageOptions.DontRequireReceiver );
				}
			}
		}
		
		void OnClick() {
			if( target != null && string.IsNullOrEmpty( onClick ) != true ) {
				target.BroadcastMessage(
					onClick,
					this,
					SendMessageOptions.DontRequireReceiver
				);
			}
		}
	}
}
