/*
 * Rotates advertisement pictures stored under the app's persistent data folder into a UI Image.
 * Update drives a frame counter that, once its phase flag is set, calls ShowNextAd every 120
 * frames. ShowNextAd walks the file-name list built by ReFreshAdsList and starts ShowAds, which
 * loads the file and swaps the sprite. AdsPicDownload fetches a picture, stores it in the pic
 * folder and rebuilds that list, so a picture can be shown only after a list refresh.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using UnityEngine.UI;
//廣告系統
public class AdsSystem : MonoBehaviour {

	public GameObject c_adsshowpic;
	string m_adsdownloadpath;
	string m_adsfolderPath;
	string m_adsfolderpathpic;
    string m_adsfolderpathvideo;

    /// <summary>
    /// Frame counter: at 0 it is not incremented, positive values advance by one each frame and
    /// wrap back to 1.
    /// </summary>
    int m_adscounter;
	/// <summary>
	/// 0 while waiting for the first 1200-frame mark, 1 once picture rotation is active.
	/// </summary>
	int m_adsstatus;
	ArrayList m_adslist;
	int m_adscurrent;
	/// <summary>
	/// Sprite last created by ShowAds, kept so it and its texture can be destroyed on the next
	/// swap.
	/// </summary>
	Sprite m_adssprite;

    void Start () {
		initAds ();	
    }
	
	void Update () {
		if (m_adscounter > 0) {
			m_adscounter++;			
		}
		if (m_adscounter > 65535) {
			m_adscounter=1;
		}
		if (m_adscounter % 12000 == 0) {
			refreshads ();
		}
		// Example: the counter reaching 1200 flips the status to 1, and from then on frames 1320,
		// 1440 and so on each show the next picture.
		if ((m_adscounter % 1200 == 0) && (m_adsstatus == 0)) {			
			m_adsstatus = 1;
		} else if ((m_adsstatus == 1) && (m_adscounter % 120 == 0)) {			
			ShowNextAd (); // example : change next pic or video
		}
	}

	void initAds(){
		m_adsfolderPath = Application.persistentDataPath + "/Ads";
		if (!Directory.Exists(m_adsfolderPath)) {
			Directory.CreateDirectory(m_adsfolderPath);
		}
		m_adsfolderpathpic = m_adsfolderPath + "/pic";
		if (!Directory.Exists(m_adsfolderpathpic)) {
			Directory.CreateDirectory(m_adsfolderpathpic);
		}
		m_adsfolderpathvideo = m_adsfolderPath + "/video";
		if (!Directory.Exists(m_adsfolderpathvideo)) {
			Directory.CreateDirectory(m_adsfolderpathvideo);
		}
        // The download base comes from the DARTS_SERVER environment variable, with a fixed host
        // used when it is unset; picture names are appended to it directly.
        m_adsdownloadpath = "http://" + (System.Environment.GetEnvironmentVariable("DARTS_SERVER") ?? "3.im.guokr.com");
		m_adscounter = 0;
		m_adsstatus = 0;
    }

    public void stopAds(){
		m_adscounter = 0;
	}

	public void recountAds(){
		m_adscounter = 1;
	}

	IEnumerator refreshads(){
		yield return new WaitForSeconds(0.2f);
	}

	IEnumerator AdsPicDownload(string picname){
        WWW www = new WWW(m_adsdownloadpath + picname);
		yield return www;

		Texture2D image = www.texture;
		// Whatever format was downloaded, the saved bytes are PNG; the file keeps picname, whose
		// extension decides whether ReFreshAdsList lists it.
		byte[] pngData = image.EncodeToPNG();
		File.WriteAllBytes (m_adsfolderpathpic+"/"+picname, pngData);
        ReFreshAdsList();

    }
	
	void ReFreshAdsList(){ //refresh pic list

		if (m_adslist == null) { 

			m_adslist = new ArrayList();
		}else
			m_adslist.Clear();
		// ShowNextAd increments before reading, so after this reset entry 1 is shown next when the
		// list holds two or more names.
		m_adscurrent = 0;
		var info = new DirectoryInfo (m_adsfolderpathpic);
		var fileInfo = info.GetFiles ();
		foreach (FileInfo file in fileInfo) {
			// Only files whose extension compares equal to .jpg or .png are listed; other files in
			// the pic folder are ignored.
			if ( (file.Extension.CompareTo(".jpg")==0)||(file.Extension.CompareTo(".png")==0) ){
				m_adslist.Add (file.Name);	
			}
		}
	}

    void ShowNextAd(){
        if (m_adslist == null || m_adslist.Count < 1)
        {
            return;
        }
        // The index advances before use and wraps to 0 past the end; with a single entry it stays
        // at 0.
        m_adscurrent++;
        if (m_adscurrent >= m_adslist.Count)
        {
            m_adscurrent = 0;
        }
        string adsname = (string)m_adslist[m_adscurrent];
        if (adsname.Length < 3) {
            return;
        }

        string fullpath = m_adsfolderpathpic + "/" + adsname;
        if (System.IO.File.Exists (fullpath)){
            StartCoroutine(ShowAds(fullpath));
        }
    }

    IEnumerator ShowAds(string fullpath){

		WWW www = new WWW( "file:///"+fullpath);
        yield return www;

        Texture2D tex = www.texture;
        Rect myTextureRect = new Rect(0, 0, tex.width, tex.height);
        if (c_adsshowpic != null) {
            Sprite old = m_adssprite;
            // Pivot (0,0) puts the sprite origin at its bottom-left corner.
            m_adssprite = Sprite.Create(tex, myTextureRect, new Vector2(0,0));
		    c_adsshowpic.GetComponent<Image>().sprite = m_adssprite;//把圖片強制套用在 iamge上面
            // The old sprite and its texture are destroyed only after the Image holds the new one.
            if (old != null) {
                Destroy(old.texture);
                Destroy(old);
            }
        } else {
            // Without a target Image the loaded texture is released right away.
            Destroy(tex);
        }
	}

}
