/*
 * Static area and part for the quiz scene; part starts at 1.
 */
using UnityEngine;

public class FQContext {
	public static CountryArea area;
	public static int part = 1;
}
