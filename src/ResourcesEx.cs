/*
 * Wraps Resources.Load and, on every sixteenth call, first unloads unused assets unless
 * Environment.isKindleFire is true.
 */
using System;

using UnityEngine;

public sealed class ResourcesEx
{
	const int INTERVAL = 15;

	private static int _count = 0;

	public static UnityEngine.Object Load(string name){
		UnLoad();
		return Resources.Load(name);
	}
	
	public static UnityEngine.Object Load(string name, System.Type type){
		UnLoad();
		return Resources.Load(name, type);
	}
	
	private static void UnLoad(){
		// Masking with 15 gives zero at counts 16, 32, 48 and so on; the counter grows on every
		// call, even when the unload is skipped.
		if((++_count & INTERVAL) == 0 && !Environment.isKindleFire ){
			Resources.UnloadUnusedAssets();
		}
	}
}
