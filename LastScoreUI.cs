/*
 * Shows a full-screen image of past scores. The image is either the screenshot sprite held by
 * ScreenshotSystem or saved result pictures browsed with MoveUp and MoveDown. The static instance
 * and the isOpenLastScoreUI flag let other code reach the panel and tell whether it is open.
 */
using UnityEngine;
using UnityEngine.UI;

public class LastScoreUI : MonoBehaviour {
	public static LastScoreUI instance;
    Image image;

    int m_lastpicnum;
    int m_currentpic;
    Texture2D m_picTexture;
    Rect m_rect;
    Vector2 m_point;
	public static bool isOpenLastScoreUI = false;
	void Awake () {
		instance = this;
		image = transform.Find("LastScoreUI").GetComponent<Image>();
	}

    void Start()
    {
        image.gameObject.SetActive(false);
        m_picTexture = new Texture2D(Screen.width, Screen.height);
        m_rect = new Rect(0, 0, Screen.width, Screen.height);
        m_point = new Vector2(0.5f, 0.5f);
    }

    void Update()
    {

    }

    public void OpenLastScore()
    {
        
        // With no screenshot available, the panel stays closed and the flag is unchanged.
        if(ScreenshotSystem.lastScroeUI == null)
        {
            return;
        }
        image.sprite = ScreenshotSystem.lastScroeUI;
        isOpenLastScoreUI = true;
        image.gameObject.SetActive(true);
    }

    public void CloseLastScore()
    {
		isOpenLastScoreUI = false;
        image.gameObject.SetActive(false);
    }

    void init()
    {
        m_lastpicnum = GameResPicManager.GetLastPicNum();
        if (m_lastpicnum > -1)
        {
            m_currentpic = m_lastpicnum;
        }
    }

    public void MoveUp()
    {
        // Indices wrap around: with 5 pictures, moving up from 0 goes to 4, and moving down from 4
        // goes to 0.
        m_currentpic--;
        if (m_currentpic < 0)
        {
            m_currentpic = GameResPicManager.GetTotalPicNum() - 1;
        }
        
        ReFreshPic();
    }

    public void MoveDown()
    {
        m_currentpic++;
        if (m_currentpic > GameResPicManager.GetTotalPicNum() - 1)
        {
            m_currentpic = 0;
        }
        
        ReFreshPic();
    }

    void ReFreshPic()
    {
        byte[] picByte = GameResPicManager.LoadResPic(m_currentpic);
        if (picByte != null)
        {
            // LoadImage resizes the texture to the picture, so the rect is matched to it before
            // Sprite.Create, which needs a rect inside the texture.
            m_picTexture.LoadImage(picByte);
            if (m_rect.width != m_picTexture.width || m_rect.height != m_picTexture.height)
            {
                m_rect.width = m_picTexture.width;
                m_rect.height = m_picTexture.height;
            }
            
            image.sprite = Sprite.Create(m_picTexture, m_rect, m_point);
        }
        
    }
}
