/*
 * Runs the whole program through Program.Run with scripted console input. The tests check what a
 * boot leaves behind (the settings file, the objects found and the scenes loaded) and how typed
 * lines become key events.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class StartTests
{
    [Fact]
    public void BootWritesDefaultSettingsLoadsMenuAndReadsThemBackNextTime()
    {
        string data = TestData.NewFolder();
        var output = new StringWriter();
        // With only a wait in the script, the boot runs on its own, writes the default settings
        // and passes from Loading to NewMenu2D.
        Program.Run(new StringReader("wait 3\n"), output, data);

        string json = Path.Combine(data, "GameData", "GameSetting.json");
        Assert.Contains("isFristOpenApp", File.ReadAllText(json));
        Assert.NotNull(GameObject.Find("/bluetoothObject").GetComponent<bluetoothAndroid>());
        Assert.NotNull(GameObject.Find("/initObject").GetComponent<ledctrl>());
        Assert.Equal(new[] { "Loading", "NewMenu2D" }, Engine.LoadedScenes.ToArray());
        Assert.Contains("scene loaded: NewMenu2D", output.ToString());

        // The text before the closing brace is kept, so "{...}" becomes
        // "{...,"m_IdleTimeNumber":"3"}". The second run must read the string "3" back as the int
        // 3 and keep the field in the file.
        File.WriteAllText(json, File.ReadAllText(json).TrimEnd().TrimEnd('}') + ",\"m_IdleTimeNumber\":\"3\"}");
        Program.Run(new StringReader("wait 1\n"), new StringWriter(), data);
        Assert.Equal(3, GameSettingDatas.GetInstance().IdleTimeNumber);
        Assert.Contains("m_IdleTimeNumber", File.ReadAllText(json));
    }

    [Fact]
    public void TypedKeysReachMessageRecvAndTheIdleTimer()
    {
        string data = TestData.NewFolder();
        var codes = new List<int>();
        // Each direction handler records a fixed code from 83 to 87, so the order of the calls can
        // be checked; HitArea records the area code it is given.
        Message.UpFunction up = () => codes.Add(83);
        Message.DownFunction down = () => codes.Add(84);
        Message.LeftFunction left = () => codes.Add(85);
        Message.RightFunction right = () => codes.Add(86);
        Message.EnterFunction enter = () => codes.Add(87);
        Message.HitAreaFunction hit = c => codes.Add(c);
        Message.Up += up; Message.Down += down; Message.Left += left; Message.Right += right; Message.Enter += enter; Message.HitArea += hit;
        try
        {
            // w, s, a, d and enter reach Up, Down, Left, Right and Enter in that order. "hello"
            // raises none of these events, and "120i" gives HitArea the code 20.
            Program.Run(new StringReader("wait 1\nw\ns\na\nd\nenter\nhello\n120i\n"), new StringWriter(), data);
            Assert.Equal(new[] { 83, 84, 85, 86, 87, 20 }, codes.ToArray());

            IdleSystem.instance.isBackToMenu = true;
            // Setting a received key is enough to clear the flag, so a key press counts as
            // activity for IdleSystem.
            Message.Recv = 83;
            Assert.False(IdleSystem.instance.isBackToMenu);
        }
        finally
        {
            // Message's events are static and outlive the test, so the handlers are removed even
            // when an assertion fails.
            Message.Up -= up; Message.Down -= down; Message.Left -= left; Message.Right -= right; Message.Enter -= enter; Message.HitArea -= hit;
        }
    }
}
