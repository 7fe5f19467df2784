/*
 * Runs the player info page: showing its edit buttons, uploading a new profile picture and
 * changing the current player's nickname on the member server. A picture change starts on the
 * bluetoothAndroid object; a coroutine then polls its upload status and, once it reports ready,
 * posts the image file and rebuilds the player's sprite from the same bytes. A nickname change is
 * validated locally and checked for availability. The member record is then fetched and written
 * back with a PUT that carries the new nickname along with the stored address, phone and nation.
 * All requests use the current player index from PlayerInfo and that player's token from
 * PlayerInfoPool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>PagePlayerInfo</summary>
public class PagePlayerInfo : PageBase
{
    public GameObject ChangeBtn;
    public GameObject ChangeBtnNickName;
    public GameObject SubPagePlayerNickName;
    public InputField nickname;

    protected override void Start()
    {
        base.Start();
        // The change buttons start hidden until SetPicChangeBtnStu is called with true.
        ChangeBtn.SetActive(false);
    }

    private void BtnReturn()
    {
        // The nickname sub-page is closed before leaving, so it is not still active when the page
        // is shown again.
        if (SubPagePlayerNickName.activeSelf)
        {
            SubPagePlayerNickName.SetActive(false);
        }
        UIManager.UI_MANAGER.ChangePage(UIManager.UI_MANAGER.LOGIN);
    }

    public void ChangeUserPic()
    {
        // The loading overlay stays on until the polling coroutine below ends.
        PopupSystem.LoadingEnable();
        GameObject.Find("/bluetoothObject").GetComponent<bluetoothAndroid>().SetUserPic();
        StartCoroutine(checkuploadpicstu());
    }

    private IEnumerator checkuploadpicstu()
    {
        // Polls every 5 seconds for at most 20 checks, about 100 seconds. Status 0 stops at once,
        // status 2 uploads and stops, and any other value keeps waiting.
        int tstu = 0;
        int tflag = 0;
        do
        {
            yield return new WaitForSeconds(5);
            tflag++;
            tstu = GameObject.Find("/bluetoothObject").GetComponent<bluetoothAndroid>().getUploadPicStu();
            
            if (tstu == 0)
            {
                break;
            }
            else if (tstu == 2)
            {
                string tpath = Application.persistentDataPath + "/logo.jpg";

                // The path from bluetoothAndroid replaces the persistent data path, so only its
                // logo.jpg is read.
                tpath = GameObject.Find("/bluetoothObject").GetComponent<bluetoothAndroid>().getUserFilePath() + "/logo.jpg";

                if (System.IO.File.Exists(tpath))
                {
                    WWWForm uploadform = new WWWForm();
                    byte[] tbytes = File.ReadAllBytes(tpath);

                    uploadform.AddBinaryData("photo", tbytes, "head.jpg", "image/png");
                    // The form carries the file as photo and the current player's member_id as id.
                    // The player's token goes into a header added to the form's own headers.
                    uploadform.AddField("id", PlayerInfoPool.GetInfo(PlayerInfo.getCurrentPlayer(), "member_id"));

                    Dictionary<string, string> theaders = uploadform.headers;
                    theaders.Add("WWW-Authenticate", PlayerInfoPool.tokens[PlayerInfo.getCurrentPlayer()]);

                    WWW picupload = new WWW(ServerIpControl.PICUPLOAD_IP, uploadform.data, theaders);
                    // Yields until the request finishes; the sprite below is built from the local
                    // bytes, not from the response.
                    yield return picupload;
                    
                    ShowLog(picupload.text);
                    string logopath = UIManager.UI_MANAGER.GetComponent<PlayerInfo>().GetJsonField(picupload.text, "filepath");
                    if (tbytes != null)
                    {
                        // LoadImage replaces the 100x100 placeholder size with the image's own
                        // size. The sprite covers the full texture, with its pivot at the
                        // bottom-left.
                        Texture2D tex2d = new Texture2D(100, 100);
                        tex2d.LoadImage(tbytes);
                        Rect rect = new Rect(0, 0, tex2d.width, tex2d.height);
                        PlayerInfoPool.logoSprites[PlayerInfo.getCurrentPlayer()] = Sprite.Create(tex2d, rect, new Vector2(0f, 0f));
                        UIManager.UI_MANAGER.GetComponent<PlayerInfo>().SetDisplayData(PlayerInfo.getCurrentPlayer());
                    }
                        
                        
                }
                else
                {
                    ShowLog("file not found: " + tpath);
                }
                break;
            }
        } while (tflag < 20);
        // Reached after a break or after the 20th check, so loading is turned off on both paths.
        PopupSystem.LoadingDisable();

    }
    public void ShowLog(string logstr)
    {
    }

    /// <summary>
    /// Shows or hides the picture and nickname change buttons together.
    /// </summary>
    public void SetPicChangeBtnStu(bool isactive)
    {
        ChangeBtn.SetActive(isactive);
        ChangeBtnNickName.SetActive(isactive);
    }
    //Download IMG
    public byte[] DownloadPicture(string picUrl) 
    {
        byte[] imgByte = null;
        System.Net.WebResponse response=null;
        System.IO.Stream stream=null;
        // Request timeout in milliseconds, 30 seconds.
        int timeout = 30000;

        try { 
            System.Net.HttpWebRequest theRequest = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(picUrl);
            
            if (timeout > 0)
            {
                theRequest.Timeout = timeout;
            }
            response = theRequest.GetResponse();
            stream = response.GetResponseStream();
            Debug.Log("[DownloadPicture] res:" + response.ToString() + " len:" + response.ContentLength.ToString());
            long expected = response.ContentLength;

            byte[] tempbytes = new byte[1024];
            int leng = 0, n=0;

            using (MemoryStream buffer = new MemoryStream())
            {
                do
                {
                    int toRead = 1000;
                    if (expected >= 0)
                    {
                        long remaining = expected - leng;
                        if (remaining <= 0)
                        {
                            break;
                        }
                        if (remaining < toRead)
                        {
                            toRead = (int)remaining;
                        }
                    }
                    n = stream.Read(tempbytes, 0, toRead);
                    if (n > 0)
                    {
                        buffer.Write(tempbytes, 0, n);
                    }
                    Debug.Log("[read stream]"+n.ToString());
                    leng = leng + n;
                } while (n > 0);

                imgByte = buffer.ToArray();
            }
        }
        finally
        {
              // The stream and the response are closed even when the request throws; the exception
              // still reaches the caller.
              if (stream != null) stream.Close();
              if (response != null) response.Close();
        }
        return imgByte;
    }

    public void onBtnGoChangeNickname() {
        // Fills the field with the current nickname before showing the sub-page.
        nickname.text = PlayerInfoPool.GetInfo(PlayerInfo.getCurrentPlayer(), "nickname");
        SubPagePlayerNickName.SetActive(true);
    }

    public void onBtnChangeNickname() {
        string nn = nickname.text;
        // The pattern allows 3 to 12 characters from a Chinese character range, digits, letters
        // and underscore, and the length check lowers the maximum to 11. For example, ab and any
        // 12-character name are both rejected.
        if (nn == null || !Regex.IsMatch(nn, "^[一-龥0-9a-zA-Z_]{3,12}$") || nn.Length > 11)
        {
            PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Popup_NickNameIllegal"));
        }
        else if (nn.CompareTo(PlayerInfoPool.GetInfo(PlayerInfo.getCurrentPlayer(), "nickname")) != 0)
        {
            // An unchanged nickname sends no request.
            StartCoroutine(setUserNickName(nn));
        }
        // The sub-page closes right away while any request continues in the coroutine.
        SubPagePlayerNickName.SetActive(false);
    }

    public IEnumerator setUserNickName(string nickname) {
        PopupSystem.LoadingEnable();
        // The host comes from the DARTS_SERVER environment variable, with a built-in fallback. A
        // reply of exactly true means the nickname is available.
        string turl = "http://" + (System.Environment.GetEnvironmentVariable("DARTS_SERVER") ?? "api.example:8080") + "/MemberPlatformWS/member/accessibility?field=nickname&value="+nickname;
        WWW nicknamecheck = new WWW(turl);
        yield return nicknamecheck;
        ShowLog("nicknamecheck:" + nicknamecheck.text);
        if (nicknamecheck.error == null)
        {

            if (nicknamecheck.text != null && nicknamecheck.text.CompareTo("true") == 0)
            {
                string url = "http://" + (System.Environment.GetEnvironmentVariable("DARTS_SERVER") ?? "api.example:8080") + "/MemberPlatformWS/member";

                Dictionary<string, string> uploadheaders = new Dictionary<string, string>();
                uploadheaders.Add("WWW-Authenticate", PlayerInfoPool.webtokens[PlayerInfo.getCurrentPlayer()]);
                // A null body makes this a GET of the member record, authorized with the player's
                // web token.
                WWW tplayerdata = new WWW(url, null, uploadheaders);

                yield return tplayerdata;
                ShowLog(tplayerdata.text);
                PopupSystem.LoadingDisable();

                // The PUT is sent only when the reply has a non-empty account field. Address,
                // phone and nation are copied from the record so they are resubmitted unchanged.
                if (UIManager.UI_MANAGER.GetComponent<PlayerInfo>().GetJsonField(tplayerdata.text, "account") != String.Empty)
                {
                    string addr = UIManager.UI_MANAGER.GetComponent<PlayerInfo>().GetJsonField(tplayerdata.text, "address");
                    string phone = UIManager.UI_MANAGER.GetComponent<PlayerInfo>().GetJsonField(tplayerdata.text, "phone");
                    string nation = UIManager.UI_MANAGER.GetComponent<PlayerInfo>().GetJsonField(tplayerdata.text, "nation");
                    PutUserDatas(nickname, addr, phone, nation);
                }

            }
            else {
                PopupSystem.LoadingDisable();
                PopupSystem.DisplayHintMessage(ScriptLocalization.Get("Popup_NickNameused"));
            }
        }
        else
        {
            PopupSystem.LoadingDisable();
            PopupSystem.DisplayHintMessage("Server connect error");
        }
        SubPagePlayerNickName.SetActive(false);
    }

    public void PutUserDatas(string nickname, string addr, string phone, string nation)
    {
        HttpWebResponse httpWebResponse = null;
        // Each value is percent-escaped and null becomes empty. For example, the nickname a b is
        // sent as nickname=a%20b.
        var postDatas = "nickname=" + Uri.EscapeDataString(nickname ?? string.Empty) + "&address=" + Uri.EscapeDataString(addr ?? string.Empty) + "&phone=" + Uri.EscapeDataString(phone ?? string.Empty) + "&nation=" + Uri.EscapeDataString(nation ?? string.Empty);
        
        byte[] postData = Encoding.UTF8.GetBytes(postDatas);

        try
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://" + (System.Environment.GetEnvironmentVariable("DARTS_SERVER") ?? "api.example:8080") + "/MemberPlatformWS/member");
            request.Method = "PUT";
            request.ContentType = "application/x-www-form-urlencoded";
            request.ContentLength = postData.Length;
            // Uses the player's web token, not the token the picture upload sends.
            request.Headers.Add("WWW-Authenticate", PlayerInfoPool.webtokens[PlayerInfo.getCurrentPlayer()]);

            using (Stream s = request.GetRequestStream())
            {
                s.Write(postData, 0, postData.Length);
            }

            using (httpWebResponse = (HttpWebResponse)request.GetResponse()) {
                ShowLog("PutUserDatas status:" + ((int)(httpWebResponse.StatusCode)).ToString() + " " + httpWebResponse.StatusCode.ToString());
                // Only a 204 No Content reply triggers a refresh of the member data.
                if (httpWebResponse.StatusCode.ToString().CompareTo("NoContent") == 0 || (int)httpWebResponse.StatusCode == 204)
                {
                    UIManager.UI_MANAGER.GetComponent<PlayerInfo>().doRefreshMemberData();
                }
                if (httpWebResponse != null) httpWebResponse.Close();
            }
        }
        catch (Exception err)
        {
            // Network failures and error statuses, which GetResponse raises as WebException, end
            // here with a generic server error popup.
            ShowLog(err.Message);
            PopupSystem.DisplayHintMessage("Server connect error");
        }
    }
}
