/*
 * Tests localisation: a Localize label follows the language chosen through SetLanguage, an unknown
 * language name leaves the current one in place, the choice survives an engine restart on the same
 * data folder, and menuctrl.initSettingDatas applies the kept LanguageID. A second test turns text
 * into a QR texture and decodes it back with ZXing. Each test first runs NewDir, which gives it a
 * fresh data folder.
 */
using System.IO;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LocalisationTests
{
    static string NewDir(string name)
    {
        string dir = TestData.NewFolder();
        // Resetting onto the folder makes the engine keep its data there, so a later Reset on the
        // same folder reads back what this test saved.
        UnityStandIn.Engine.Reset(dir);
        return dir;
    }

    // Choosing a language (SetLanguage, then menuctrl from the kept LanguageID) changes the texts and is kept.
    [Fact]
    public void ChosenLanguageChangesTextsAndIsKept()
    {
        string dir = NewDir("darts_lang");
        Text label = new GameObject("label").AddComponent<Text>();
        label.gameObject.AddComponent<Localize>().SetTerm("Login_BtnLogin");
        Assert.Equal("English", LocalizationManager.CurrentLanguage);
        Assert.Equal("Log in", label.text);

        SetLanguage chooser = new GameObject("lang").AddComponent<SetLanguage>();
        chooser._Language = "ChineseSimplified";
        chooser.ApplyLanguage();
        Assert.Equal("ChineseSimplified", LocalizationManager.CurrentLanguage);
        Assert.Equal("登录", ScriptLocalization.Get("Login_BtnLogin"));
        Assert.Equal("登录", label.text);

        chooser._Language = "Klingon";
        chooser.ApplyLanguage();
        Assert.Equal("ChineseSimplified", LocalizationManager.CurrentLanguage);

        UnityStandIn.Engine.Reset(dir); // the next start keeps the choice
        Assert.Equal("ChineseSimplified", LocalizationManager.CurrentLanguage);

        GameSettingDatas settings = GameSettingDatas.GetInstance();
        settings.LoadData();
        // LanguageID is an index into the list that GetAllLanguages returns.
        settings.LanguageID = LocalizationManager.GetAllLanguages().IndexOf("English");
        new GameObject("menu").AddComponent<menuctrl>().initSettingDatas();
        Assert.Equal("English", LocalizationManager.CurrentLanguage);
        Assert.Equal("Log in", ScriptLocalization.Get("Login_BtnLogin"));
    }

    // The member-app QR code: text -> QR texture -> the reader that QRCode and scan_QRCode use -> the same text.
    [Fact]
    public void QrCodeTextureReadsBackTheSameText()
    {
        NewDir("darts_qr");
        string text = "member=12345&token=abc";
        Texture2D tex = QRcodeGererator.GenerateQRCodeTexture(text);
        // The reader decodes the texture's raw pixels, using its width and height to lay them out.
        ZXing.Result res = new ZXing.BarcodeReader().Decode(tex.GetPixels32(), tex.width, tex.height);
        Assert.NotNull(res);
        Assert.Equal(text, res.Text);
    }
}
