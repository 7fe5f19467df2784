/*
 * Turns the saved brightness setting into a shader factor on Awake or Reflash, and blits every
 * camera frame through that material.
 */
using UnityEngine;


public class ColorAdjustEffect : PostEffectBase
{
    private GameSettingDatas m_gamesettingdatas;

    [Range(0.5f, 1.2f)]
	public float brightness = 1f;
    //獲取亮度

    void Awake()
    {
        m_gamesettingdatas = GameSettingDatas.GetInstance();
        m_gamesettingdatas.LoadData();
        // Example: a setting of 50 gives 50*0.01*0.4+0.8 = 1.0, while 0 gives 0.8 and 100 gives
        // 1.2.
        brightness = m_gamesettingdatas.Brightness * 0.01f * 0.4f + 0.8f;
        _Material.SetFloat("_Brightness", brightness);
    }

   

    

	void OnRenderImage (RenderTexture src, RenderTexture dest) {
        
		if (_Material) {
			Graphics.Blit (src, dest, _Material);
		} else {
			Graphics.Blit (src, dest);
		}
	}

    public void Reflash()
    {
        brightness = m_gamesettingdatas.Brightness * 0.01f * 0.4f + 0.8f;
        _Material.SetFloat("_Brightness", brightness);
    }

}
