/*
 * Shows leaderboard popups built from the "Prefabs/DailyRankings" resource, parented under
 * PopupManager so they fit its frame. ShowAll walks every DailyRankingsType, skips empty boards
 * and shows each of the others for GlobalData.RANKINGS_PER_SHOW_TIME seconds before destroying the
 * popup. Show displays a single board and leaves the popup open. Both create the popup on demand
 * through the static instance. LateUpdate closes it early when the idle system is not in its
 * back-to-menu state while a sequence is running.
 */
using System.Collections;

using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class DailyRankings : MonoBehaviour {

	/// <summary>
	/// 自己
	/// </summary>
	public static DailyRankings instance = null;

	/// <summary>
	/// 可在此GameObject底下建立GameObject當作容器顯示物件
	/// </summary>
	[SerializeField]
	private GameObject[] dailyRankingsItems;

	/// <summary>
	/// 名稱
	/// </summary>
	[SerializeField]
	private Text DailyRankingsName;
	/// <summary>
	/// 排行時間
	/// </summary>
	[SerializeField]
	private Text DailyRankingsTime;

	private Transform popupManager;

    /// <summary>
    /// Static flag set for the length of an IE_ShowAll sequence and cleared at its end or by
    /// M_Close. LateUpdate reads it to decide whether to close.
    /// </summary>
    public static bool IsShowing = false;

	/// <summary>
	/// Holds the most recently fetched board and is reassigned both by the ShowAll loop and by
	/// SetDailyRankings_Data.
	/// </summary>
	private List<DailyRankingsData.DailyRankingsData_one> _targetList = null;

    private IdleSystem idleSystem;

    void Awake()
    {
        instance = this;
        // An object named PopupManager must exist when this wakes. GameObject.Find returns null
        // otherwise, and reading .transform then throws.
        popupManager = GameObject.Find("PopupManager").transform;
    }

    void Start () {
        // LateUpdate dereferences idleSystem every frame, so "initObject" must exist and carry an
        // IdleSystem component.
        idleSystem = GameObject.Find("initObject").GetComponent<IdleSystem>();
	}
	
	// Update is called once per frame
	void Update () {
	}

    void LateUpdate()
    {
        if(!idleSystem.isBackToMenu && IsShowing)
        {
            print("關閉每日排行");
            M_Close();
        }
    }

	/// <summary>
	/// 建立DailyRankings的Prefab
	/// </summary>
	public static void CreateDailyRankings () {
		GameObject t_DailyRankings = Instantiate (Resources.Load ("Prefabs/DailyRankings") as GameObject);
		// Any previous value of instance is replaced, so later static calls reach this new popup.
		instance = t_DailyRankings.GetComponent<DailyRankings>();
		t_DailyRankings.name = "DailyRankings";

		instance.SetParent ();
	}

	/// <summary>
	/// 將所建立出來的prefab指定為popupManager的子物件，以滿足4:3的框框內顯示，不至於變形
	/// </summary>
	void SetParent(){

		int t_popupChildCount;
		// The child count is read before reparenting, so it becomes the new last index. For
		// example, with 3 existing popups the new one gets index 3 and is drawn above them.
		t_popupChildCount = popupManager.transform.childCount;
		instance.transform.SetParent (popupManager);
		instance.transform.SetSiblingIndex (t_popupChildCount);

		// SetParent keeps the world transform by default, so size delta, scale and anchored
		// position are reset to take the layout from popupManager.
		instance.GetComponent<RectTransform> ().sizeDelta = new Vector2 (0, 0);
		instance.transform.localScale = new Vector3 (1, 1, 1);
		instance.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, 0);
	}

	/// <summary>
	/// 顯示所有前一週排行
	/// </summary>
	public static void ShowAll (string p_time) {

		if (instance == null) {
			CreateDailyRankings ();

		}

		instance.M_ShowAll (p_time);
    }

    void M_ShowAll(string p_time)
    {
        StartCoroutine(IE_ShowAll(p_time));
    }

    IEnumerator IE_ShowAll(string p_time)
    {
        IsShowing = true;
        // Each index is cast back to DailyRankingsType, so this walk relies on the enum's values
        // running 0, 1, 2 and so on in declaration order.
        for (int i = 0; i < Enum.GetNames(typeof(DailyRankingsType)).Length; i++)
        {
            _targetList = GetTargetList((DailyRankingsType)i, p_time);

            // Boards with no entries are skipped without any wait.
            if (_targetList.Count < 1)
            {
                continue;
            }

            M_Show((DailyRankingsType)i, p_time);
            yield return new WaitForSeconds(GlobalData.RANKINGS_PER_SHOW_TIME);

        }
        IsShowing = false;

     
        // The popup is destroyed after the last board. Unity then treats instance as equal to
        // null, so the next ShowAll or Show builds a fresh popup.
        Destroy(this.gameObject);
    }

    /// <summary>
    /// 參數排行類別，顯示該項排行
    /// </summary>
    /// <param name="p_type">P_type.</param>
    /// <param name="p_time">P_time.</param>
    public static void Show (DailyRankingsType p_type, string p_time) {

		if (instance == null) {
			CreateDailyRankings ();
		}

		instance.M_Show (p_type, p_time);


	}

	void M_Show(DailyRankingsType p_type, string p_time){

		// Called alone through Show, this neither sets IsShowing nor schedules any destruction.
		SetDailyRankings_Time (p_time);
		SetDailyRankings_Name (p_type);
		SetDailyRankings_Data (p_type, p_time);


	}

	/// <summary>
	/// 設定 : 排行時間
	/// </summary>
	/// <param name="p_time"> P_time.</param>
	void SetDailyRankings_Time (string p_time) {

		// DateTime.Parse throws a FormatException for text it cannot read. DailyRankingsSystem
		// builds dates in yyyy-MM-dd form, for example "2015-08-10".
		DateTime t_time = DateTime.Parse (p_time);

		// The localized format string for "Rankings_LastTime" receives the year, month and day as
		// {0}, {1} and {2}.
		DailyRankingsTime.text = string.Format(ScriptLocalization.Get("Rankings_LastTime"),t_time.Year,t_time.Month,t_time.Day);
	}

	/// <summary>
	/// 設定 : 排行名稱
	/// </summary>
	/// <param name="p_type"> P_type.</param>
	void SetDailyRankings_Name (DailyRankingsType p_type) {
		// The enum member's name is shown exactly as declared, without localization.
		DailyRankingsName.text = p_type.ToString ();
    }

	/// <summary>
	/// 週排行榜資料設定
	/// </summary>
	/// <param name="p_type"> 排行類別.</param>
	void SetDailyRankings_Data (DailyRankingsType p_type, string p_time) {

		DailyRankingsData m_rankingsData = new DailyRankingsData(p_time);
		_targetList = GetTargetList (p_type, p_time);

		// Exactly ten rows are filled, so dailyRankingsItems needs at least ten entries. With 4
		// entries, rows 0 to 3 are shown and rows 4 to 9 are hidden; entries past the tenth never
		// appear.
		for (int ii = 0; ii < 10; ++ii) {
				if (ii >= _targetList.Count)
				{
					dailyRankingsItems[ii].SetActive(false);
					continue;
				}
				else
				{
					dailyRankingsItems[ii].SetActive(true);
				}
                // A null or empty country hides the flag; otherwise the flag image comes from
                // GameParams.GetLocationTexture.
                if (string.IsNullOrEmpty(_targetList[ii].Country))
                {
                    dailyRankingsItems[ii].transform.Find("Country").gameObject.SetActive(false);
                }
                else{
                    dailyRankingsItems[ii].transform.Find("Country").gameObject.SetActive(true);
                    dailyRankingsItems[ii].transform.Find("Country").GetComponent<RawImage>().texture = GameParams.GetLocationTexture(_targetList[ii].Country);
                }
                // The shown rank is the list position plus one, so the ranking order is exactly
                // the order in which the list arrives.
                dailyRankingsItems[ii].transform.Find("Rank/Text").GetComponent<Text>().text = (ii + 1).ToString();
                dailyRankingsItems[ii].transform.Find("Rank/RawImage").gameObject.SetActive(false);
				dailyRankingsItems[ii].transform.Find("Name").GetComponent<Text>().text = _targetList[ii].userName;
				dailyRankingsItems[ii].transform.Find("Score").GetComponent<Text>().text = _targetList[ii].score.ToString();
			}
		
	}


	List<DailyRankingsData.DailyRankingsData_one> GetTargetList (DailyRankingsType p_type, string p_time) {
		// Each call builds a new DailyRankingsData for the given date. Any type without its own
		// case falls back to the hatTrick board.
		DailyRankingsData m_rankingsData = new DailyRankingsData(p_time);
		switch (p_type) {
		case DailyRankingsType.hatTrick:
			return m_rankingsData.dailyRankingsAllData.hatTrick_Rankings;
		case DailyRankingsType.Three_InThe_Black:
			return m_rankingsData.dailyRankingsAllData.Three_InThe_Black_Rankings;
		case DailyRankingsType.Three_InThe_Bed:
			return m_rankingsData.dailyRankingsAllData.Three_InThe_Bed_kRankings;
		case DailyRankingsType.WhitHorse:
			return m_rankingsData.dailyRankingsAllData.WhitHorse_Rankings;
		case DailyRankingsType.Ton80:
			return m_rankingsData.dailyRankingsAllData.Ton80_Rankings;
		case DailyRankingsType.CountUp:
			return m_rankingsData.dailyRankingsAllData.CountUp_Rankings;
		case DailyRankingsType.Sniper:
			return m_rankingsData.dailyRankingsAllData.Sniper_Rankings;
		default:
			return m_rankingsData.dailyRankingsAllData.hatTrick_Rankings;
		}
	
	}
    /// <summary>
    /// 關閉週排行
    /// </summary>
    public static void Close()
    {
        // Does nothing when no popup exists.
        if (instance == null)
        {
            return;
        }

        instance.M_Close();
    }

    public void M_Close()
    {
        IsShowing = false;
        // This destroys the object behind the static instance, not necessarily this component's
        // own. Unity stops coroutines on a destroyed object, so an interrupted IE_ShowAll never
        // reaches its own cleanup, which is why IsShowing is cleared here first.
        Destroy(instance.gameObject);
    }
}
