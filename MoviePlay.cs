/*
 * Plays an effect clip through a MediaPlayerCtrl on the videoManger surfaces, pausing the web
 * camera, when one exists, while the clip runs. effPlay loads and starts the clip and subscribes
 * to its end events. effStop is reached from those events or from Update seeing the END or STOPPED
 * state; it hides the surfaces, rewinds and unloads the clip, resumes the camera, unsubscribes and
 * raises EndHandler.
 */
using UnityEngine;

public class MoviePlay : MonoBehaviour
{
    public MediaPlayerCtrl effect;
    public Transform videoManger;
    public bool m_bFinish = true;
    public bool m_bReady;
    private WebCamTest _webCamera;

    public event System.EventHandler EndHandler;

    void Awake()
    {
        if (GameObject.Find("/WebCamera"))
        {
            _webCamera = GameObject.Find("/WebCamera").transform.GetComponent<WebCamTest>();
        }
    }
    // Use this for initialization
    void Start()
    {
        videoManger.GetComponent<MeshRenderer> ().enabled = false;
		try
		{
			 // The Plane child is optional: when it is missing, the null reference error from
			 // GetComponent is caught and ignored.
			 videoManger.transform.Find ("Plane").GetComponent<MeshRenderer> ().enabled = false;
		}
		catch
		{
		}
            effect.m_bLoop = false;
            m_bReady = false;
    }
    // Update is called once per frame
    void Update()
    {
		// The surfaces are shown only once the player reports a seek position above 100 while a
		// clip is loaded.
		if(effect.GetSeekPosition ()>100 && m_bReady)
		{
			videoManger.GetComponent<MeshRenderer> ().enabled = true;
			try
			{
				videoManger.transform.Find ("Plane").GetComponent<MeshRenderer> ().enabled = true;
			}
			catch
			{
			}
		}

        if(m_bFinish == false)
        {
			if (effect.CURRENTSTATE == MediaPlayerCtrl.MEDIAPLAYER_STATE.END ||
                effect.CURRENTSTATE == MediaPlayerCtrl.MEDIAPLAYER_STATE.STOPPED )
            {
				Debug.Log ("[MoviePlay update] effectstop");
                effStop();
            }
        }
    }
    public void effPlay(string _Effect)
    {
		if (_webCamera != null)
			_webCamera.Pause ();
		effect.Load (_Effect);
        m_bReady = true;
        m_bFinish = false;
		effect.Play();
        effect.OnEnd += effStop;
		effect.playend += this.playstopped;
    }

	public void playstopped(object sender, System.EventArgs e)
	{
		effStop ();
	}

    public void effStop()
    {
		Debug.Log ("[MoviePlay] effstop");
        m_bReady = false;
        // m_bFinish turns true here so Update stops calling effStop for this clip.
        m_bFinish = true;
		videoManger.GetComponent<MeshRenderer> ().enabled = false;
		try
		{
			videoManger.transform.Find ("Plane").GetComponent<MeshRenderer> ().enabled = false;
		}
		catch
		{
		}

		effect.Pause ();
		effect.SeekTo (0);
		effect.Stop ();
		effect.UnLoad ();
		if (_webCamera != null)
			_webCamera.Resume ();
        effect.OnEnd -= effStop;
		effect.playend -= this.playstopped;

		if (EndHandler != null) {
			EndHandler (this, System.EventArgs.Empty);
		}
    }
}
