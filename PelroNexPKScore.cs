/*
 * Fills a two-team score panel. Awake finds the name, icon and score children by name.
 * setPlayerName writes the names and photo sprites for two chosen players. playerWinner writes the
 * names of players 0 and 1 along with the team win counts from GamePK.
 */
using UnityEngine;
using System;

public class PelroNexPKScore : MonoBehaviour
{
    public Transform team1;
    public Transform team2;

    public Transform WinCount;
    public Transform blackBG;

    private Transform txtName1;
    private Transform txtName2;

    private Transform icon1;
    private Transform icon2;

    private Transform txtScore1;
    private Transform txtScore2;

    string txtNameUrl = "TxtName";
    string iconUrl = "Icon";
    string txtScoreUrl = "TxtScore";


    private void Awake()
    {
        txtName1 = team1.Find(txtNameUrl).transform;
        txtName2 = team2.Find(txtNameUrl).transform;

        icon1 = team1.Find(iconUrl).transform;
        icon2 = team2.Find(iconUrl).transform;

        // Score texts are children of WinCount named "TxtScore0" and "TxtScore1", unlike the names
        // and icons, which sit under each team transform.
        txtScore1 = WinCount.Find(txtScoreUrl + "0").transform;
        txtScore2 = WinCount.Find(txtScoreUrl + "1").transform;
    }
    void Start()
    {
        blackBG.GetComponent<Renderer>().enabled = false;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void setPlayerName(int _playerCode1, int _playerCode2)
    {
        txtName1.GetComponent<UnityEngine.UI.Text>().text = GamePK.Player[_playerCode1].name;
        txtName2.GetComponent<UnityEngine.UI.Text>().text = GamePK.Player[_playerCode2].name;
        // The whole icon block shares one catch, so any failure leaves the names already set and
        // skips the remaining icon work. One example is a photo texture that is not a Texture2D,
        // which makes p5 null. If only the second icon fails, the first keeps its new sprite.
        try
        {
            UnityEngine.UI.Image image1 = (UnityEngine.UI.Image)icon1.transform.GetComponent<UnityEngine.UI.Image>();
            var p5 = GamePK.Player[_playerCode1].photoMaterial.mainTexture as Texture2D;
            var rect = new Rect(0, 0, p5.width, p5.height);
            // The sprite covers the full texture, with its pivot at the bottom-left corner (0,0).
            Sprite s1 = Sprite.Create(p5, rect, new Vector2(0, 0));
            image1.sprite = s1;

            UnityEngine.UI.Image image2 = (UnityEngine.UI.Image)icon2.transform.GetComponent<UnityEngine.UI.Image>();
            p5 = GamePK.Player[_playerCode2].photoMaterial.mainTexture as Texture2D;
            rect = new Rect(0, 0, p5.width, p5.height);
            Sprite s2 = Sprite.Create(p5, rect, new Vector2(0, 0));
            image2.sprite = s2;
        }
        catch (Exception)
        {

        }
    }

    public void playerWinner()
    {
        txtName1.GetComponent<UnityEngine.UI.Text>().text = GamePK.Player[0].name.ToString();
        txtName2.GetComponent<UnityEngine.UI.Text>().text = GamePK.Player[1].name.ToString();
        txtScore1.GetComponent<UnityEngine.UI.Text>().text = GamePK.getTeamWinCount1().ToString();
        txtScore2.GetComponent<UnityEngine.UI.Text>().text = GamePK.getTeamWinCount2().ToString();

    }

}
