/*
 * Static logging helpers. Every Show overload turns its argument into a string and passes it to
 * Unity's Debug.Log, while Show1 sends the text to a ShowAndroidLog method on the current Android
 * activity.
 */
using UnityEngine;

using System;

public static class Log
{
	private static System.Object lockObj = new System.Object();
	
	static string filePath=Application.persistentDataPath+"/Log/log.dat";
	static string ServerIP="microphone.dartboard.example";
	
	static AndroidJavaClass unity;
	static AndroidJavaObject currentActivity;
    public static void Show1(string str)
	{ 

		// Looks up the player class and current activity on the first call and caches both for
		// later calls; the activity must provide a ShowAndroidLog method that takes one string.
		if(unity==null)
		{
			unity=new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			currentActivity=unity.GetStatic<AndroidJavaObject>("currentActivity");
		}
		currentActivity.Call("ShowAndroidLog",str);
	}
	public static void Show(string str)
	{
		Debug.Log(str);
	}
	
	public static void Upload()
	{
	}
		
	public static void Show(int number)
	{
		Show(number.ToString());
	}
	public static void Show(double number)
	{
		Show(number.ToString());
	}
	public static void Show(float number)
	{
		Show(number.ToString());
	}
	public static void Show(object obj)
	{
		Show(obj.ToString());
	}
	public static void Show(UnityEngine.Object obj)
	{
		Show(obj.ToString());
	}
}
