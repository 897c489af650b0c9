/*
 * Keeps up to the 30 most recent log messages and shows them with colour tags in a UILabel. Only
 * one instance is kept: a second one removes itself in Awake, and the live one registers
 * CaptureLog as Unity's log callback and unregisters it when destroyed.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LogConsole : MonoBehaviour {
	
	[SerializeField] private UILabel _label;
	[SerializeField] private bool _enableCaptureLog = true;
	private static LogConsole theInstance = null;
	
	// "string log", "string stacktrace", LogType type
	private struct LogInfo {
		public DateTime	datetime;
		public string	log;
		public string	stacktrace;
		public LogType	type;
		public LogInfo(string log, string stacktrace, LogType type) {
			this.datetime = DateTime.Now;
			this.log	  = log;
			this.stacktrace= stacktrace;
			this.type	  = type;
		}
	}
	
	/// <summary>
	/// Capacity 30 is also the cap: CaptureLog drops the oldest entry when Count reaches Capacity,
	/// so the list never grows.
	/// </summary>
	private List<LogInfo>	_capturedLog = new List<LogInfo>(30);
	
	// Use this for initialization
	private void Awake ()
	{
		if(theInstance) {
			Debug.LogWarning("DebugInfo is already exist. Detach this from " + gameObject.name);
			Destroy (this);
			return;
		}
		theInstance = this;
		// Without an assigned label the component's own UILabel is used; if there is none, logs
		// are still stored but not shown.
		if(!_label) {
			_label = gameObject.GetComponent<UILabel>();
		}
		if(_enableCaptureLog) {
			Application.RegisterLogCallback(CaptureLog);
		}
	}
	
	void Start () {
	}
	
	void Update () {
	}
	
	void OnDestroy() {
		// Only the registered instance clears the shared callback, so destroying a rejected
		// duplicate leaves the live one hooked up.
		if (theInstance == this) {
			theInstance	= null;
			Application.RegisterLogCallback(null);
		}
	}
	
	void OnApplicationQuit() {
		theInstance = null;
	}
	
	private void CaptureLog(string condition, string stacktrace, LogType type) {
		if (!_enableCaptureLog) {
			return;			
		}
        if (_capturedLog.Count == _capturedLog.Capacity) {
            _capturedLog.RemoveAt(0);
        }
        _capturedLog.Add(new LogInfo(condition, stacktrace, type));
        if (_label) {
            // The whole label text is rebuilt on every message.
            _label.text = LogsString();
        }
		if (type == LogType.Exception || type == LogType.Error || type == LogType.Warning) {
			ErrorReport();
		}
	}
	
	private void ErrorReport () {
	}
	
	/// <returns>The string.</returns>
	/// <param name="maxline">Maxline.</param>
	private string LogsString(uint maxline = 9999999) {
		// With the default maxline every stored entry is printed, each on a new line with a colour
		// tag picked by log type, Exception and Error sharing one.
		int count = 0;
		string output = string.Empty;
		foreach(LogInfo li in _capturedLog) {
			if (count >= maxline) {
				break;
			}
			switch(li.type) {
			case LogType.Assert:
				output += "\n[00FF00]"+li.log; break;
			case LogType.Exception:
			case LogType.Error:
				output += "\n[FF0000]"+li.log; break;
			case LogType.Warning:
				output += "\n[0000FF]"+li.log; break;
			default:
				output += "\n[FFFFFF]"+li.log; break;
			}
			++count;
		}
		return output;
	}
}
