/*
 * Keeps two string buffers: RecordLog appends freely, RecordError appends unless the text equals
 * the last recorded error, and each getter returns its buffer and then empties it. Log, LogWarning
 * and LogError discard their input.
 */
using UnityEngine;

public class Debuger  
{        
	public static string logStr=string.Empty;
	public static string errorStr=string.Empty;
	public static string lastError = string.Empty;
	public static void Log(string str)
	{
	}	
	public static void Log(int str)
	{
	}	

	public static void LogWarning(string str)
	{
	}	
	
	public static void LogError(string str)
	{
	}	

	public static void RecordError(string str)
	{
		// Only an immediate repeat is dropped, so errors A, B, A are all appended.
		if (lastError.Equals (str))
				return;
		lastError = str;
		errorStr += str;
	}

	public static string GetLogError()
	{
		string retStr = errorStr;
		errorStr = string.Empty;
		return retStr;
	}
	
	public static void RecordLog(string str)
	{
		logStr+=str;
	}

	public static string GetLog()
	{
		string retStr = logStr;
		logStr = string.Empty;
		return retStr;
	}
}
