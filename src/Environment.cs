/*
 * Classifies the running device by substring checks on Unity's SystemInfo.operatingSystem and
 * reads Android build fields through the Java bridge. IsLowQualityGraphics uses VersionAfter to
 * pull the digits that follow a device word and compares them with a limit for that device family.
 * osType and deviceType test the same string in a fixed order, where the first match wins. The
 * Android getters and isKindleFire each open a new bridge to android.os.Build and return an empty
 * string or false if the call throws.
 */
using System;
using System.Linq;

public static class Environment {

	// device os type
	private static string	str_iPhone	= "iPhone";
	private static string	str_iPod	= "iPod";
	private static string	str_iPad	= "iPad";
	private static string	str_Android	= "Android";
	private static string	str_Windows	= "Windows";
	private static string	str_Mac		= "Mac";

	/// <summary>
	/// Returns true only for iPhone or iPod numbers up to 3 and iPad numbers up to 2. For example,
	/// "iPhone3,1" yields "3" and true, while "iPhone4,1" yields false. If no digits follow the
	/// word, TryParse fails and the result is false.
	/// </summary>
	public static bool IsLowQualityGraphics(){

		string deviceInfo	= UnityEngine.SystemInfo.operatingSystem;

		if(deviceInfo.Contains(str_iPhone)){
			int ver;

			if(int.TryParse(VersionAfter(deviceInfo, str_iPhone), out ver) && ver <= 3){
				return true;
			}
		}
		else if(deviceInfo.Contains(str_iPod)){
			int ver;

			if(int.TryParse(VersionAfter(deviceInfo, str_iPod), out ver) && ver <= 3){
				return true;
			}
		}
		else if(deviceInfo.Contains(str_iPad)){
			int ver;

			if(int.TryParse(VersionAfter(deviceInfo, str_iPad), out ver) && ver <= 2){
				return true;
			}
		}
		else if(deviceInfo.Contains(str_Android)){

			return false;
		}
		
		return false;
	}

	// The digits right after the device word, e.g. "3" from "iPhone3,1".
	private static string VersionAfter(string deviceInfo, string word){
		// Callers reach this only after Contains succeeded, so IndexOf is never -1; if no digit
		// follows the word, the result is empty.
		return new string(deviceInfo.Substring(deviceInfo.IndexOf(word) + word.Length).TakeWhile(char.IsDigit).ToArray());
	}
	
	//-------------------------------------------------
	// get OS Type
	//-------------------------------------------------
	// OS種別
	public enum OSType {
		Unknown,
		Windwos,
		Mac,
		iOS,
		Android,
	}
	
	/// <summary>
	/// iOS is reported only when the string contains "iPhone"; other strings fall through to the
	/// Windows and Mac tests and then Unknown.
	/// </summary>
	public static OSType osType {
		get {
			var deviceInfo = UnityEngine.SystemInfo.operatingSystem;
			
			if(deviceInfo.Contains(str_Android)){
				return OSType.Android;
			}
			else if(deviceInfo.Contains(str_iPhone)){
				return OSType.iOS;
			}
			else if(deviceInfo.Contains(str_Windows)){
				return OSType.Windwos;
			}
			else if(deviceInfo.Contains(str_Mac)){
				return OSType.Mac;
			}
			
			return OSType.Unknown;
		}
	}

	//-------------------------------------------------
	// get Device Type
	//-------------------------------------------------
	// デバイス・プラットフォーム種別
	public enum DeviceType
	{
		Unknown,
		Windwos,
		Mac,
		iPhone,
		iPad,
		iPod,
		Android,
	}

	public static DeviceType deviceType {
		get {
			var deviceInfo = UnityEngine.SystemInfo.operatingSystem;
			
			if(deviceInfo.Contains(str_Android)){
				return DeviceType.Android;
			}
			else if(deviceInfo.Contains(str_iPhone)){
				// On this branch the model string decides; if it holds none of the three words,
				// control leaves the branch and returns Unknown without testing Windows or Mac.
				var deviceModel = UnityEngine.SystemInfo.deviceModel;	// iPod|iPad|iPhone
				
				if(deviceModel.Contains(str_iPad)){
					return DeviceType.iPad;
				}
				else if(deviceModel.Contains(str_iPod)){
					return DeviceType.iPod;
				}
				else if(deviceModel.Contains(str_iPhone)){
					return DeviceType.iPhone;
				}
			}
			else if(deviceInfo.Contains(str_Windows)){
				return DeviceType.Windwos;
			}
			else if(deviceInfo.Contains(str_Mac)){
				return DeviceType.Mac;
			}
			
			return DeviceType.Unknown;
		}
	}
	//-------------------------------------------------
	// get Manufacture & Model on Android
	//-------------------------------------------------
	public static string androidBuildManufacture
	{
		get{
			try{
				// Each read creates and disposes its own bridge object; any exception from the
				// bridge makes the getter return string.Empty.
				using(var clazz 		= new UnityEngine.AndroidJavaClass("android.os.Build")) {

					return clazz.GetStatic<string>("MANUFACTURER");
				}
			}
			catch(Exception e){
			}

			return string.Empty;
		}
	}

	public static string androidBuildModel
	{
		get{
			try{
				using(var clazz 		= new UnityEngine.AndroidJavaClass("android.os.Build")) {
				
					return clazz.GetStatic<string>("MODEL");
				}
			}
			catch(Exception e){
			}
			
			return string.Empty;
		}
	}
	
	//-------------------------------------------------
	// is Amazon KindleFire
	//-------------------------------------------------
	public static bool isKindleFire{
		get{
			try{
				// Both fields come from one bridge object. True needs the exact manufacturer
				// literal and a model that starts with "K" (e.g. "K1") or equals the exact name;
				// any exception gives false.
				using(var clazz 		= new UnityEngine.AndroidJavaClass("android.os.Build")) {
				
					var maker 		= clazz.GetStatic<string>("MANUFACTURER");
					var model 		= clazz.GetStatic<string>("MODEL");
				
					if(maker == "Amazon"){
						if(model.StartsWith("K") || model == "Kindle Fire"){
							return true;
						}
					}
				}
			}
			catch(Exception e){
			}
			
			return false;
		}
	}
}
