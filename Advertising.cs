/*
 * Runs a looping slideshow of locally stored advertisement images on the popup layer, and removes
 * it on request. The static Play method does three things: it creates the object from the
 * Resources prefab when no instance exists, makes it the last child of PopupManager, and starts
 * the IEPlay coroutine. Stop destroys the object, then asks the TouchCanvas announcement component
 * to open its description. IEPlay waits for the static advertisingName list, then steps through
 * it. After the last entry it shows the overall and daily rankings and starts over.
 * adevertisingCount is the cursor that IEPlay and IESetTextureAdvertising share.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public class Advertising : MonoBehaviour
{
	/// <summary>
	/// Set when the prefab is created and cleared in DestoryAdvertisinObj; Play and Stop check it
	/// to decide whether to create or destroy.
	/// </summary>
	public static Advertising instance;

	public GameObject advertisingPref;
	public RawImage advertisingTexture;
	public RawImage backgroundTexture;
	/// <summary>
	/// Not assigned in this class. Each entry must contain "/ads/", because the text after it names
	/// the file under persistentDataPath/Ads.
	/// </summary>
	public static string[] advertisingName;
	/// <summary>
	/// Index of the entry being shown; wraps to 0 after the last one.
	/// </summary>
	private int adevertisingCount = 0;

	private Transform popupManager;



	private void Awake()
	{
		popupManager = GameObject.Find("PopupManager").transform;

		advertisingPref = gameObject;
	}
	
	void Start()
    {

	}

	// Update is called once per frame
	void Update()
	{

	}

	public static void Play()
    {
		try
		{
			if (instance == null)
			{
				CreateAdvertisingObj();
			}
			// Runs on every Play, including when the instance already existed, so the ad is moved
			// to the top of the popup stack again.
			instance.SetTransform();
			instance.M_Play();
		}
		catch (Exception e)
		{
			Debug.LogError($"廣告播放錯誤 : {e.Message}");
		}
	}

	private static void CreateAdvertisingObj()
	{
		// If the prefab path is missing, Resources.Load gives null and Instantiate throws, which
		// Play logs.
		GameObject r_Advertising = Instantiate(Resources.Load("Prefabs/Advertising") as GameObject);
		instance = r_Advertising.GetComponent<Advertising>();
		r_Advertising.name = "Advertising";
	}

	void M_Play()
	{
		StartCoroutine(IEPlay());
	}

    public void ResetPlayingAds()
    {
		adevertisingCount = 0;
    }

	IEnumerator IEPlay()
    {
		// Both images start transparent, so nothing is visible until the first image has loaded.
		advertisingTexture.color = new Color32(255, 255, 255, 0);
		backgroundTexture.color = new Color32(0, 0, 0, 0);

		while (advertisingName == null || advertisingName.Length < 1)
		{
			print($"沒有廣告資料 等待時間 : {GlobalData.ADVERTISINGRESENDTIME}");
			yield return new WaitForSeconds(GlobalData.ADVERTISINGRESENDTIME);
		}

		while (true)
		{
			// For example, ".../ads/a.png" becomes "/Ads/a.png". An entry without "/ads/" splits
			// into one element, and [1] throws.
			string[] _string = Regex.Split(advertisingName[adevertisingCount], "/ads/");
			string _path = "/Ads/" + _string[1];
			if (File.Exists(Application.persistentDataPath + _path))
			{
				if (IsVedio(advertisingName[adevertisingCount]))
				{
					Debug.Log("播放影片廣告");
				}
				else
				{
					advertisingTexture.color = new Color32(255, 255, 255, 255);
					backgroundTexture.color = new Color32(0, 0, 0, 255);

					// Waiting for the load first means the display timer starts only once the
					// image is actually shown.
					yield return StartCoroutine(IESetTextureAdvertising());

					yield return new WaitForSeconds(GlobalData.ADVERTISINGTEXTURETIME);
				}
			}
			else
			{
				Debug.LogError("廣告不存在 : " + _path);
				// A short pause for missing files, so that a list of only missing files still
				// yields between entries.
				yield return new WaitForSeconds(1.5f);
			}

			adevertisingCount++;
			if (adevertisingCount > advertisingName.Length - 1)
			{
				adevertisingCount = 0;

				//顯示排名
				Rankings.ShowAll();
				// Also stops waiting if the rankings object is gone.
				while (Rankings.isShowAllRankings && Rankings.instance != null)
				{
					yield return null;
				}

				//顯示當日排行
				DateTime nowtime = DateTime.Now;
				// A zero-padded year-month-day string, with four, two and two digits.
				string _time = $"{nowtime.Year:D4}-{nowtime.Month:D2}-{nowtime.Day:D2}";
				DailyRankings.ShowAll(_time);
				while (DailyRankings.IsShowing)
				{
					yield return null;
				}
			}
		}
	}


    bool IsVedio(string p_FileName)
    {
        // A substring match anywhere in the name, not only at the end.
        if(p_FileName.Contains(".ogv") || p_FileName.Contains(".mp4"))
        {
            return true;
        }
        return false;
    }

	IEnumerator IESetMovieAdvertising()
    {
        yield return null;

    }

    void SetTransform()
    {
		//最後Child
		int r_count = popupManager.transform.childCount;
		// childCount is read before reparenting, so the index is the last position, and a UI
		// canvas draws that child over its siblings.
		instance.transform.SetParent(popupManager);
		instance.transform.SetSiblingIndex(r_count);
		instance.transform.localScale = new Vector3(1, 1, 1);
		instance.transform.localPosition = new Vector3(0, 0, 0);
	}

	IEnumerator PlayMovie()
    {

		yield return new WaitForSeconds(0.3f);
		Resources.UnloadUnusedAssets();
    }



    IEnumerator IESetTextureAdvertising()
    {
		string[] _string = Regex.Split(advertisingName[adevertisingCount], "/ads/");
		string _path = "/Ads/" + _string[1];
		WWW www = new WWW("file:///" + Application.persistentDataPath + _path);

		while (!www.isDone)
		{
			yield return null;
		}

		if (advertisingTexture.texture != null)
		{
			// The previous texture is destroyed before it is replaced, so each cycle releases the
			// last image.
			Destroy(advertisingTexture.texture);
		}

		advertisingTexture.texture = www.texture;
	}

	static public void Stop()
    {
		try
		{
			if (instance != null)
			{
				instance.M_Stop();
			}
			else
			{
				print($"instance == null");
			}
		}
		catch (Exception e)
		{
			Debug.LogError($"廣告停止錯誤 : {e.Message}");
		}
	}

	public void M_Stop()
	{
		if (instance != null)
		{
			DestoryAdvertisinObj();
		}
	}


	public void DestoryAdvertisinObj()
	{
		//廣告結束後
		GameObject.Find("TouchCanvas").GetComponent<NewMenu2D_Announcement>().StartOpenAnnouncementDescription();

		// Cleared before Destroy so the next Play creates a fresh object.
		instance = null;
		Destroy(gameObject);
	}
}
