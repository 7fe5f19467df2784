/*
 * Shows one announcement in a vertical layout. SetData fills the title, time and text, and
 * IE_SetImage downloads each media thumbnail of the matching entry into copies of ImageObject,
 * scaled so the longer side is 300. Video entries also store a URL that DisplayMovie plays full
 * screen. SetScrollViewPosition scrolls the layout within the content height, and OnClose removes
 * the added media before hiding the pane.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.IO;

public class NewMenu2D_AnnouncementDescription : MonoBehaviour {

	[SerializeField] private Text titleText;
	[SerializeField] private Text timeText;
	[SerializeField] private Text contentText;
	[SerializeField] private VerticalLayoutGroup verticalLayoutGroup;
	[SerializeField] private GameObject ImageObject;
	[SerializeField] private GameObject JsonObject;
	private AudioSource m_audio;
	RectTransform contentRectTransform;

	private string fileName;
	private string MovieUrl;
	public GameObject MovieObject;
	public bool IsPlaying;
	public bool IsMovie;

	/// <summary>
	/// Plays the URL stored by the last video entry loaded; any input cancels it, and the picture
	/// is fitted keeping its aspect ratio.
	/// </summary>
	public void DisplayMovie()
	{
		print(" 公告影片撥放 :" + IsMovie);
		Handheld.PlayFullScreenMovie(MovieUrl, Color.black, FullScreenMovieControlMode.CancelOnInput,FullScreenMovieScalingMode.AspectFit);
	}

	void Start()
	{
		// Cached here because SetScrollViewPosition reads its height.
		contentRectTransform = verticalLayoutGroup.GetComponent<RectTransform>();
		IsPlaying = false;
	}
	
	void Update()
	{
	}

	public void SetData(string p_title, string p_content, string p_imagURL, string p_time)
	{
		IsMovie = false ;
		print("開啟內容");
		titleText.text = p_title;
		timeText.text = p_time;
		contentText.text = p_content;
		// Scroll position resets to the top for each new announcement.
		verticalLayoutGroup.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;

		switch (Application.platform)
		{
		default:
			// Callers pass an entry index as text here; an empty value skips media loading.
			if (!string.IsNullOrEmpty(p_imagURL))
			{
				StartCoroutine(IE_SetImage(p_imagURL));
			}
			break;
		}
	}

	void OpenVerticalLayoutGroup()
	{
		verticalLayoutGroup.enabled = true;
	}

	IEnumerator IE_SetImage(string p_imagURL)
	{
		// Media data comes from the JSON kept on the NewMenu2D_Announcement attached to
		// JsonObject, not from the caller; int.Parse throws on a non-numeric argument.
		string Jsontext = JsonObject.gameObject.GetComponent<NewMenu2D_Announcement>().AnnouncementData;

		I2.Loc.SimpleJSON.JSONNode _Json = new I2.Loc.SimpleJSON.JSONNode();
		_Json = I2.Loc.SimpleJSON.JSON.Parse(Jsontext);
		int ClickNum = int.Parse (p_imagURL);
		int number = 0 ;

		while(number < _Json ["data"] [ClickNum] ["media_data"].Count)
		{
			// Media items are fetched one at a time; the next download starts only after this one
			// finishes.
			WWW _www =  new WWW(_Json ["media_path"] + _Json ["data"] [ClickNum] ["media_data"] [number] ["thumbnail"]);
			yield return _www;//等到取得TEXTURE後再繼續

			GameObject _obj = Instantiate(ImageObject) as GameObject;
			_obj.transform.parent = verticalLayoutGroup.transform;
			_obj.GetComponent<RectTransform>().localScale = new Vector2(1,1);
			RawImage itemImage = _obj.GetComponent<RawImage>();
			_obj.gameObject.SetActive(true);
			string ObjectType = _Json ["data"] [ClickNum] ["media_data"] [number] ["type"];
			itemImage.texture = _www.texture;
		
			if(ObjectType == "image")
			{
				itemImage.gameObject.SetActive(true);
				itemImage.texture = _www.texture;
			}
			if(ObjectType == "video")
			{
				MovieUrl = _Json ["media_path"] + _Json ["data"] [ClickNum] ["media_data"] [number] ["url"];

				// The video is fully downloaded before IsMovie is set and child 0 of the copy is
				// shown.
				WWW wwwvideo =  new WWW(_Json ["media_path"] + _Json ["data"] [ClickNum] ["media_data"] [number] ["url"]) ;
				
				while (!wwwvideo.isDone) {yield return null;}
				IsMovie = true ;
				_obj.transform.GetChild (0).gameObject.SetActive (true);
				
			}
			#region 自動判斷圖片對應的長寬
			//圖片限制大小
			float _percent = 1;
			// Scales the longer side to 300: 600 by 400 gives a factor of 0.5 and a size of 300 by
			// 200, while 200 by 400 gives 0.75 and 150 by 300.
			if (_www.texture.width > _www.texture.height)
			{
				_percent = 300f / _www.texture.width;
			}
			else
			{
				_percent = 300f / _www.texture.height;
			}
			print(_www.texture.width + " , " + _www.texture.height);
			itemImage.GetComponent<RectTransform>().sizeDelta = new Vector2(_www.texture.width * _percent, _www.texture.height * _percent);

			_obj.transform.GetChild(0).gameObject.transform.GetChild (2).gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(_www.texture.width * _percent, _www.texture.height * _percent);

			#endregion

			number = number + 1;

		}
	
	}

	public void OnClose()
	{
		if (File.Exists(fileName))
		{
			File.Delete(fileName);
		}
		int _count = verticalLayoutGroup.transform.childCount;
		if(_count > 2 )
		{
			// The first two children of the layout stay; every later child, the media added by
			// IE_SetImage, is destroyed from the end down to index 2.
			for(int i = _count - 1 ; i > 1 ; i -- )
			{
				Destroy(verticalLayoutGroup.transform.GetChild(i).gameObject);
			}
			this.gameObject.SetActive(false);
		}
		else
		{
			this.gameObject.SetActive(false);
		}
	}

	public void SetScrollViewPosition(float p_Y)
	{
		// The scroll offset is clamped between 0 and the content height minus 199; e.g. a height
		// of 500 allows up to 301, so 290 plus 30 becomes 301. Content shorter than 199 makes the
		// bound negative, and the offset ends at 0.
		float _down = ((contentRectTransform.sizeDelta.y) - 199);
		float _y = verticalLayoutGroup.transform.localPosition.y + p_Y;
		if (_y > _down)
		{
			_y = _down;
		}
		if (_y < 0)
		{
			_y = 0;
		}
		verticalLayoutGroup.transform.localPosition = new Vector3(verticalLayoutGroup.transform.localPosition.x, _y, verticalLayoutGroup.transform.localPosition.z);
	}
}
