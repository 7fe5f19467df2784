/*
 * Resets its playing flag and frame counter on start; SetDartOffset, FixedUpdate and ShowEff do
 * nothing.
 */
using UnityEngine;

public class DartFly : MonoBehaviour {
	static int FRAMENUM = 30;
	
	public GameObject m_dartimg;
	
	int m_counter;
	bool m_isplaying;

    int m_stepwidth;
	// Use this for initialization
	void Start () {
		m_isplaying = false;
		m_counter = 0;
	}

    public void SetDartOffset(int offsety)
    {
    }

	void FixedUpdate () {
	}

	public void ShowEff()
	{}
}
