/*
 * Runs a winner banner animation as a step timeline driven from Update. Update counts frames and
 * calls WinnerAnime on even frames, so one timeline step lasts two rendered frames. WinnerAnime
 * reads m_animecounter to activate the light at step 20, fade the two firework images in turn, and
 * pulse the light's alpha. Start sets both counters to 0, so the timeline runs as soon as the
 * component updates. StartWinnerAnime shows and tweens the wing, scales the fireworks and restarts
 * the timeline.
 */
using UnityEngine;

public class WinnerEff : MonoBehaviour {
    public GameObject c_WinnerWing;
    public GameObject c_WinnerLight;
    public GameObject c_WinnerText;
    public GameObject c_WinnerFirework1;
    public GameObject c_WinnerFirework2;

    int m_framecounter;
    int m_animecounter;




	void Start () {
        m_framecounter = 0;
        m_animecounter = 0;
    }

	
	void Update () {
        if (m_framecounter < 0)
        {
            return;
        }

        if (m_framecounter % 2 == 0)//每秒30楨
        {
            WinnerAnime();
        }

        m_framecounter++;
        // On overflow the counter restarts at 99. Because 99 is odd, the next frame skips a step.
        if (m_framecounter > 65535)
        {
            m_framecounter = 99;
        }
    }

    void WinnerAnime()
    {
        if (m_animecounter < 20)//0楨-0.75秒
        {
        }
        else if (m_animecounter == 20)//0.75秒:被感歎號彈出
        {
            if (!c_WinnerLight.activeSelf)
            {
                c_WinnerLight.SetActive(true);
            }
        }
        else
        {
            if (m_animecounter < 30)//0.75秒-1.1秒：感歎號彈出特效
            {
            }
            else if (m_animecounter < 130)//1.1秒-4.3秒：第一次的標誌圖片閃光
            {
                // Alpha falls in a straight line: step 30 gives 0.99 and step 129 gives 0.
                // Firework2 follows the same pattern over steps 131 to 229.
                c_WinnerFirework1.GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, (129 - m_animecounter) * 0.01f);
            }
            else if (m_animecounter == 130)//4.3秒：第二次的標誌圖片閃光
            {
            }
            else if (m_animecounter < 230)//4.3秒-7.5秒：第二次的標誌圖片閃光
            {
                c_WinnerFirework2.GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, (229 - m_animecounter) * 0.01f);
            }
            else if (m_animecounter == 230)
            {//7.5秒：標誌圖片閃光（結束）
            }

            //感歎號圖片閃光（左第二圖的閃光）
            c_WinnerLight.GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, Mathf.Abs(1 - (m_animecounter % 200 * 0.01f)));
        }

        m_animecounter++;
        if (m_animecounter > 65535)
        {
            // Restarting at 1024 keeps the counter past 230, so only the light pulse carries on.
            m_animecounter = 1024;
        }
    }

    public void StartWinnerAnime(int type = 0)
    {
        c_WinnerWing.SetActive(true);

        // Type 0 places the wing at y 529 and scales it to 0.8; any other value uses y 550 and
        // 1.1.
        if (type == 0)
        {
            c_WinnerWing.transform.localPosition = new Vector3(c_WinnerWing.transform.localPosition.x, 529, c_WinnerWing.transform.localPosition.z);
            iTween.ScaleTo(c_WinnerWing, iTween.Hash("x", 0.8f, "y", 0.8f, "z", 1, "time", 0.5f)); //放大的倍數
        }
        else
        {
            c_WinnerWing.transform.localPosition = new Vector3(c_WinnerWing.transform.localPosition.x, 550, c_WinnerWing.transform.localPosition.z);
            iTween.ScaleTo(c_WinnerWing, iTween.Hash("x", 1.1f, "y", 1.1f, "z", 1, "time", 0.5f)); //放大的倍數
        }

        iTween.ScaleTo(c_WinnerFirework1, iTween.Hash("x", 1.5, "y", 1.5, "z", 1.5, "time", 0.5f,"delay", 1.0f)); //放大的倍數
        iTween.ScaleTo(c_WinnerFirework2, iTween.Hash("x", 1.5, "y", 1.5, "z", 1.5, "time", 0.5f,"delay",1.5f)); //放大的倍數

        // Resetting both counters restarts the timeline from step 0.
        m_animecounter = 0;

        m_framecounter = 0;                
    }
}
