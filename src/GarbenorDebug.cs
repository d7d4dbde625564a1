using System;
using UnityEngine;

public class GarbenorDebug
{
	/// <summary>
	/// Constante para trazas de Log normales
	/// </summary>
	public enum kLogTypeLog
	{
		LOG,
		LOGERROR,
		LOGWARNING,
	};
	
	/// <summary>
	/// Every message gets the same prefix so it can be filtered in the Unity console.
	/// </summary>
	public static void Log(string message)
	{
		Debug.Log("Garbenor->  " + message);
	}
	
	/// <summary>
	/// Mostrar trazas con tipificación, el tipo determinará el color
	/// en verde aparecerán las trazas normales, que no tienen tipo
	/// </summary>
	/// <param name="type">
	/// A <see cref="kLogTypeLog"/>
	/// </param>
	/// <param name="message">
	/// A <see cref="System.String"/>
	/// </param>
	public static void Log(kLogTypeLog type,string message)
	{
		// The ifs are independent but the type values are exclusive; a type outside these three
		// logs nothing.
		if(type == kLogTypeLog.LOG)
		{
			Debug.Log("Garbenor->  " + message);
		}
		if(type == kLogTypeLog.LOGERROR)
		{
			Debug.LogError("Garbenor->  " + message);
		}
		if(type == kLogTypeLog.LOGWARNING)
		{
			Debug.LogWarning("Garbenor->  " + message);
		}
	}
}
