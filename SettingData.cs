using System;

/// <summary>
/// The settings record of the older versions, kept by DataSaver in GameData/settingData.dat.
/// GameSettingDatas.SyncData copies it into the JSON settings. The field names are stored data:
/// keep their spelling.
/// </summary>
[Serializable]
public class SettingData
{
    public bool isFristOpenApp = true;
    /// <summary>
    /// Index into the language list; -1 = not chosen yet.
    /// </summary>
    public int languageID = -1;
    /// <summary>
    /// 0 = off, 1 to 10 = volume.
    /// </summary>
    public int soundSwitch = 1;
    /// <summary>
    /// Points of the outer bull: 25 or 50.
    /// </summary>
    public int redScore = 50;
    public int dartTime = 7;
    public int lightSwitch = 1;
    public int roundCount = 8;
    public int zeroSensor = 1;
    public int coinThreshold = 450;
    public int missThreshold = 60;
    public bool is2Dmenu = false;
    public string GameRoundStr = string.Empty;
    /// <summary>
    /// Menu kind 0, 1 or 2; below 0 the settings page takes it from is2Dmenu.
    /// </summary>
    public int m_menutype = 2;
    public bool m_ledtips = true;
    public bool m_CloseQR = false;
    public int menu2D_Background = 0;
}
