using System;
using UnityEngine;

public static class SGCountryOmitter
{
	/// <summary>
	/// Returns true when the country number is not in the list, so the flag is skipped; listed countries keep it.
	/// </summary>
	public static bool isOmit(Country country){
		int[] keptCountryNumbers = {119,
			43,
			101,
			19,
			5,
			26,
			167,
			14,
			141,
			4,
			140,
			31,
			139,
			56,
			100,
			192,
			149,
			103,
			126,
			120,
		};
		
		// Note the negation: listed numbers return false.
		return !(Array.Exists(keptCountryNumbers,id=>{ return id==country.countryNumber;}));
	}
}
