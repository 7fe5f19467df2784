/*
 * Shows a connection-quality bar only in online play scenes, and places and sizes it for the
 * current scene when it starts. About every three seconds it reads Online.avgDelay and maps it to
 * one of five fill levels on the image, so a lower delay gives a fuller bar.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ConnectionQuality : MonoBehaviour {

    [SerializeField]
    private Image qualityImage;

	// Use this for initialization
	void Start () {
        // Deactivating the object also stops Update, so outside online scenes the bar is never
        // refreshed.
        this.gameObject.SetActive(IsOnlineGame());
        ChangePositionAndSize();
	}

    /// <summary>
    /// Any scene not named below, OnlineMenu included, gets the default position and the largest
    /// size.
    /// </summary>
    void ChangePositionAndSize()
    {
        Scene curScene = SceneManager.GetActiveScene();
        if (curScene.name == "OI")
        {
            this.GetComponent<RectTransform>().anchoredPosition = new Vector2(-372f, 271f);
            this.GetComponent<RectTransform>().sizeDelta = new Vector2(45f, 45f);
        }
        else if (curScene.name == "Cricket")
        {
            this.GetComponent<RectTransform>().anchoredPosition = new Vector2(-681f, 497f);
            this.GetComponent<RectTransform>().sizeDelta = new Vector2(80f, 80f);
        }
        else if (curScene.name == "GameManager_resource")
        {
            this.GetComponent<RectTransform>().anchoredPosition = new Vector2(-763f, 554f);
            this.GetComponent<RectTransform>().sizeDelta = new Vector2(90f, 90f);
        }
        else
        {
            this.GetComponent<RectTransform>().anchoredPosition = new Vector2(-721f, 544f);
            this.GetComponent<RectTransform>().sizeDelta = new Vector2(100f, 100f);
        }
    }

    /// <summary>
    /// The three game scenes count only while Online.IsOnlineGame is set, but OnlineMenu counts in
    /// every case.
    /// </summary>
    bool IsOnlineGame()
    {
        Scene curScene = SceneManager.GetActiveScene();

        if ((curScene.name == "Cricket" || curScene.name == "OI" || curScene.name == "GameManager_resource") && Online.IsOnlineGame)
        {
            return true;
        }else if (curScene.name == "OnlineMenu")
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    float tempTime;
    const float excellent = 1.5f;
    const float good = 2.0f;
    const float normal = 2.5f;
    const float bad = 3f;
    // Update is called once per frame
    void Update () {
        // Frame time is summed so the fill is recomputed roughly every three seconds instead of
        // every frame.
        tempTime += Time.deltaTime;
        if(tempTime > 3f)
        {
            qualityImage.fillAmount = GetQuality(Online.avgDelay);
            tempTime = 0f;
        }
       
	}

    /// <summary>
    /// Thresholds are tested from the lowest up, and the first one the delay falls below wins. For
    /// example, 2.2 fails 1.5 and 2.0 but is below 2.5, so the fill is 0.6; any delay of 3 or more
    /// gives an empty bar.
    /// </summary>
    float GetQuality(float p_avgDelay)
    {
        float _qualityNum = 0;
        if (p_avgDelay < excellent)
        {
            _qualityNum = 1f;
        }else if (p_avgDelay < good)
        {
            _qualityNum = 0.8f;
        }
        else if (p_avgDelay < normal)
        {
            _qualityNum = 0.6f;
        }
        else if (p_avgDelay < bad)
        {
            _qualityNum = 0.4f;
        }
        else
        {
            _qualityNum = 0f;
        }
        return _qualityNum;
    }
}
