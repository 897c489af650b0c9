/*
 * Static area and 1-based part that MQmain reads in Awake.
 */
using UnityEngine;

public class MQContext
{
	public static CountryArea area;
	public static int part = 1;
}
