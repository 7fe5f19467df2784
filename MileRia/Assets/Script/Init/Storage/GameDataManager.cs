using UnityEngine;
using MileRia.Assets.Script.Init.Common;
using MileRia.Assets.Script.Init.Network;

namespace MileRia.Assets.Script.Init.Storage {
	/// <summary>
	/// GameDataManager,將所有data相關功能及管理擺到這個class去.
	/// will be createing by Game.
	/// it is single instance.
	/// </summary>
	public class GameDataManager : MonoBehaviour {
		/// <summary>
		/// Game的setting參數
		/// </summary>
		public GameSettingDatas m_settingdata;

		void Start () {
			m_settingdata=GameSettingDatas.GetInstance();
			m_settingdata.LoadData();
			// Saving right after loading writes the loaded settings straight back to storage.
			m_settingdata.SaveSettingData();
		}
		
		void Update () {
		
		}
	}
}
