/*
 * Wraps one effect, either a sound, a movie, an image sequence or an Animator animation, together
 * with the GameObject that plays it, and returns a coroutine for it. SetPlayObject stores the
 * name, target object, duration and optional callbacks. GetPlayRoutine then picks a coroutine by
 * type, and the caller must start it, since this class is not a MonoBehaviour.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PlayObject {

    public string PlayType;
    public string PlayedName;
    public GameObject PlayedObject;
    public bool isPlaying = false;
    public bool isPausing = false;
    public int time;

    PlayObject thisplay;
    PlayObjectType type;
    IEnumerator playRountine;
    WWW movieLoader;

    playfunction  AfterPlayAction;
    playfunction BeforePlayAction;

    /// <summary>
    /// Callback with no arguments and no result, taken by the second SetPlayObject overload.
    /// </summary>
    public delegate void playfunction();

    /// <summary>
    /// Sets PlayType but not the type field that GetPlayRoutine branches on.
    /// </summary>
    public void SetPlayObject(string type, string name, GameObject playObject, int duration = 0) {
        PlayType = type;
        PlayedName = name;
        PlayedObject = playObject;
        time = duration;
    }

    /// <summary>
    /// The overload that feeds GetPlayRoutine: it stores the type to branch on and the before and
    /// after callbacks.
    /// </summary>
    public void SetPlayObject(PlayObjectType _type, string name, GameObject playObject, int duration = 0, playfunction beforeplay = null,playfunction afterplay = null) {
        type = _type;
        PlayedName = name;
        PlayedObject = playObject;
        time = duration;
        BeforePlayAction = beforeplay;
        AfterPlayAction = afterplay;
    }

    public PlayObjectType GetPlayObjectType() {
        return type;
    }

    /// <summary>
    /// Each call builds a new coroutine for the current type; if none of the four types matches, it
    /// returns the previous routine, which is null before the first match.
    /// </summary>
    public IEnumerator GetPlayRoutine() {
        if (type == PlayObjectType.Sound) {
            playRountine = PlaySound(this);
        }
        if (type == PlayObjectType.Movie) {
            playRountine = PlayMovie(this);
        }
        if (type == PlayObjectType.Serialized) {
            playRountine = SerializedAnimation(this);
        }
        if (type == PlayObjectType.Animation) {
            playRountine = PlayAnimation(this);
        }

        return playRountine;
    }

    // 播放Animation
    private IEnumerator PlayAnimation(PlayObject play) {
        // Activates the object, waits one frame if the Animator has no clip yet, then goes through
        // the controller's clips. Each clip named PlayedName costs a wait of the current clip's
        // length, and each other clip costs one frame. Without an Animator, the object is hidden
        // again in the same frame.
        string itemName = play.PlayedName;
        GameObject AnimObject = play.PlayedObject;

        if (BeforePlayAction != null) {
            BeforePlayAction();
        }

        AnimObject.SetActive(true);
        play.isPlaying = true;

        Animator anim = AnimObject.GetComponent<Animator>(); 
        if (anim != null) {
            AnimatorClipInfo[] clipInfo = anim.GetCurrentAnimatorClipInfo(0);
            // Clip info can be empty on the frame the object is activated, so one frame passes
            // before it is read again.
            if (clipInfo.Length == 0) {
                yield return null;
                clipInfo = anim.GetCurrentAnimatorClipInfo(0);
            }
            RuntimeAnimatorController ac = anim.runtimeAnimatorController;
            float clipLength = anim.GetCurrentAnimatorStateInfo(0).length;
            float clipLength1 = anim.GetCurrentAnimatorClipInfo(0).Length;
            float clipLength2 = anim.GetCurrentAnimatorClipInfo(0).Length;
            
            for (int i = 0; i < ac.animationClips.Length; i++) {
                if (ac.animationClips[i].name == itemName && clipInfo.Length > 0) {
                    yield return new WaitForSeconds(clipInfo[0].clip.length);
                } else {
                    yield return null;
                }
            }
        }

        AnimObject.SetActive(false);
    } 

    // 播放Movie
    private IEnumerator PlayMovie(PlayObject play) {
        // Only activates the object and marks it playing, then finishes after one frame.
        string itemName = play.PlayedName;
        GameObject MovieObject = play.PlayedObject;

        MovieObject.SetActive(true);

        float duration = (float)play.time;

        play.isPlaying = true;

        yield return null;
    }

    // Serialized Animation
    private IEnumerator SerializedAnimation(PlayObject play) {
        string itemName = play.PlayedName;
        GameObject playobject = play.PlayedObject;
        playobject.SetActive(true);
        
        // Shows 45 frames over 1.5 seconds, one every 1/30 second.
        int _count = 0;
        RawImage _texture = playobject.GetComponent<RawImage>();
        float _maxTime = 1.5f;
        float _time = 0;
        float _deltaTime = _maxTime / 45;
        int _preCount = -1;

        while (_time < _maxTime)
        {
            _time += Time.deltaTime;
            // The frame index comes from elapsed time and is clamped to 44. At 0.51 s it is 15,
            // which loads Texture/bull_png/bull_00015 for item bull_png. A texture loads only when
            // the index changes, so some frames are skipped at low frame rates.
            _count = (int)(_time/_deltaTime);
            if (_count != _preCount)
            {
                if (_count > 44)
                {
                    _count = 44;
                }
                string loadname = GetName(itemName) + _count.ToString("00000");
                _texture.texture = Resources.Load("Texture/" + itemName + "/" + loadname) as Texture;
                _preCount = _count;
            }
            yield return null;
        }


        // Once 1.5 s have passed, clears the texture and hides the object.
        playobject.GetComponent<RawImage>().texture = null;
        if (playobject != null) {
            playobject.SetActive(false);
        }

        yield return null;
    }


    /// <summary>
    /// Maps the three known item names to their file-name prefix; any other name gets an empty
    /// prefix.
    /// </summary>
    private string GetName(string p_name)
    {
        string tempName = string.Empty;
        if(p_name == "bull_png")
        {
            tempName = "bull_";
        }
        else if(p_name == "bust_png")
        {
            tempName = "bust_";
        }
        else if(p_name == "doublebull_png")
        {
            tempName = "doublebull_";
        }
        return tempName;
    }
    
    // 播放音效 
    private IEnumerator PlaySound(PlayObject play) {
        // Loads the clip named PlayedName from Resources/Sound/LightingEffect, plays it on the
        // object's AudioSource and waits its full length; the object needs an AudioSource and the
        // clip must exist.
        string itemName = play.PlayedName;
        GameObject AudioObject = play.PlayedObject;

        play.isPlaying = true;
        AudioSource audio = AudioObject.GetComponent<AudioSource>();
        AudioClip audioClip = (AudioClip)Resources.Load("Sound/LightingEffect/" + itemName); ;
        audio.clip = audioClip;
        float time = audioClip.length;
        audio.Play();
        yield return new WaitForSeconds(audioClip.length);
    }
}
