/*
 * Downloads a URL into a file under persistentDataPath or streamingAssetsPath. Each static call
 * creates a throwaway GameObject carrying this component, runs a coroutine that fetches the data
 * with WWW and writes the bytes, and the object then destroys itself. An existing file skips the
 * download. When a write throws, the expected folders are created and the write is tried again.
 */
using UnityEngine;
using System.Collections;

public class DownloadSystem : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public static void ToPersistentDataPath(string p_url, string p_file){
		// Each call gets its own GameObject, so several downloads can run at once without sharing
		// state.
		DownloadSystem m_downloadLoad = new GameObject ("DownLoadToPersistentDataPath").AddComponent<DownloadSystem> ();
		m_downloadLoad.M_ToPersistentDataPath (p_url, p_file);
	}

	public void M_ToPersistentDataPath(string p_url, string p_file){
		StartCoroutine (IEToPersistentDataPath (p_url, p_file));

	}

	IEnumerator IEToPersistentDataPath(string p_url, string p_file){
		// The path is built by plain concatenation, so p_file must begin with a separator. For
		// example, "/Ads/pic/a.png" becomes persistentDataPath + "/Ads/pic/a.png". If the file
		// already exists, nothing is fetched and the helper object is destroyed at once.
		if (!System.IO.File.Exists (Application.persistentDataPath + p_file)) {
			WWW _www = new WWW (p_url);

			// Yielding the WWW suspends the coroutine until the request completes.
			yield return _www;
			if (_www != null && _www.isDone && _www.error == null) {
				try{
					System.IO.File.WriteAllBytes(Application.persistentDataPath + p_file, _www.bytes);
					System.IO.File.WriteAllBytes(Application.persistentDataPath + p_file, _www.bytes);
                }catch(System.Exception e)
                {
                    // On a failed write, the /Ads/, /Ads/pic/ and /Ads/video/ folders are created
                    // and the write is repeated. An exception thrown by these retries is not
                    // caught here.
                    if (!System.IO.Directory.Exists(Application.persistentDataPath + "/Ads/"))
                    {
                        System.IO.Directory.CreateDirectory(Application.persistentDataPath + "/Ads/");
                    }
                    if (!System.IO.Directory.Exists(Application.persistentDataPath + "/Ads/pic/"))
                    {
                        System.IO.Directory.CreateDirectory(Application.persistentDataPath + "/Ads/pic/");
                    }
                    if (!System.IO.Directory.Exists(Application.persistentDataPath + "/Ads/video/"))
                    {
                        System.IO.Directory.CreateDirectory(Application.persistentDataPath + "/Ads/video/");
                    }
                    System.IO.File.WriteAllBytes(Application.persistentDataPath + p_file, _www.bytes);
                    System.IO.File.WriteAllBytes(Application.persistentDataPath + p_file, _www.bytes);
                    print(e.Message);
                }
				yield return null;
			} else {
				// A download error is only logged; the helper object is still destroyed.
				Debug.LogError ("下載錯誤 : " + _www.error);
			}
		}
		Destroy (this.gameObject);
	}


	public static void ToStreamingAssets(string p_url, string p_file){
		DownloadSystem m_downloadLoad = new GameObject ("DownLoadToStreamAssets").AddComponent<DownloadSystem> ();
		m_downloadLoad.M_ToStreamingAssets (p_url, p_file);
	}

	public void M_ToStreamingAssets(string p_url, string p_file){
		StartCoroutine (IEToStreamingAssets (p_url, p_file));

	}

	IEnumerator IEToStreamingAssets(string p_url, string p_file){
		// Same flow as the persistentDataPath download, but rooted at streamingAssetsPath.
		if (!System.IO.File.Exists (Application.streamingAssetsPath + p_file)) {
			WWW _www = new WWW (p_url);

			yield return _www;
			if (_www != null && _www.isDone && _www.error == null) {
                try
                {
					System.IO.File.WriteAllBytes(Application.streamingAssetsPath + p_file, _www.bytes);
					System.IO.File.WriteAllBytes(Application.streamingAssetsPath + p_file, _www.bytes);
                }catch(System.Exception e)
                {
                    // Only the /Fx/ folder is created before the retry.
                    if (!System.IO.Directory.Exists(Application.streamingAssetsPath + "/Fx/"))
                    {
                        System.IO.Directory.CreateDirectory(Application.streamingAssetsPath + "/Fx/");
                    }
					System.IO.File.WriteAllBytes(Application.streamingAssetsPath + p_file, _www.bytes);
					System.IO.File.WriteAllBytes(Application.streamingAssetsPath + p_file, _www.bytes);
					print(e.Message);
				}
				yield return null;
			} else {
				Debug.LogError ("下載錯誤 : " + _www.error);
			}
		}
		Destroy (this.gameObject);
	}


}
