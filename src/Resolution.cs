/*
 * Component with an empty Awake; attaching it does nothing on its own.
 */
using UnityEngine;

public class Resolution : MonoBehaviour {

	void Awake(){
	}
}
