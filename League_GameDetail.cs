/*
 * Game detail row: SetData shows the game name, and SetWinnerImage either hides the winner marker
 * when no texture is given or shows it with a sprite built from the texture.
 */
using UnityEngine;
using UnityEngine.UI;

public class League_GameDetail : MonoBehaviour
{

    [SerializeField]
    Text gameName;
    public GameObject c_winner;

    void Start()
    {

    }

    void Update()
    {

    }

    public void SetWinnerImage(Texture texture)
    {
        if (texture == null)
        {
            c_winner.SetActive(false);
        }
        else
        {
            c_winner.SetActive(true);
            // The sprite spans the full texture with a centred pivot, and the texture is cast to
            // Texture2D for Sprite.Create.
            c_winner.GetComponent<Image>().sprite = Sprite.Create(texture as Texture2D, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
        
    }

    public void SetData(string p_gameName, string p_setting_in, string p_setting_out)
    {
        gameName.text = p_gameName;
    }
}
