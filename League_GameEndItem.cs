/*
 * Shows one finished league game as a row: SetData makes the object visible, fills in the game
 * name from GameParams and sets two result images to win or lose textures, and Close hides the row
 * again.
 */
using UnityEngine.UI;
using UnityEngine;

public class League_GameEndItem : MonoBehaviour
{
    [SerializeField]
    private Texture winTexture;
    [SerializeField]
    private Texture loseTexture;
    [SerializeField]
    private Text gameNamee;
    [SerializeField]
    private RawImage[] winLose = new RawImage[2];
    private void Awake()
    {
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public void SetData(int p_gameName, int p_winTeam)
    {
        this.gameObject.SetActive(true);
        SetGameName(p_gameName);
        SetWin(p_winTeam);
       
    }

    private void SetWin(int p_winTeam)
    {
        // Loops over exactly two slots, so winLose needs at least two entries; a team value of 2
        // gives slot 1 the win texture and slot 0 the lose texture, and any value other than 1 or
        // 2 leaves both textures unchanged.
        for (int i = 0; i < 2; i++)
        {
            if (i == p_winTeam - 1)
            {
                winLose[i].texture = winTexture;
            }
            else if ( p_winTeam == 1 || p_winTeam == 2)
            {
                // Reached for the losing slot after a team 1 or team 2 win.
                winLose[i].texture = loseTexture;
            }
         }
    }
    private void SetGameName(int p_gameName)
    {
        gameNamee.text = GameParams.GetGameName(p_gameName);
        
    }
    public void Close()
    {
        this.gameObject.SetActive(false);
    }
}
