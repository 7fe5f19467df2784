/*
 * Keeps a local folder of .jpg effect images in step with a list served by the API, and repeats
 * the sync forever on a timer. Start creates the folder and launches IE_DownLoadEfx. Each cycle of
 * that coroutine runs three steps in order: fetch and parse the name list into fxBakList, delete
 * local .jpg files that are not on the list, then download listed files that are missing. The
 * delete and download steps read fxBakList, so they run only after the fetch step has parsed a
 * list. Each step retries rather than giving up.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using I2.Loc;
using I2.Loc.SimpleJSON;
using UnityEngine;

namespace MileRia.Assets.Script.Init.Network
{
    public class EfxDownloader : MonoBehaviour
    {
        /// <summary>
        /// Set without a trailing separator, so every caller appends "/" or "\\" before a file
        /// name.
        /// </summary>
        private string fxBakDirPath;
        private List<FxBakItem> fxBakList;
        public string[] existedFiles; // to delete the file not allow to be exist

        private string fileList;
        private int count = 0;
        /// <summary>
        /// Holds SetFxBakList's result and is cleared at the start of each cycle, so the fetch loop
        /// runs again.
        /// </summary>
        private bool isGetAllEfxName = false;
        private void Start()
        {
            // Keeps this object, and so the refresh loop, alive across scene loads.
            GameObject.DontDestroyOnLoad(gameObject);

            Log.Show("[Application.persistentDataPath]:" + Application.persistentDataPath);
            if (!Directory.Exists(Application.persistentDataPath + "/GameData/fx/bak/"))
            {
                Directory.CreateDirectory(Application.persistentDataPath + "/GameData/fx/bak/");
            }
            StartCoroutine(IE_DownLoadEfx());
        }

        IEnumerator IE_DownLoadEfx()
        {
            fxBakDirPath = Application.persistentDataPath + "/GameData/fx/bak";
            for (; ; )
            {
                yield return new WaitForSeconds(0.2f);
                isGetAllEfxName = false;
                yield return StartCoroutine(IE_Get_All_EfxName());
                //計算要刪除哪些檔案
                yield return StartCoroutine(IE_Remove_NotExistsEfxPic());
                yield return StartCoroutine(IE_DownLoad_All_EfxPic());
                // The constant is in minutes: a value of 5 waits 300 seconds before the next sync.
                yield return new WaitForSeconds(GlobalData.Efx_REFLASH_ADVERTISINGFILENAME_TIME * 60f);
            }
        }

        /// <summary>
        /// A round calls GetFxAllBak up to 20 times and stops at the first non-null reply. A reply
        /// of three characters or fewer, or one the parser rejects, costs an Efx_RESENDTIME wait
        /// and starts a fresh round, with no limit on rounds.
        /// </summary>
        IEnumerator IE_Get_All_EfxName()
        {
            string res = null;
            int counter = 0;
            while (!isGetAllEfxName)
            {
                yield return new WaitForSeconds(0.2f);
                while ((res == null) && counter < 20)
                {
                    yield return new WaitForSeconds(0.2f);
                    res = API.GetFxAllBak(30.0f, 10);
                    this.fileList = res;
                    counter++;
                    yield return new WaitForSeconds(0.5f);
                }
                if (res != null && res.Length > 3)
                {
                    isGetAllEfxName = SetFxBakList(fileList);
                }
                else
                {
                    Log.Show("[GetFxAllBak]: No Data");
                }
                if (!isGetAllEfxName)
                {
                    res = null;
                    counter = 0;
                    yield return new WaitForSeconds(GlobalData.Efx_RESENDTIME);
                }
                yield return new WaitForSeconds(0.2f);
            }
            yield return null;
        }

        /// <summary>
        /// Only the JSON values are used, so a value "a1" becomes "a1.jpg". Returns false only when
        /// parsing yields null. A parsed object with no keys gives an empty list and true, and the
        /// delete step then removes every local .jpg.
        /// </summary>
        bool SetFxBakList(string str)
        {
            var json = JSON.Parse(str);
            if (json == null)
                return false;
            fxBakList = new List<FxBakItem>();

            foreach (var key in json.Keys)
            {
                FxBakItem item = new FxBakItem();
                item.uri = (string)json[key] + ".jpg";
                // Drops names such as "../x" whose resolved path leaves the folder, so later
                // deletes and downloads stay inside it.
                if (!IsInsideBakDir(item.uri))
                {
                    Log.Show("[GetFxAllBak]: Skip " + item.uri);
                    continue;
                }
                fxBakList.Add(item);
            }
            return true;
        }

        /// <summary>
        /// Appending one separator to the normalized base stops a sibling such as "bak2" from
        /// passing a prefix test on "bak". The comparison is ordinal, so it is case-sensitive. Any
        /// exception from path resolution counts as outside.
        /// </summary>
        private bool IsInsideBakDir(string fileName)
        {
            try
            {
                string baseDir = Path.GetFullPath(fxBakDirPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string fullPath = Path.GetFullPath(Path.Combine(fxBakDirPath, fileName));
                return fullPath.StartsWith(baseDir, StringComparison.Ordinal);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// A found file is kept only when its path string exactly equals the folder, a separator
        /// and a listed uri. Any exception ends the pass and leaves the remaining files in place.
        /// </summary>
        IEnumerator IE_Remove_NotExistsEfxPic()
        {
            try {
                existedFiles = Directory.GetFiles(fxBakDirPath, "*.jpg");
                for (int i = 0; i < existedFiles.Length; i++)
                {
                    bool _isRemove = true;
                    // The separator follows the style GetFiles returned, so the built path can
                    // match.
                    bool _isWin = existedFiles[i].Contains("\\") ? true : false;
                    for (int j = 0; j < fxBakList.Count; j++)
                    {
                        string _path = string.Empty;
                        if (_isWin)
                            _path = fxBakDirPath + "\\" + fxBakList[j].uri;
                        else
                            _path = fxBakDirPath + "/" + fxBakList[j].uri;
                        if (existedFiles[i] == _path)
                            _isRemove = false;
                    }
                    if (_isRemove)
                        File.Delete(existedFiles[i]);
                }


            }
            catch (Exception e) {
                e.ToString();
            }
            yield return null; 
        }


        /// <summary>
        /// For each listed file not on disk, this requests the download, then checks for the file
        /// every 0.1 s up to 100 times (about 10 s). If the file never appears it waits
        /// Efx_RESENDTIME and requests again, until the file exists.
        /// </summary>
        IEnumerator IE_DownLoad_All_EfxPic()
        {
            for (int i = 0; i < fxBakList.Count; i++)
            {
                if (File.Exists(fxBakDirPath + "/" + fxBakList[i].uri))//沒有就去下載
                    continue;
                bool _isComplete = false;
                while (!_isComplete)
                {
                    yield return null;
                    string res = null;
                    int counter = 0;
                    Debug.LogError("下載");
                    string downLoadPath = API.DownloadFxBak(fxBakList[i].uri, fxBakDirPath + "/" + fxBakList[i].uri, 90f);
                    while (counter < 100)
                    {
                        yield return new WaitForSeconds(0.1f);
                        if (File.Exists(fxBakDirPath + "/" + fxBakList[i].uri))//成功下載
                        {
                            _isComplete = true;
                            break;
                        }
                        counter++;
                    }
                    if (!_isComplete)
                    {
                        yield return new WaitForSeconds(GlobalData.Efx_RESENDTIME);
                    }
                }
                yield return new WaitForSeconds(0.5f);
            }
            yield return null; 
        }

    }
}
