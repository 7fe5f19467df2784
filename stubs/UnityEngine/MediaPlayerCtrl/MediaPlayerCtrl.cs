// Stand-in for Easy Movie Texture's MediaPlayerCtrl (with the project's playend event): plays nothing; a played clip ends on the next frame.
using System;
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
    public enum MEDIAPLAYER_STATE { NOT_READY, READY, END, PLAYING, PAUSED, STOPPED, ERROR }
    public delegate void VideoEnd();

    public VideoEnd OnEnd;
    public event EventHandler playend;
    public bool m_bLoop;
    public string m_strFileName;
    MEDIAPLAYER_STATE state = MEDIAPLAYER_STATE.NOT_READY;

    public MEDIAPLAYER_STATE CURRENTSTATE { get { return state; } }

    public void Load(string strFileName) { m_strFileName = strFileName; state = MEDIAPLAYER_STATE.READY; }
    public void Play() { state = MEDIAPLAYER_STATE.PLAYING; }
    public void Pause() { if (state == MEDIAPLAYER_STATE.PLAYING) state = MEDIAPLAYER_STATE.PAUSED; }
    public void Stop() { state = MEDIAPLAYER_STATE.STOPPED; }
    public void UnLoad() { state = MEDIAPLAYER_STATE.NOT_READY; }
    /// <summary>
    /// SeekTo ignores its argument and GetSeekPosition always gives 0 here; Easy Movie Texture sets
    /// and reads the play position.
    /// </summary>
    public void SeekTo(int iSeek) { }
    public int GetSeekPosition() { return 0; }

    void Update()
    {
        if (state != MEDIAPLAYER_STATE.PLAYING || m_bLoop) return;
        state = MEDIAPLAYER_STATE.END;
        if (OnEnd != null) OnEnd();
        if (playend != null) playend(this, EventArgs.Empty);
    }
}
