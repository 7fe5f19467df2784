/*
 * Runs online voice messages between two players. Start sets the remote member id and adds two
 * AudioSources, one to record the first microphone and one for playback; offline, or without a
 * microphone, it disables itself. Recording is a toggle: stopping sends the clip, compressed by
 * wav_encode_f, through MicrophoneServer.SendLine. Update polls MicrophoneServer.ReadLine every
 * 1.5 seconds and plays what arrives through wav_decode_f. A two-item menu (record, replay last)
 * is driven by directional input or touch, and the static wrappers depend on instance, which Awake
 * sets.
 */
using UnityEngine.UI;
using System;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SoundRecord : MonoBehaviour
{
    public static SoundRecord instance;
    [SerializeField]
    private GameObject soundRecordUI = null;
    [SerializeField]
    private RectTransform groupRectTransform = null;
    [SerializeField]
    private RectTransform BGRectTransform = null;
    [SerializeField]
    private RectTransform titleRectTransform = null;
    [SerializeField]
    private RectTransform thisRectTransform = null;
    /// <summary>
    /// Static, so the 1.5-second polling interval is shared by every instance.
    /// </summary>
    static DateTime lastSendTime = DateTime.Now;

    [SerializeField]
    private Sprite[] unselectSprites;
    [SerializeField]
    private Sprite[] selectSprites;
    [SerializeField]
    private Image[] items;

    [SerializeField]
    private GameObject recordAnimObj;

    public bool isOpen;

    private AudioSource tragetAudioSource;
    private AudioSource playAudioSource;
    private string deviceName;
    private bool micSwitch;
    private int nowSelect;
    /// <summary>
    /// Holds the last received message; replay is skipped while it is empty.
    /// </summary>
    private byte[] lastBytes = new byte[] { };
    private WWW readWWW;

    public GameObject replayObject;
    private System.DateTime startTime;

    private Scene scene;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        AdaptiveSize();

        if (Online.IsOnlineGame)
        {
            // When player 0 is local, the other side is the opponent, so the opponent's member id
            // is used; otherwise the selected player's id is used.
            if (Game.Player[0].type == PlayerType.LOCAL)
            {
                MicrophoneServer.onlineMemberId = OnlinePlayer.OpponentPlayer.memberId;
            }
            else
            {
                MicrophoneServer.onlineMemberId = OnlinePlayer.SelectedPlayer.memberId;
            }

            if (Microphone.devices.Length > 0)
            {
                tragetAudioSource = gameObject.AddComponent<AudioSource>();
                playAudioSource = gameObject.AddComponent<AudioSource>();
                deviceName = Microphone.devices[0];
                // Starts with the menu hidden; SendRight opens it.
                M_UIClose();
            }
            else
            {
                gameObject.SetActive(false);
                isOpen = false;
            }
        }
        else
        {
            gameObject.SetActive(false);
            isOpen = false;
        }
    }

    /// <summary>
    /// SetThisRectTransformBGSize must run before SetBGSize, because SetBGSize reads the sizeDelta
    /// that the first one sets.
    /// </summary>
    private void AdaptiveSize()
    {
        SetGroupScale();
        SetThisRectTransformBGSize();
        SetBGSize();
        SetOnlineConversationsUI_Title();
    }

    /// <summary>
    /// A scene name that is not listed leaves the current scale unchanged; the same holds for the
    /// size and title methods.
    /// </summary>
    private void SetGroupScale()
    {
        scene = SceneManager.GetActiveScene();
        if (scene.name == "GameManager_resource")   // 一般對戰
        {
            groupRectTransform.localScale = new Vector3(1f, 1f, 1f);
        }
        else if (scene.name == "OI")    // 一球雙落點
        {
            if (DevelopMenu.NewOIGame)  // 新一球雙落點
            {
                groupRectTransform.localScale = new Vector3(1f, 1f, 1f);
            }
            else    // 舊一球雙落點
            {
                groupRectTransform.localScale = new Vector3(0.5f, 0.5f, 1f);
            }
        }
        else if (scene.name == "Cricket")   // 板球
        {
            groupRectTransform.localScale = new Vector3(0.9f, 0.9f, 1f);
        }
    }

    private void SetThisRectTransformBGSize()
    {
        scene = SceneManager.GetActiveScene();
        if (scene.name == "GameManager_resource")   // 一般對戰
        {
            thisRectTransform.sizeDelta = new Vector2(2100f, 1200f);
        }
        else if (scene.name == "OI")    // 一球雙落點
        {
            if (DevelopMenu.NewOIGame)  // 新一球雙落點
            {
                thisRectTransform.sizeDelta = new Vector2(2100f, 1200f);
            }
            else    // 舊一球雙落點
            {
                thisRectTransform.sizeDelta = new Vector2(1050f, 600f);
            }
        }
        else if (scene.name == "Cricket")  // 板球
        {
            thisRectTransform.sizeDelta = new Vector2(1920f, 1080f);
        }
    }

    private void SetBGSize()
    {
        // Takes about 85% and 89% of the panel. For example, 2100×1200 gives 1779.96×1069.92.
        var newBGSize = new Vector2(thisRectTransform.sizeDelta.x * 0.8476f, thisRectTransform.sizeDelta.y * 0.8916f);

        BGRectTransform.sizeDelta = newBGSize;
    }

    private void SetOnlineConversationsUI_Title()
    {
        scene = SceneManager.GetActiveScene();
        if (scene.name == "GameManager_resource")   // 一般對戰
        {
            titleRectTransform.anchoredPosition = new Vector2(0f, 445f);
            titleRectTransform.GetComponent<Text>().fontSize = 100;
        }
        else if (scene.name == "OI")    // 一球雙落點
        {
            if (DevelopMenu.NewOIGame)  // 新一球雙落點
            {
                titleRectTransform.anchoredPosition = new Vector2(0f, 445f);
                titleRectTransform.GetComponent<Text>().fontSize = 100;
            }
            else    // 舊一球雙落點
            {
                titleRectTransform.anchoredPosition = new Vector2(0f, 220f);
                titleRectTransform.GetComponent<Text>().fontSize = 55;

            }
        }
        else if (scene.name == "Cricket")   // 板球
        {
            titleRectTransform.anchoredPosition = new Vector2(0f, 404f);
            titleRectTransform.GetComponent<Text>().fontSize = 100;
        }
    }

    private void Update()
    {
        // Only one request is in flight at a time. Each 1.5-second tick either starts a ReadLine
        // request or, once the pending one is done, plays any bytes it returned and clears it for
        // the next tick.
        if ((DateTime.Now - lastSendTime).TotalMilliseconds > 1500)
        {
            if (readWWW != null)
            {
                if (readWWW.isDone)
                {
                    if (readWWW.bytes.Length > 0)
                    {
                        Debug.Log(readWWW.text);
                        PlaySavedAudio(readWWW.bytes);
                    }
                    readWWW = null;
                }
            }
            else
            {
                readWWW = MicrophoneServer.ReadLine();
            }
            lastSendTime = DateTime.Now;
        }
    }

    public static void UIOpen()
    {
        instance.M_UIOpen();
    }

    public void M_UIOpen()
    {
        soundRecordUI.SetActive(true);
        nowSelect = 0;
        isOpen = true;
        CloseAllSelect();
        ChangeSelectFrame(nowSelect);
    }

    public static void UIClose()
    {
        instance.M_UIClose();
    }

    public void M_UIClose()
    {
        soundRecordUI.SetActive(false);
        isOpen = false;
    }

    public static void S_StartRecord()
    {
        instance.StartRecord();
    }

    /// <summary>
    /// Each call flips micSwitch, so the same method starts recording and, on the next call, stops
    /// and sends.
    /// </summary>
    public void StartRecord()
    {
        if (micSwitch)
        {
            micSwitch = false;
            StopRecording();
            recordAnimObj.SetActive(false);
        }
        else
        {
            micSwitch = true;
            RegisterAudio();
            recordAnimObj.SetActive(true);
        }
    }

    private void RegisterAudio()
    {
        // Records without looping for at most 10 seconds at a requested 8000 Hz, so the clip holds
        // at most 10 seconds of samples.
        tragetAudioSource.clip = Microphone.Start(deviceName, false, 10, 8000);
        startTime = DateTime.Now;
    }

    private void StopRecording()
    {
        Microphone.End(deviceName);
        SaveAudio();
    }

    private void SaveAudio()
    {
        // Adds 0.05 s and caps the result at 10 s to match the clip length. For example, 3.2 s
        // becomes 3.25 s, which at 8000 Hz is 26000 frames; the min with clip.samples keeps the
        // count inside the clip.
        double TotalSeconds = (DateTime.Now - startTime).TotalMilliseconds / 1000;
        if (TotalSeconds < 9.95){
            TotalSeconds += 0.05;
        } else {
            TotalSeconds = 10;
        }

        float[] samples = new float[Math.Min((int)(TotalSeconds * tragetAudioSource.clip.frequency), tragetAudioSource.clip.samples) * tragetAudioSource.clip.channels];
        tragetAudioSource.clip.GetData(samples, 0);

        MicrophoneServer.SendLine(wav_encode_f(samples));
    }


    private void PlaySavedAudio(byte[] byteAudio)
    {
        lastBytes = byteAudio;
        float[] outputSamples = wav_decode_f(lastBytes);
        // Playback always builds a mono 8000 Hz clip, whatever channel count was recorded.
        playAudioSource.clip = AudioClip.Create("rec1", outputSamples.Length, 1, 8000, false);
        playAudioSource.clip.SetData(outputSamples, 0);
        playAudioSource.Play();
    }

    public static void S_PlayLastSavedAudio()
    {
        instance.PlayLastSavedAudio();
    }

    public void PlayLastSavedAudio()
    {
        if (lastBytes.Length > 0)
        {
            PlaySavedAudio(lastBytes);
        }
    }

	/// <summary>
	/// Run-length coding on 16-bit samples. Each sample keeps its upper 14 bits, and the low two
	/// bits of its low byte become a tag: 3 means a single sample, 1 or 2 means that many following
	/// near-equal samples, and 0 means the count is in an extra third byte. "Near-equal" means
	/// within max_diff of buf[i], looking ahead at most 249 samples. Example with max_diff 0.035
	/// and [0.5, 0.51, 0.52, 0.9]: index 0 finds two close neighbours, writes 16383 tagged 2 and
	/// skips to index 3; 0.9 has no neighbour and is written tagged 3.
	/// </summary>
	public static byte[] wav_encode_f(float[] buf,float max_diff=0.035f){
		int i ;
		int j;

		float diff;
		float avg;
		float max;
		float min;

		int fn = 0;
		int num = 0;
		int p = 0;

		byte[] buf_o;
		int tmp;

		// Two bytes per input sample is the largest output, since a run takes at most three bytes
		// for two or more samples; the buffer is trimmed to p at the end.
		buf_o = new byte[buf.Length*2]; 

		for(i=0;i<buf.Length;i++){
			avg = buf[i];
			tmp = 0;
			max = min = diff = avg;
			for(j=1;j<250;j++){
				if(i+j<buf.Length){
					diff = buf[i]-buf[i+j];
				}else{
					// Past the end of the buffer, diff is forced just outside the limit so the run
					// stops there.
					diff =  max_diff + 0.0001f;
				}
				
				if((diff < max_diff) && (diff > -max_diff)){
					tmp++;
					avg+=buf[j];
					if(min > buf[i+j]){
						min = buf[i+j];
					}else if(max < buf[i+j]){
						max = buf[i+j];
					}
				}else{
					break;
				}
			}
			if(tmp>0){
				avg/=tmp+1;
				short freq_buf = (short)(buf[i]*32767);
				fn+= tmp;
				
				byte[] freq_buf_o = BitConverter.GetBytes(freq_buf);
				if(tmp<=2){
					buf_o[p]   = (byte)((freq_buf_o[0] & 0b_1111_1100) | tmp);
					buf_o[p+1] =  freq_buf_o[1];
					p+=2;
				}else{
					buf_o[p]   = (byte)((freq_buf_o[0] & 0b_1111_1100) | 0);
					buf_o[p+1] =  freq_buf_o[1];
					buf_o[p+2] =  (byte)tmp;
					p+=3;
				}
				num++;
				
				if(i >= 100000){
					tmp = 0;
				}
				// Skips the samples the run covers; beyond index 100000 runs are still written but
				// no samples are skipped.
				i+= tmp;
				tmp= 0;
			}else{
				byte[] freq_buf_o = BitConverter.GetBytes((short)(32767.5f * buf[i]));
				buf_o[p]   = (byte)(freq_buf_o[0] | 0b_0000_0011);
				buf_o[p+1] = freq_buf_o[1];
				p+=2;
			} 
		}
		Array.Resize(ref buf_o,p);
		return buf_o;
	}

	/// <summary>
	/// Reverses wav_encode_f by reading the tag in the low two bits of each byte pair. Tag 0 takes
	/// three bytes and writes the value plus the count from the third byte as copies; tags 1 and 2
	/// write two or three copies; tag 3 writes one sample. Values are divided by 32767.5, so about
	/// −1 to 1. The output array is sized far beyond any reachable length and then trimmed to p.
	/// </summary>
	public static float[] wav_decode_f(byte[] buf){
		float[] freq_buf = new float[buf.Length*334];
		int i = 0;
		int p = 0;
		int j = 0;

		for(i = 0;i<buf.Length;i++){
			if(i>freq_buf.Length || i + 1 >= buf.Length){
				break;
			}
			switch(buf[i] & (byte)0b00000011){
				case 0:
					// A tag-0 entry without its count byte ends decoding.
					if (i + 2 >= buf.Length) {
						i = buf.Length;
						break;
					}
					Int16 tmp16 = (BitConverter.ToInt16(buf, i));
					freq_buf[p] = (tmp16 /32767.5f);
					for (j = 1; j <=  buf[i+2]; j++) {
						freq_buf[p+j] = freq_buf[p];
					}
					
					p+= buf[i+2] + 1;
					// Together with the loop's i++, tag 0 consumes three bytes; the other tags
					// consume two.
					i+=2;
					break;
				case 1:
					tmp16 = (BitConverter.ToInt16(buf, i));
					freq_buf[p+1] = freq_buf[p] = (tmp16 /32767.5f);
					p+=2;
					i+=1;
					break;
				case 2:
					tmp16 = (BitConverter.ToInt16(buf, i));
					freq_buf[p+2] = freq_buf[p+1] = freq_buf[p] = (tmp16 / 32767.5f);
					p+=3;
					i+=1;
					break;
				case 3:
					tmp16 = (BitConverter.ToInt16(buf, i));
					freq_buf[p] = (tmp16 / 32767.5f);
					p+=1;
					i++;
					break;
				default :
					break;
			}
		}
		Array.Resize(ref freq_buf,p);
		return freq_buf;
	}

    /// <summary>
    /// Acts as "stop" while recording; otherwise it opens the menu if it is closed.
    /// </summary>
    public void SendRight()
    {
        Game.PlayAudio(AudioName.Bluetooth_SW);
        if (micSwitch)
        {
            StartRecord();
        }
        else
        {
            if (!isOpen)
            {
                M_UIOpen();
            }
        }
    }

    public void SendLeft()
    {
        if (!isOpen) return;
        Game.PlayAudio(AudioName.Bluetooth_Back);
        if (micSwitch)
        {
            StartRecord();
        }
        else
        {
            soundRecordUI.SetActive(false);
            isOpen = false;
        }
    }

    public void SendUp()
    {
        if (!isOpen) return;
        Game.PlayAudio(AudioName.Bluetooth_SW);
        if (micSwitch)
        {
            StartRecord();
        }
        else
        {
            // Only two items exist, so up and down both wrap between 0 and 1.
            nowSelect--;
            if (nowSelect < 0)
            {
                nowSelect = 1;
            }
            CloseAllSelect();
            ChangeSelectFrame(nowSelect);
        }
    }

    public void SendDown()
    {
        if (!isOpen) return;
        Game.PlayAudio(AudioName.Bluetooth_SW);
        if (micSwitch)
        {
            StartRecord();
        }
        else
        {
            nowSelect++;
            if (nowSelect > 1)
            {
                nowSelect = 0;
            }
            CloseAllSelect();
            ChangeSelectFrame(nowSelect);
        }
    }

    private void CloseAllSelect()
    {
        // Assumes items and unselectSprites line up by index and that each item's parent has a
        // child named Text.
        for (int i = 0; i < items.Length; i++)
        {
            items[i].sprite = unselectSprites[i];
            items[i].transform.parent.Find("Text").GetComponent<Text>().color = Color.white;
        }
    }

    /// <summary>
    /// Tapping the item that is already selected confirms it through SendOk, which still requires
    /// the menu to be open.
    /// </summary>
    public void OnTouchSelect(int p_select)
    {
        if (micSwitch)
        {
            StartRecord();
            return;
        }
        if (nowSelect != p_select)
        {
            nowSelect = p_select;
            CloseAllSelect();
            ChangeSelectFrame(nowSelect);                        
        }
        else
        {
            SendOk();
        }
    }

    private void ChangeSelectFrame(int p_select)
    {
        items[p_select].sprite = selectSprites[p_select];
        items[p_select].transform.parent.Find("Text").GetComponent<Text>().color = new Color32(113, 255, 255, 255);
    }

    public void SendOk()
    {
        if (!isOpen) return;
        Game.PlayAudio(AudioName.Bluetooth_OK);
        if (micSwitch)
        {
            StartRecord();
        }
        else
        {
            // Item 0 starts recording; item 1 replays the last received message.
            switch (nowSelect)
            {
                case 0:
                    StartRecord();
                    break;
                case 1:
                    PlayLastSavedAudio();
                    break;
            }
        }
    }
}
