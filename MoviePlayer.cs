using UnityEngine;

/// <summary>
/// 腳本：MoviePlayer
/// 路徑：DynamicMenu/---
/// 功能：影片播放
/// </summary>

public class MoviePlayer : MonoBehaviour {
	GameObject movieObj_Linux ;      // Linux影片播放預置GameObject
    GameObject movieObj_Phone;       // Phone影片播放預置GameObject
    GameObject movieObj_Phone_ViseoManager;
    MeshRenderer movieObj_Phone_MeshRenderer;


    bool isPlaying;                 // 影片播放狀態

    [Header("影片名稱")]
    [SerializeField]
	private string movieName = "BynamicMenu_Base";
    
	void Awake () {
        // All four children must exist, or Awake throws.
        movieObj_Linux = transform.Find("DynamicMenuBackground_Linux").gameObject;
        movieObj_Phone = transform.Find("DynamicMenuBackground_Phone").gameObject;
        movieObj_Phone_ViseoManager = transform.Find("ViseoManager").gameObject;
        movieObj_Phone_MeshRenderer = this.movieObj_Phone_ViseoManager.GetComponent<MeshRenderer>();
    }
	
	void Start () {
        
    }
	
	void Update () {
		
		
	}

	/// <summary>
	/// 影片播放; 類型：Function
	/// </summary>
	public void Play()
	{
            movieObj_Phone.SetActive(true);
            movieObj_Phone_ViseoManager.SetActive(true);
            MoviePlay mvScpt = transform.Find("DynamicMenuBackground_Phone").GetComponent<MoviePlay>();
            mvScpt.effPlay("Movie/" + movieName + ".mp4");
    }

	/// <summary>
	/// Stops the play.
	/// </summary>
	public void Stop()
	{
    }

	/// <summary>
	/// Determines if this instance is playing.
	/// </summary>
	/// <returns><c>true</c> if this instance is playing; otherwise, <c>false</c>.</returns>
	public bool IsPlaying()
	{
        return this.movieObj_Phone_MeshRenderer.enabled;
    }
}
