/*
 * Blurs the camera image by downsampling it, running alternating vertical and horizontal shader
 * passes between two temporary textures, then copying the result out.
 */
using UnityEngine;


[ExecuteInEditMode]
public class GaussianBlur : PostEffectBase
{
    public float BlurRadius = 1;
    public int downSample = 2;
    public int iteration = 1;    //迭代次数


    void OnRenderImage(RenderTexture source, RenderTexture destination)    //图像处理回调
    {
        if (_Material)
        {
            // Shifting by downSample divides each side by a power of two: 1920x1080 with 2 becomes
            // 480x270.
            RenderTexture buffer0 = RenderTexture.GetTemporary((source.width) >> downSample, (source.height) >> downSample, 0, source.format);
            RenderTexture buffer1 = RenderTexture.GetTemporary((source.width) >> downSample, (source.height) >> downSample, 0, source.format);
            Graphics.Blit(source, buffer0);    //訪問像素数据
            for (int i = 0; i < iteration; i++)
            {
                // A vertical pass into buffer1 then a horizontal pass back leaves each iteration's
                // result in buffer0.
                _Material.SetVector("_offsets", new Vector4(0, BlurRadius, 0, 0));
                Graphics.Blit(buffer0, buffer1, _Material);  // Graphics繪圖專用

                _Material.SetVector("_offsets", new Vector4(BlurRadius, 0, 0, 0));    //设置Shader变量
                Graphics.Blit(buffer1, buffer0, _Material);
            }
            Graphics.Blit(buffer0, destination);    //把渲染结果拷贝到图像的渲染目标上
            RenderTexture.ReleaseTemporary(buffer0);
            RenderTexture.ReleaseTemporary(buffer1);
        }
    }
    
}
