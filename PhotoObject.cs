/*
 * Downloads an image from a URL and shows it on a material or on a RawImage, using a temporary
 * holder GameObject that survives scene loads. Each Init overload creates the holder and sets
 * either the material or the target object. Unity then calls Start, which begins the request and a
 * coroutine that waits for it. The holder destroys itself on error or after the texture is
 * assigned.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;//Encoding
using System.Security.Cryptography;//MD5
using System.Runtime.InteropServices;//DllImport

public class PhotoObject : MonoBehaviour {
	public GameObject photoGameObject; //itself gameobject
	public Material materialTarget; // place for load image
	public string urlTarget; // url
    public GameObject targetGameObject;

    public static GameObject Init(string url, Material material)
    {
        GameObject assetObj = new GameObject("photoObj");
        DontDestroyOnLoad(assetObj);

        PhotoObject dlObj = assetObj.AddComponent<PhotoObject>();

        dlObj.photoGameObject = assetObj;
        dlObj.urlTarget = url;
        dlObj.materialTarget = material;

        return assetObj;
    }

    public static GameObject Init(string url, GameObject gameObj)
    {
        GameObject assetObj = new GameObject("photoObj");
        DontDestroyOnLoad(assetObj);

        PhotoObject dlObj = assetObj.AddComponent<PhotoObject>();

        dlObj.photoGameObject = assetObj;
        dlObj.urlTarget = url;
        dlObj.targetGameObject = gameObj;

        return assetObj;
    }

    public void Start(){
		WWW www = new WWW (urlTarget);
		StartCoroutine (wwwLoadingComplete (www));
	}
	
    IEnumerator wwwLoadingComplete(WWW www)
    {
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Destroy (photoGameObject);
            yield break;
        }
		// The 128x128 size is only a placeholder, since loading the image resizes the texture to
		// match the downloaded image.
		Texture2D icon = new Texture2D(128, 128);  
        www.LoadImageIntoTexture(icon);
        // The material wins if both targets are set. If neither gives a usable target, for example
        // a target object with no RawImage, the image is dropped.
        if (materialTarget != null) materialTarget.mainTexture = icon;
        else
        {
            if((targetGameObject != null) && (targetGameObject.GetComponent<UnityEngine.UI.RawImage>() != null))
            {
                targetGameObject.GetComponent<UnityEngine.UI.RawImage>().texture = icon;
            }
        }
		Destroy (photoGameObject);
    }
}
