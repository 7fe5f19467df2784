/*
 * Spins a dart image by cycling it through five sprites, changing roughly every 0.083 seconds
 * while whirling is on, and returns it to the first sprite when stopped. SetSourceDir must fill
 * the sprite array before StopWhirling is called, because that reads slot 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class DartWhirl : MonoBehaviour {
	
	public Sprite[] m_whirlsources;
	bool m_iswhirling;
	int m_counter;
    public Image m_dartimg;
    float _tempTime=0f;
    int m_framecounter;
	// Use this for initialization
	void Start () {
		m_counter=0;
        m_framecounter = 0;
    }

    public void SetSourceDir(string dir)
    {
        // The array is loaded only once, so a later call with another dir keeps the first sprites
        // and only resets the image to slot 0.
        if (m_whirlsources == null)
        {
            m_whirlsources = new Sprite[5];
            m_whirlsources[0] = Resources.Load(dir, typeof(Sprite)) as Sprite;
            m_whirlsources[1] = Resources.Load(dir, typeof(Sprite)) as Sprite;
            m_whirlsources[2] = Resources.Load(dir, typeof(Sprite)) as Sprite;
            m_whirlsources[3] = Resources.Load(dir, typeof(Sprite)) as Sprite;
            m_whirlsources[4] = Resources.Load(dir, typeof(Sprite)) as Sprite;
        }
        
        m_dartimg.sprite = m_whirlsources[0];

    }

    public void SetSourceStreamDir(string dir)
    {
       
    }

    public void StartWhirling()
	{
		m_iswhirling = true;
	}
	
	public void StopWhirling()
	{
		m_iswhirling = false;
       
        m_dartimg.sprite = m_whirlsources[0];

    }
	public bool isWhirling()
	{
		return m_iswhirling;
	}

	void Update()
	{
		if(m_iswhirling)
		{
            
			if(_tempTime>0.083f &&  m_whirlsources!=null   )
			{
                // The modulo keeps the index in 0..4, and wrapping the counter after 65535 keeps
                // it from growing without bound.
                m_dartimg.sprite = m_whirlsources[(m_framecounter % 5)];

                m_framecounter++;
                if(m_framecounter > 65535)
                {
                    m_framecounter = 0;
                }
                _tempTime = 0f;
            }

			m_counter++;
            // Time accumulates only while whirling, so a restart resumes the partly elapsed
            // interval.
            _tempTime += Time.deltaTime;

            if (m_counter > 65535)
            {
                m_counter = 0;
            }
        }
	}

	public void testbutton(){
		if(isWhirling())
		{
			StopWhirling();
		}
		else
		{
			StartWhirling();
		}
	}
	
}
