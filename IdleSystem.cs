/*
 * Returns the app to the menu scene after a stretch with no input, but only while
 * GlobalData.IsBusiness is true. Update collects frame time into tempTime and, once it passes one
 * second, moves it into idleTime and checks the limit. A key press, or a call to AnyKeyExecute,
 * clears the count. isBackToMenu stops further counting after a scene change until the next input.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class IdleSystem : MonoBehaviour {
    public static IdleSystem instance;

    private float idleTime = 0;
    private float tempTime = 0;
    public volatile bool isBackToMenu;

    private float invokeOfTime = 1;//invoke每次叫的時間

    // 專門給Menu中會需要停用新建的場景除外
	private string[] especiallySceneName = new string[] { "OI", "CountUp", "Cricket", "GameManager_resource" };

	void Awake () {
		instance = this;
    }

	void Start () {
	}
	
	void Update () {

        if(GlobalData.IsBusiness)
        {
            if (Input.anyKey)
            {
                if (isBackToMenu)
                {
                    isBackToMenu = false;
                    tempTime = 0;
                }

                ClearIdleTime();
            }

            if (isBackToMenu == true)
                return;
            
            // Example: frames of 0.4 s give tempTime 0.4, 0.8 and 1.2. The next frame adds 1.2 to
            // idleTime and resets tempTime, without adding that frame's own time.
            if (tempTime > invokeOfTime)
            {
                AddIdleTime();
                // isIdleTimeMax runs first and resets idleTime whenever it returns true. In the
                // excepted scenes the count therefore starts over instead of changing scene.
                if (isIdleTimeMax() && !IsEspeciallyScene())
                    ChangeToMenuScene();

                tempTime = 0;
            }
            else
            {
                tempTime += Time.deltaTime;
            }
        }
	}

    public void AnyKeyExecute()
    {
        if (isBackToMenu)
        {
            isBackToMenu = false;
            tempTime = 0;
        }

        ClearIdleTime();
    }

	//是否時間已經到達最大值
	private bool isIdleTimeMax(){
        float MaxIdleTime = 0;

        if (SceneManager.GetActiveScene().name == "NewMenu2D")
        {
            GameSettingDatas gameSettingDatas = GameSettingDatas.GetInstance();
            // IdleTimeNumber is multiplied by 60 so it reads as minutes against idle seconds.
            MaxIdleTime = gameSettingDatas.IdleTimeNumber * 60;
        }
        else
        {
            MaxIdleTime = GlobalData.MAXIDLETIME_NOTMENU * 60;
        }

		if(idleTime > MaxIdleTime)
        {
            idleTime = 0;
            return true;
		}
        else
        {
            return false;
        }
	}

	// 增加時間
	private void AddIdleTime()
	{
		idleTime += tempTime;
    }

	// 換場景
	private void ChangeToMenuScene()
    {
        // Set before loading so Update stops counting until input clears it.
        isBackToMenu = true;

        Message.ClearRecv();

		Game.LoadLevel(SceneMenu.Menu);
	}

	/// <summary>
	/// 清除閒置時間
	/// </summary>
	public void ClearIdleTime()
	{
		idleTime = 0;
	}
    private bool IsEspeciallyScene()
    {
        string activeSceneName = Application.loadedLevelName;

        for (int i = 0; i < especiallySceneName.Length; i++)
        {
            if (activeSceneName == especiallySceneName[i])
            {
                return true;
            }
        }

        return false;
    }
}
