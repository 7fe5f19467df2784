/*
 * Manages the member login panel: one tag button per player slot, a login form or info panel for
 * the selected slot, password login with retries, automatic login from saved data at Start, QR
 * code login by polling, and logout. Login state is shared through the static PlayerInfoPool lists
 * (accounts, tokens, infos, logo sprites) and a LoginData record saved under "LoginData". Both are
 * indexed by the same player slot number. A successful login appends a slot at playerAmount - 1,
 * and ShowCurrentTag redraws the tags and panels from the pool.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using I2.Loc;
using MileRia.Assets.Script.Init.Network;
using I2.Loc.SimpleJSON;
using System;
using System.Collections.Generic;


public class NewMenu2D_Member : MonoBehaviour, CustomEventRecver
{
    public GameObject m_login;
    public GameObject m_info;

    NewMenu2D_MemberLogin m_loginscript;
    NewMenu2D_MemberInfo m_infoscript;

    public int m_currenttag;
    public GameObject[] m_platertags;

    /// <summary>
    /// Indexed by tag position in ShowCurrentTag, with one entry for each of four slots. The bright
    /// color marks the selected tag and the dim color marks the rest.
    /// </summary>
    Color[] m_playerColorFade = { new Color(0.6f, 0.6f, 0.0f), new Color(0.6f, 0.0f, 0.0f), new Color(0.0f, 0.6f, 0.0f), new Color(0.0f, 0.0f, 0.6f) };
    Color[] m_playerColorLight = { new Color(1.0f, 1.0f, 0.0f), new Color(1.0f, 0.0f, 0.0f), new Color(0.0f, 1.0f, 0.0f), new Color(0.0f, 0.0f, 1.0f) };

    public static int TYPE_LOGIN = 0x0400;//Custom事件的類型-玩家登入
    public static int TYPE_LOGOUT = 0x0400;//Custom事件的類型-玩家登出
    /// <summary>
    /// Counts automatic MemberLogin coroutines still running. The one that brings it to zero hides
    /// the loading overlay.
    /// </summary>
    int autologinCount = 0;

    public GameObject c_qrlogin;

    bool loginState;
    /// <summary>
    /// QRActions(0) clears this to stop the QRLogin loops at their next check. m_handcheckflag
    /// becomes 1 when QRActions(1) reports the user confirmed during the timeout wait.
    /// </summary>
    private bool m_qrloginflag = false;
    private int m_handcheckflag = 0;
    private Coroutine m_qrcoroutine;

    bool displayMessage;

    int playerKey;



    /// <summary>
    /// Registers this object as the login form's event receiver before starting automatic login, so
    /// the form's TYPE_LOGIN events arrive at OnCustomEvent.
    /// </summary>
    void Start()
    {
        m_loginscript = m_login.GetComponent<NewMenu2D_MemberLogin>();
        m_infoscript = m_info.GetComponent<NewMenu2D_MemberInfo>();
        m_loginscript.SetCustomEventRecver(this);
        m_currenttag = 0;
        StartCoroutine(AutoLoginCheck());
    }
    void Update()
    {


    }

    public void init()
    {
        m_currenttag = 0;
        ShowCurrentTag();
    }

    /// <summary>
    /// For TYPE_LOGIN, param[0] is the account and param[1] the password. An account already in
    /// loginedAccounts is refused with a hint and no request is sent.
    /// </summary>
    public void OnCustomEvent(int type, string[] param)//實作CustomEventRecver的事件的物件
    {
        if (type == TYPE_LOGIN)
        {
            for (int i = 0; i < PlayerInfoPool.loginedAccounts.Count; i++)
            {
                if (param[0].CompareTo(PlayerInfoPool.loginedAccounts[i]) == 0)
                {
                    PopupSystem.DisplayHintMessage(
                        "This account had been login.",
                        null);
                    return;
                }
            }

            StartCoroutine(MemberLogin(param[0], param[1]));
        }
    }

    public void ShowCurrentTag()
    {
        for (int i = 0; i < m_platertags.Length; i++)
        {
            // Shows tags 0 through playerAmount, which is one per logged-in player plus one empty
            // slot. For example, with playerAmount 2, tags 0, 1 and 2 are shown and the rest are
            // hidden.
            if (i > PlayerInfoPool.playerAmount)//目前有幾個玩家下面有幾個BUTTON，但用來提醒可以登入的 + 號除外
            {
                m_platertags[i].SetActive(false);
            }
            else
            {
                m_platertags[i].SetActive(true);

                Color maincolor = Color.gray;
                if (i == m_currenttag)
                {
                    maincolor = m_playerColorLight[i];
                }
                else
                {
                    maincolor = m_playerColorFade[i];
                }
                m_platertags[i].GetComponent<Image>().color = maincolor;

                // Logged-in slots show the nickname and hide child 1. The extra empty slot clears
                // the text and shows child 1.
                if (PlayerInfoPool.playerAmount > i)
                {
                    if (i == m_currenttag)
                    {
                        // Only the selected slot fills the info panel, with its nation flag
                        // texture turned into a sprite.
                        Texture headflag = GameParams.GetLocationTexture(PlayerInfoPool.GetInfo(i, "nation"));

                        var sprite = Sprite.Create(headflag as Texture2D, new Rect(0.0f, 0.0f, headflag.width, headflag.height), new Vector2(0, 0));

                        m_infoscript.SetPlayerData(PlayerInfoPool.loginedAccounts[i]
                            , PlayerInfoPool.GetInfo(i, "nickname")//昵称
                            , PlayerInfoPool.GetInfo(i, "rank", "average")
                            , sprite//旗幟
                            , PlayerInfoPool.logoSprites[i]
                            , PlayerInfoPool.GetInfo(i, "rank", "2")
                            , PlayerInfoPool.GetInfo(i, "rank", "3")
                        );
                    }
                    m_platertags[i].transform.GetChild(0).GetComponent<Text>().text = PlayerInfoPool.GetInfo(i, "nickname");
                    m_platertags[i].transform.GetChild(1).gameObject.SetActive(false);
                }
                else
                {
                    m_platertags[i].transform.GetChild(0).GetComponent<Text>().text = " ";
                    m_platertags[i].transform.GetChild(1).gameObject.SetActive(true);
                }
            }
        }

        // The info panel is shown when the selected tag belongs to a logged-in player, and the
        // login form is shown otherwise.
        if (m_currenttag < PlayerInfoPool.playerAmount)
        {
            m_login.SetActive(false);
            m_info.SetActive(true);
            Sprite headpic = PlayerInfoPool.logoSprites[m_currenttag];
            string flagname = PlayerInfoPool.GetInfo(m_currenttag, "nation");
            m_infoscript.SetPlayerData(m_currenttag);
        }
        else
        {
            m_login.SetActive(true);
            m_info.SetActive(false);
        }
    }
    /// <summary>
    /// Rebuilds m_platertags from the children of "Tags" in child order. The array needs at least
    /// as many entries as there are children.
    /// </summary>
    public void RefreshPosition()
    {
        GameObject tags = transform.Find("Tags").gameObject;
        int childcount = tags.transform.childCount;
        for (int i = 0; i < childcount; i++)
        {
            m_platertags[i] = tags.transform.GetChild(i).gameObject;
        }
    }

    public void OnBtnLogout()
    {
        MemberLogout(m_currenttag);
    }
    /// <summary>
    /// Removes the slot from the pool and from the saved LoginData at the same index, so both stay
    /// aligned. An index at or past playerAmount only redraws.
    /// </summary>
    public void MemberLogout(int loc)
    {
        if (loc < PlayerInfoPool.playerAmount)
        {


            PlayerInfoPool.RemoveInfo(loc);

            DataSaver ds = new DataSaver("LoginData");
            LoginData ld = (LoginData)ds.Load();
            if (ld == null)
            {
                ld = new LoginData();
            }
            if (ld.Count > loc)
                ld.Remove(loc);
            ds.Save(ld);
        }
        ShowCurrentTag();
    }

    /// <summary>
    /// Logs in by account and password. On success it fills a new pool slot, saves it, fetches
    /// effects and the logo, and updates the panel. Automatic logins show no hint messages and
    /// count down autologinCount.
    /// </summary>
    IEnumerator MemberLogin(string account, string password, bool isautologin = false)
    {
        if (!isautologin)
            PopupSystem.LoadingEnable();
        yield return null;

        // Stops here if the account is already logged in.
        for (int i = 0; i < PlayerInfoPool.playerAmount; i++)
        {
            if (PlayerInfoPool.loginedAccounts[i].CompareTo(account) == 0)
            {
                yield break;
            }
        }
        #region[ 處理會員登入 ]


        string md = password;

        string res = string.Empty;
        const int frettime = 8;
        int cplayer = 0;

        // Tries up to 10 times. A null reply is treated as a network error and retried after one
        // second, and any non-null reply ends the loop.
        for (int i = 0; i < 10; i++)
        {
            res = API.LoginMember(account, md, frettime);
            if (res == null)
            {
                //發生網路錯誤，重試
                yield return new WaitForSeconds(1);
            }
            else
            {
                if (res.Length < 3)
                {
                    Debug.Log("[Member Login error]");
                }
                else
                {
                    Debug.Log("[Member Login result]");
                }

                break;
            }
        }

        // After the loop, res is still null if all ten tries failed, or empty if the server
        // replied with nothing. Either way it is a failed login.
        if (string.IsNullOrEmpty(res))
        {   //伺服器回覆登入失敗
            if (!isautologin)
                PopupSystem.DisplayHintMessage(
                   GameParams.GetLocalString("Login_LoginFail"),
                   null);
        }
        else
        {   //伺服器有回覆json
            JSONNode resjson = JSON.Parse(res);
            string Error = resjson == null ? null : (string)resjson["error_msg"];

            if (resjson == null)
            {
                if (!isautologin)
                    PopupSystem.DisplayHintMessage(
                        GameParams.GetLocalString("Login_LoginFail"),
                        null);
            }
            else if (Error == "email_not_active")
            {
                if (!isautologin)
                    PopupSystem.DisplayHintMessage(
                        ScriptLocalization.Get("Login_Email_Error_not_active"),
                        null, 80);
            }
            else if (Error == "email_forbidden")
            {
                if (!isautologin)
                    PopupSystem.DisplayHintMessage(
                        ScriptLocalization.Get("Login_Email_Error_forbidden"),
                        null, 80);
            }
            else if (string.IsNullOrEmpty(resjson["member_login"]["is_locked"].Value) ||
                resjson["member_login"]["is_locked"].Value.CompareTo("true") == 0)
            {   //error_msg or is_locked有出現錯誤
                if (!isautologin)
                    PopupSystem.DisplayHintMessage(
                        GameParams.GetLocalString("Login_LoginFail"),
                        null);
            }
            else
            {
                string token = APICore.ToJavaToken(resjson["game_token"].Value);//WEB的TOKEN轉JAVA

                // AddPlayerInfo appends, so the new slot is playerAmount - 1. For example, with
                // two players already logged in, the new player's slot is 2.
                PlayerInfoPool.AddPlayerInfo(account, password);
                cplayer = PlayerInfoPool.playerAmount - 1;//cplayer = current player , 
                PlayerInfoPool.tokens[cplayer] = token;
                PlayerInfoPool.playerInfos[cplayer] = resjson["member_login"];
                //此玩家的手上的效果個人特效
                PlayerInfoPool.playerCustomstr[cplayer] = resjson["member_login"]["fx"].ToString();

                // Writes the saved record at the same slot index as the pool. A record without
                // Code is replaced by a new one.
                DataSaver DS = new DataSaver("LoginData");
                LoginData LD = (LoginData)DS.Load();
                if (LD == null || LD.Code == null)
                    LD = new LoginData();
                LD.Account[cplayer] = account;
                LD.Password[cplayer] = password.Length;
                LD.Token[cplayer] = token;
                LD.Code[cplayer] = password;
                DS.Save(LD);

                //玩家的個人特效
                yield return StartCoroutine(GetPlayerFx(token, cplayer));
                //嘗試發送新版本需印獎勵
                StartCoroutine(IE_GetNewVersionVPoint(token));

                // The logo URL comes from the pool info just stored, so this download must follow
                // the assignment of playerInfos.
                WWW picdownload = new WWW(PlayerInfoPool.GetInfo(cplayer, "logo"));

                yield return picdownload;

                if (!isautologin)
                {
                    PopupSystem.DisplayHintMessage(
                        GameParams.GetLocalString("Login_LoginSuccess"),
                        null);
                    m_loginscript.ClearPlayerLoginInfo();
                    ShowCurrentTag();
                }
                Texture2D texture;
                // Uses the "p5" texture from Resources when the download reports an error or gives
                // no texture.
                if (string.IsNullOrEmpty(picdownload.error) && picdownload.texture != null)
                {
                    texture = picdownload.texture;
                }
                else
                {
                    texture = Resources.Load("p5") as Texture2D;
                }

                Rect textureRect = new Rect(0, 0, texture.width, texture.height);
                PlayerInfoPool.logoSprites[cplayer] = Sprite.Create(texture, textureRect, new Vector2(0, 0));
                if (m_currenttag == cplayer && !isautologin)
                {
                    m_infoscript.SetPlayerHeadPic(PlayerInfoPool.logoSprites[cplayer]);
                }
                WWW _www = new WWW(PlayerInfoPool.GetInfo(cplayer, "logo"));
            }
        }
        #endregion

        // Automatic logins share one loading overlay, which is hidden only by the last one to
        // finish. A manual login hides it at once.
        if (isautologin)
        {
            autologinCount--;
            if (autologinCount == 0)
            {
                PopupSystem.LoadingDisable();
                print("自動登入完成");
            }
        }
        if (!isautologin)
        {
            PopupSystem.LoadingDisable();
            print("登入完成 " + account);
        }
    }
    /// <summary>
    /// Posts the token with platform and version fields to the reward endpoint, logs the reply, and
    /// parses it when there is no error.
    /// </summary>
    IEnumerator IE_GetNewVersionVPoint(string p_token)
    {
        var _from = new WWWForm();
        _from.AddField("token", p_token);
        _from.AddField("platform", "mileria");
        _from.AddField("version", "01.61.11");
        var _www = new WWW(ServerIpControl.VersionVPoint_IP, _from);
        yield return _www;
        print("新版本更新獎勵 " + _www.text);
        if (string.IsNullOrEmpty(_www.error))
        {
            JSONNode resjson = JSON.Parse(_www.text);
            string Error = resjson["error"];
        }
    }

    IEnumerator GetPlayerFx(string p_token, int p_player)
    {
        string _res = null;
        bool isGetJson = false;
        // Sends the token converted with HexToASCII as a query parameter. The reply is stored in
        // customEffectJson for the given slot only when some JSON was obtained.
        var _www = new WWW(ServerIpControl.FxPersonal_IP + "?token=" +  p_token.HexToASCII());
        yield return _www;
        if (string.IsNullOrEmpty(_www.error))
        {
            _res = _www.text;
            isGetJson = true;
        }
        else
        {
            Debug.LogError("伺服器回傳錯誤 : " + _www.error);
        }
        // When DevelopMenu.formalFX is false, a fixed JSON string replaces whatever the server
        // returned, even after an error.
        if (!DevelopMenu.formalFX)
        {
            _res = "{\"personal\":[{\"fx\":\"fx_.vid.001\",\"type\":\"fx_.vid.bul\",\"expiry_date\":\"2018-12-28\",\"target\":\"\"},{\"fx\":\"fx_.vid.002\",\"type\":\"fx_.vid.bul\",\"expiry_date\":\"2018-12-28\",\"target\":\"gam.01g\"}],\"used\":[{\"fx\":\"fx_.vid.005\",\"type\":\"fx_.vid.bul\",\"target\":\"\",\"addtion\":\"MovieMerge\"},{\"fx\":\"fx_.vid.006\",\"type\":\"fx_.vid.dbl\",\"target\":\"\",\"addtion\":\"MovieMerge\"},{\"fx\":\"fx_.vid.007\",\"type\":\"fx_.vid.htk\",\"target\":\"\",\"addtion\":\"\"}]}";
            isGetJson = true;
        }
        print("Fx回傳 : " + _res);
        if (isGetJson)
        {
            PlayerInfoPool.customEffectJson[p_player] = _res;
        }

        yield return null;
    }

    /// <summary>
    /// Clicking the tag that is already selected does nothing.
    /// </summary>
    public void OnTagClicked(int loc)
    {
        if (loc != m_currenttag)
        {
            m_currenttag = loc;
            ShowCurrentTag();
        }
    }
    public void OnClose()
    {
        // Switches the canvas to world space so the panel can scale down to zero over half a
        // second.
        gameObject.GetComponent<Canvas>().renderMode = RenderMode.WorldSpace;
        iTween.ScaleTo(gameObject, iTween.Hash("x", 0, "y", 0, "z", 0, "time", 0.5f));
    }

    /// <summary>
    /// Clears the pool first when GlobalData.ReGetPlayersData is set. Saved logins are replayed
    /// only when no player is logged in, with one automatic MemberLogin for each entry that has
    /// both a code and an account.
    /// </summary>
    public IEnumerator AutoLoginCheck()
    {

        if (GlobalData.ReGetPlayersData)
        {
            GlobalData.ReGetPlayersData = false;
            PlayerInfoPool.ClearAll();
        }
        Debug.Log("Login");
        DataSaver DS = new DataSaver("LoginData");
        LoginData LD = (LoginData)DS.Load();

        if (LD == null)
            LD = new LoginData();
        if (LD.Count > 0 && PlayerInfoPool.playerAmount == 0)
        {
            for (int i = 0; i < LD.Count; i++)
            {
                Debug.Log("[Saved players]" + LD.Account[i]);
                Debug.Log("[Saved Password]" + LD.Password[i]);
            }

            PopupSystem.LoadingEnable();

            for (int i = 0; i < LD.Count; i++)
            {
                if ((LD.Code.Length > i) &&
                    !string.IsNullOrEmpty(LD.Code[i]) &&
                    !string.IsNullOrEmpty(LD.Account[i]))
                {
                    // Counted before each coroutine starts, so MemberLogin decrements the total of
                    // all launched logins.
                    autologinCount++;
                    StartCoroutine(MemberLogin(LD.Account[i], LD.Code[i], true));
                }
            }
        }

        yield return null;
    }

    #region Cellphone Login
    public void OnQROpen()
    {
        c_qrlogin.SetActive(true);

        OnQRLogin();
    }

    /// <summary>
    /// Shows a QR code holding a fresh hyphen-free GUID token and polls the server with that token
    /// until it reports a login. The loop exits whenever m_qrloginflag is cleared.
    /// </summary>
    IEnumerator QRLogin()
    {
        print("<color=brown><size=26>I----------I</size></color>");

        m_qrloginflag = true;
        yield return null;

        const float QRTimediv = 1f;                             //每次確認登入結果的間格
        const int QRLoopcount = 15;                             //判斷直接登入的次數
        const int AddWaitQRTime = 30;                           //額外等待狀態時間


        string gametoken = System.Guid.NewGuid().ToString().Replace("-", string.Empty);
        string showtoken = "CalsaTroQRLogin" + Time.time.ToString() + "=" + gametoken;
        Debug.Log("[showtoken] " + showtoken);

        //QR掃描處理
        c_qrlogin.GetComponent<QRLogin>().SetAction(QRActions);

        QRCodeShow(QRcodeGererator.GenerateQRCodeTexture(showtoken));
        //第一個判斷
        string res = API.LoginGameToken(gametoken, Game.GetMachine(), 10f);
        bool successflag = false;
        int qrcounter = 0;
        int qrres = 0;

        //先嘗試登入
        while (!successflag && qrcounter < QRLoopcount)
        {
            // In the first phase the server is polled every second while qrcounter stays below 15.
            // A -1 result waits five more seconds and adds 5, so a -1 at count 3 jumps to 8 and
            // leaves seven more polls.
            yield return new WaitForSeconds(QRTimediv);

            if (!m_qrloginflag)
            {     //cancel process
                yield break;
            }


            qrcounter++;
            res = API.LoginGameToken(gametoken, Game.GetMachine(), 10f);
            qrres = QRLoginJudge(res);

            if (qrres == 1)
            {
                successflag = true;
                QRCodeShow(null);
                Debug.Log("QRLogin OK.");
            }
            else if (qrres < 0)
            {
                yield return new WaitForSeconds(5);
                qrcounter += 5;
                Debug.Log("QRLogin wait.");
            }
        }

        // If the first phase fails, a timeout view is shown and the loop waits up to 30
        // half-second steps (15 seconds) for QRActions(1). After that confirmation, up to 10 more
        // polls follow.
        if (!successflag)
        {
            m_handcheckflag = 0;

            qrcounter = 0;
            c_qrlogin.GetComponent<QRLogin>().ShowTimeout();

            while (qrcounter < AddWaitQRTime && m_handcheckflag == 0)
            {
                qrcounter++;
                yield return new WaitForSeconds(0.5f);

                if (!m_qrloginflag)
                {     //cancel process
                    yield break;
                }
            }

            if (m_handcheckflag > 0)
            {   //真正掃描登入
                //第一個判斷
                res = API.LoginGameToken(gametoken, Game.GetMachine(), 10f);
                qrcounter = 0;
                while (!successflag && qrcounter < 10)
                {
                    yield return new WaitForSeconds(QRTimediv);

                    if (!m_qrloginflag)
                    {     //cancel process
                        yield break;
                    }

                    qrcounter++;
                    res = API.LoginGameToken(gametoken, Game.GetMachine(), 10f);
                    qrres = QRLoginJudge(res);

                    if (qrres == 1)
                    {
                        successflag = true;
                        QRCodeShow(null);
                    }
                    else if (qrres < 0)
                    {
                        yield return new WaitForSeconds(5);
                        qrcounter += 5;
                        Debug.Log("QRLogin wait.");
                    }
                }
            }
        }


        // On success, the last reply is passed to AddMember. AddMember has no yield return, so
        // StartCoroutine runs it to the end before the logo loop below.
        QRCodeShow(null);
        if (successflag)
        {//可以排除掉處理一次又一次的登入後處理
            StartCoroutine(AddMember(res, string.Empty, null));
        }
        // Downloads logos for logged-in slots that have a member_id but no sprite yet, and shows
        // each one in the info panel.
        for (int i = 0; i < PlayerInfoPool.playerCustomstr.Count; i++)
        {
            if (PlayerInfoPool.playerAmount != 0 && PlayerInfoPool.GetInfo(i, "member_id") != string.Empty && PlayerInfoPool.logoSprites[i] == null)
            {
                WWW picdownload = new WWW(PlayerInfoPool.GetInfo(i, "logo"));
                yield return picdownload;
                print("<size=20><color=brown>" + i + "</color></size>");
                Texture2D texture = picdownload.texture;
                Rect textureRect = new Rect(0, 0, texture.width, texture.height);
                PlayerInfoPool.logoSprites[i] = Sprite.Create(texture, textureRect, new Vector2(0, 0));
                m_infoscript.SetPlayerHeadPic(PlayerInfoPool.logoSprites[i]);
            }
        }
        ShowCurrentTag();

    }

    //顯示qr圖像
    void QRCodeShow(Texture2D showtexture = null)
    {
        // A null texture hides the QR panel, and any other texture shows it with that image.
        if (showtexture == null)
            c_qrlogin.SetActive(false);
        else
        {
            c_qrlogin.SetActive(true);
            c_qrlogin.GetComponent<QRLogin>().ShowQRImage(showtexture);
        }
    }

    public void OnQRLogin()
    {
        // Stops any running QR login first, so only one polling loop uses the flags at a time.
        if (m_qrcoroutine != null)
            StopCoroutine(m_qrcoroutine);
        m_qrcoroutine = StartCoroutine(QRLogin());
    }
    public void QRActions(int act)
    {
        // Act 0 cancels, hiding the panel and ending QRLogin at its next check. Act 1 reports the
        // user's confirmation during the timeout wait.
        if (act == 0)
        {
            c_qrlogin.SetActive(false);
            m_qrloginflag = false;
        }
        else if (act == 1)
        {
            m_handcheckflag = 1;
        }
    }



    //判斷玩家登入結果
    int QRLoginJudge(string resstr)
    {
        // Returns 0 for a null reply or one of five characters or fewer, 1 when the token value is
        // longer than 9 characters, and -1 for any other parsed reply.
        int reflag = 0;
        if (resstr != null && resstr.Length > 5)
        {
            JSONNode resjson = JSON.Parse(resstr);

            if (resjson["token"] != null && resjson["token"].Value != null && resjson["token"].Value.Length > 9)
                reflag = 1;
            else
                reflag = -1;
        }
        return reflag;
    }

    //For card
    public IEnumerator AddMember(string loginres, string cardnum, System.Action callback)
    {
        // A reply with an empty or short token, or a locked card, is refused. Sparring cards must
        // pass machine and shop checks, and an account already logged in is refused.
        JSONNode resjson = JSON.Parse(loginres);
        if (string.IsNullOrEmpty(resjson["token"].Value) || resjson["token"].ToString().Length < 9
            || resjson["card_login"]["is_locked"].Value.ToString().CompareTo("true") == 0)
        {
            ShowCardError();
            yield break;
        }
        else if (resjson["card_type"].Value.CompareTo("crd.spr") == 0)
        {
            if (!Card.CanSparring(Game.Player) || (int)Game.Type == 0x3E7)
            {
                ShowSparringCardError();//Show card can't use this machine
                loginState = false;
                yield break;
            }
            else if (!string.IsNullOrEmpty(Game.Conpany_name) && Game.Conpany_name != resjson["card_login"]["nickname"].ToString())
            {
                ShowSparringCardNoUseWithThisShopError();
                loginState = false;
                yield break;
            }
        }
        else if (PlayerInfoPool.loginedAccounts.IndexOf(resjson["card_login"]["account"].Value) > -1)
        {
            PopupSystem.DisplayHintMessage(
                        "Repeated Login",
                        null);
            loginState = false;
            yield break;
        }

        // Read before AddPlayerInfo appends, so it equals the new slot's index in the pool lists.
        int cplayer = PlayerInfoPool.playerAmount;
        PlayerInfoPool.AddPlayerInfo(resjson["card_login"]["account"].Value, "******");
        PlayerInfoPool.playerInfos[cplayer] = resjson["card_login"];
        PlayerInfoPool.webtokens[cplayer] = resjson["token"].Value;
        PlayerInfoPool.tokens[cplayer] = APICore.ToJavaToken(resjson["game_token"].Value);
        //此玩家的手上的效果個人特效
        PlayerInfoPool.playerCustomstr[cplayer] = resjson["card_login"]["fx"].ToString();
    }

    #region Display Message
    public void ShowCardError()
    {
        PopupSystem.DisplayHintMessage(ScriptLocalization.Get("CardLogin_txtNoCardID"), null, 80);
        // Each display helper sets displayMessage after showing its hint.
        displayMessage = true;
    }

    private void ShowSparringCardError()
    {
        PopupSystem.DisplayHintMessage(ScriptLocalization.Get("CardLogin_txtCanNotUseSparringCard"), null, 80);
        displayMessage = true;
    }
    private void ShowSparringCardNoUseWithThisShopError()
    {
        PopupSystem.DisplayHintMessage(ScriptLocalization.Get("CardLogin_txtCanNotUseSparringCardThisShop"), null, 80);
        displayMessage = true;
    }
    #endregion

    public GameObject QR_CalsaTroAPP;         //存放兩個推薦下載圖的UI
    private bool ui_QRVDartsAPPflag;         //判斷這兩張推薦下載有沒有開啟 return判斷
    public void UI_OnQRLogin()
    {
        // Shows the app download images and cancels QR login through QRActions(0).
        QR_CalsaTroAPP.SetActive(true);
        ui_QRVDartsAPPflag = true;
        QRActions(0);
    }
    public void UI_OnClosedQRLogin()
    {
        // Hides the download images, shows the QR panel again and restarts QR login with a new
        // token.
        c_qrlogin.SetActive(true);
        QR_CalsaTroAPP.SetActive(false);
        OnQRLogin();
        ui_QRVDartsAPPflag = false;
    }
    #endregion
}
