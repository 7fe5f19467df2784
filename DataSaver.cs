/*
 * Saves and loads one object per name as a binary-serialized file in a GameData folder under the
 * app's persistent data path. A static lock shared by all instances keeps reads and writes from
 * overlapping. Failures are logged rather than thrown: Save returns false and Load returns its
 * default.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System;

public class DataSaver  {

    private static object mLock = new object();
	
    private string filePath;

    public DataSaver(string objName)
    {
        // Example: the name "settingData" gives <persistentDataPath>/GameData/settingData.dat. The
        // folder is created here so that Save can open the file.
        filePath = Application.persistentDataPath + "/GameData/" + objName + ".dat";
        
        if (!Directory.Exists(Application.persistentDataPath + "/GameData"))
        {
			Directory.CreateDirectory(Application.persistentDataPath + "/GameData");
        }
    }

    public bool Save(object obj)
    {
        Stream stream;
        BinaryFormatter bf = new BinaryFormatter();

        try
        {
            lock (mLock)
            {
                // FileMode.Create overwrites any existing file, so each save replaces the whole
                // stored object.
                stream = File.Open(filePath, FileMode.Create, FileAccess.Write);
                bf.Serialize(stream, obj);
                stream.Close();
            }

            return true;
        }
        catch(Exception err)
        {
            Log.Show("DataSaver save error : " + err.ToString());
            return false;
        }
    }

    public object Load()
    {
        Stream stream;
        BinaryFormatter bf = new BinaryFormatter();
        object obj = null;

        // Only the settings file gets a fresh SettingData as its default. For any other name the
        // default is null, and that default is returned when the file is missing or reading fails.
        if (filePath.IndexOf("/GameData/settingData.dat") > 0)
        {
            obj = new SettingData();
        }

        try
        {
            if (!File.Exists(filePath))
            {
                return obj;
            }

            lock (mLock)
            {
                using (stream = File.Open(filePath, FileMode.Open, FileAccess.Read))
                {
                    obj = bf.Deserialize(stream);
                    stream.Close();
                }
            }

            return obj;
        }
        catch(Exception err)
        {
            Log.Show("DataSaver load error : " + err.ToString());
            return obj;
        }
    }
}
