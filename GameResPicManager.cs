/*
 * Stores raw image bytes as numbered .jpg files in m_resdir and reads them back, reusing slot
 * numbers 0 to REMAIN_NUM-1 as a ring. m_currentnum is the next slot to write and m_totalnum
 * bounds which slots can be read; the static methods forward to m_instance and return null, -1 or
 * 0 when it is not set.
 */
using System.IO;
using UnityEngine;

public class GameResPicManager : MonoBehaviour {
	public static GameResPicManager m_instance;
	private static int MAX_STORAGE=200;
	private static int REMAIN_NUM=100;
	private static string PICFORMAT=".jpg";

	private string m_resdir;
	public int m_currentnum;
	public int m_totalnum;

	void Start () {
		GameObject.DontDestroyOnLoad (this.gameObject);
		this.enabled = false;
	}
	
	void Update () {
	}

	public void SaveGameResPicDatas(byte[] datas) {
		System.IO.File.WriteAllBytes(string.Format("{0}/{1}{2}",m_resdir,m_currentnum,PICFORMAT), datas);
		m_currentnum ++;
		m_totalnum ++;
		// After slot 99 is written, the next write goes to 0.jpg and the count becomes REMAIN_NUM
		// (100), so earlier slots stay readable.
		if (m_currentnum > REMAIN_NUM-1) {
			m_currentnum = 0;
			m_totalnum =REMAIN_NUM;
		}
	}

	public byte[] GetGameResPicDatas(int loc) {
		byte[] tmpbyte=null;
		string path=string.Format ("{0}/{1}{2}", m_resdir, loc,PICFORMAT);
		// Only slots below m_totalnum are returned. For example, after a wrap with m_currentnum
		// 3, slot 50 is still returned if its file exists.
		if (loc < m_totalnum && File.Exists (path)) {
			tmpbyte=System.IO.File.ReadAllBytes (path);
		}
		return tmpbyte;
	}

	public static void SaveResPic(byte[] datas) {
		if (m_instance != null) {
			m_instance.SaveGameResPicDatas(datas);
		}
	}
	public static byte[] LoadResPic(int loc) {
		if (m_instance != null) {
			return m_instance.GetGameResPicDatas(loc);
		}
		return null;
	}
	public static int GetLastPicNum() {
		if (m_instance != null) {
			return m_instance.m_currentnum-1;
		}
		return -1;
	}

	public static int GetTotalPicNum() {
		if (m_instance != null) {
			return m_instance.m_totalnum;
		}
		return 0;
	}
}
