/*
 * Static launch state that any script can read: part number, starting mode and country area.
 */
using UnityEngine;

public class IPContext : MonoBehaviour
{
   public enum startingMode {
		none = 0,
        photographing, album
	};

    public static int part = 1;
	public static startingMode launch = startingMode.photographing;
    public static CountryArea area;	
}
