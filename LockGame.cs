/*
 * Lock-screen panel. While enabled, it sets the static LOCKKEYBOARD flag. The OfflineTime type
 * polls for connectivity until a check succeeds, then clears the flag, resets the "offOnlineTime"
 * counter that AddOfflineTimeCounter accumulates, and deactivates itself. The InvalidMac type
 * rewrites its text every frame with the machine id and a localized message. ConnectFee only sets
 * the flag.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


 /// <summary>
 /// 黑屏挂起服务端
 /// </summary>
 public class LockGame : MonoBehaviour
 {
     private enum LockType
     {
         OfflineTime,
         ConnectFee,
         InvalidMac
     }


     /// <summary>
     /// Set to true on every enable; only a successful check coroutine sets it back to false.
     /// </summary>
     public static bool LOCKKEYBOARD = false;

     [SerializeField]
     private LockType lockType;


     // Use this for initialization
     private void Start()
     {
     }

     private void OnEnable()
     {
         LOCKKEYBOARD = true;
         switch (lockType)
         {
             case LockType.OfflineTime:   {
                     StartCoroutine(IECheckToRemoveLockGame_Business());
             }
             break;
         	case LockType.ConnectFee:   { }

             break;
              
         	case LockType.InvalidMac:   {}

             break;

         }

     }

     // Update is called once per frame
     private void Update()
     {
         if (lockType == LockType.InvalidMac) {
             // A child named "Text" with a Text component is looked up again every frame.
             transform.Find("Text").GetComponent<Text>().text = Game.GetMachine()+ I2.Loc.ScriptLocalization.Get("Business_InvalidMac");
         }
     }


     /////////////////////////////////////////////////////////////////////////(华丽丽的分割线)////////////////////////////////
     private IEnumerator IECheckToRemoveLockGame()
     {
     
         // Posts zero insert and consume values with the machine id to the board server's /coin
         // endpoint, and retries every 300 seconds until a request returns without error.
         var _isOffline = true;
    

         while (_isOffline)
         {

             var formData = new WWWForm();
        
             formData.AddField("insert", "0");
             formData.AddField("consume", "0");
             formData.AddField("mac", Game.GetMachine());
             Debug.LogWarning("#LockGame #Money  www " + Money.MP.MoneyInsert + " " + Money.MP.MoneyConsume);
             var www = new WWW(ServerIpControl.BIG_BOARD_SERVER_IP + "/coin", formData);

 

        
             yield return www;
             if (string.IsNullOrEmpty(www.error))
             {
                 _isOffline = false;
            PublicStuShow.sOnlineShow(1);
             }

             if (_isOffline)
             {
                 yield return new WaitForSeconds(300);
             }
         }

         LOCKKEYBOARD = false;
         PlayerPrefs.SetInt("offOnlineTime", 0);

         gameObject.SetActive(false);
     }



     private IEnumerator IECheckToRemoveLockGame_Business()
     {
     
         var _isOffline = true;
         while (_isOffline)
         {        
             // When the DARTS_SERVER environment variable is set, the pattern match succeeds and
             // that host is requested; otherwise a fixed fallback site is used. Any response
             // without an error counts as online.
             var www = new WWW(System.Environment.GetEnvironmentVariable("DARTS_SERVER") is string server ? "http://" + server + "/" : "https://www.baidu.com/");
             yield return www;
             if (string.IsNullOrEmpty(www.error))
             {
                 _isOffline = false;
            PublicStuShow.sOnlineShow(1);
             }

             if (_isOffline)
             {
                 // The ping gets one second. A reply that takes longer leaves isDone false, so
                 // this host counts as unreachable for this round.
                 var _ping = new Ping("223.5.5.5");
                 yield return new WaitForSeconds(1);
                 if (_ping.isDone && _ping.time > 0)
                 {
                     _isOffline = false;
               PublicStuShow.sOnlineShow(1);
                 }
             }

             if (_isOffline)
             {
                 // A second, independent host is tried the same way before the round is judged a
                 // failure.
                 var _ping = new Ping("114.114.114.114");
                 yield return new WaitForSeconds(1);
                 if (_ping.isDone && _ping.time > 0)
                 {
                     _isOffline = false;
               PublicStuShow.sOnlineShow(1);
                 }
             }

             if (_isOffline)
             {
                 // When all three checks fail, the loop waits ten seconds, so one round lasts
                 // about twelve seconds plus the request time.
                 yield return new WaitForSeconds(10);
             }
         
         }

         // Resetting the stored offline seconds to 0 starts the next offline period from zero.
         // Deactivating lets OnEnable restart the check the next time the panel is shown.
         LOCKKEYBOARD = false;
         PlayerPrefs.SetInt("offOnlineTime", 0);

         gameObject.SetActive(false);
     }

 }
