/*
 * Scrolls a text object leftward across this panel over a fixed number of frames. ShowMarquee sets
 * the text, places it 50 units past the panel's right edge and loads the frame counter with
 * SHOWFRAME + 1. Update counts down once per frame, works out the step width on the first tick,
 * moves the text left every frame and hides it when the count reaches 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class Marquee : MonoBehaviour {
	public GameObject m_textobj;
	private int m_counter;
	private bool m_isshowing;
	private int m_stepwidth;
	private int SHOWFRAME = 30;
	// Use this for initialization
	void Start () {
		m_counter = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if (m_counter > 0)
		{
			m_counter--;
			if (m_counter == SHOWFRAME)
			{
				InitShow ();
			}
			m_textobj.transform.localPosition = new Vector3 (m_textobj.transform.localPosition.x - m_stepwidth, m_textobj.transform.localPosition.y, m_textobj.transform.localPosition.z);
			if (m_counter == 0)
			{
				m_textobj.SetActive (false);
			}
		}
	}
	public void ShowMarquee(string str)
	{
		m_textobj.GetComponent<Text> ().text = str;
		// The extra 1 makes the first Update bring the counter to SHOWFRAME, which triggers
		// InitShow before any movement.
		m_counter = SHOWFRAME +1;
		float ori_width = gameObject.GetComponent<RectTransform> ().rect.width + 50;
		m_textobj.transform.localPosition = new Vector3 (ori_width, m_textobj.transform.localPosition.y, m_textobj.transform.localPosition.z);
		m_textobj.SetActive (true);
	}

	private void InitShow()
	{
		float src_width = (gameObject.GetComponent<RectTransform> ().rect.width);
		float dest_width = m_textobj.GetComponent<Text> ().preferredWidth;
		// The distance is panel width plus text width plus 100, spread over SHOWFRAME frames and
		// rounded up. For example, 800 + 400 + 100 = 1300 over 30 gives 43.33, which rounds up to
		// 44 per frame.
		m_stepwidth = (int)Mathf.Ceil ((src_width + dest_width + 100) / SHOWFRAME);
	}

}
