/*
 * Per-set result tile. It starts with both win/lose images hidden and labels itself by its
 * position among its siblings. SetWin then shows a win image for one team and a lose image for the
 * other, while Select and UnSelec swap the highlighted and plain backgrounds.
 */
using UnityEngine;
using UnityEngine.UI;

public class League_GameInformation : MonoBehaviour
{
    [SerializeField]
    Texture winTexture;
    [SerializeField]
    Texture loseTexture;

    [SerializeField]
    Text setText;
    [SerializeField]
    GameObject selectObj;
    [SerializeField]
    GameObject unSelectObj;

    [SerializeField]
    RawImage[] teamWinLose = new RawImage[2];

    void Awake()
    {
        for(int i = 0; i < 2; i++)
        {
            // Fully transparent, so nothing is visible until SetWin assigns textures.
            teamWinLose[i].color = new Color(0,0,0,0);
        }
        // Sibling index 0 gives "1 Set", index 1 gives "2 Set", and so on.
        setText.text = (transform.GetSiblingIndex() + 1) + " Set";
    }

    void Start() {

    }


    void Update() {

    }

    /// <summary>
    /// 設定勝利(雙方都未勝利不設定)
    /// </summary>
    /// <param name="p_winTeam">勝利隊伍</param>
    public void SetWin(int p_winTeam)
    {
        // 勝利隊伍0 等同沒人贏
        if(p_winTeam == 0)
        {
            return;
        }
        for(int i = 0; i<2; ++i)
        {
            teamWinLose[i].color = new Color(1, 1, 1, 1);

            // p_winTeam is 1-based: 2 puts the win texture on teamWinLose[1] and the lose texture
            // on teamWinLose[0]. Any nonzero value other than 1 or 2 gives both the lose texture.
            if (i == p_winTeam - 1)
            {
                teamWinLose[i].texture = winTexture;
            }
            else
            {
                teamWinLose[i].texture = loseTexture;
            }
        }
    }

    public void Select()
    {
        selectObj.SetActive(true);
        unSelectObj.SetActive(false);
    }

    public void UnSelec()
    {
        unSelectObj.SetActive(true);
        selectObj.SetActive(false);
    }
}
