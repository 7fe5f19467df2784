/*
 * Base for camera image effects: it builds one material from the assigned shader the first time
 * _Material is read, then caches it.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
//使用脚本記的數Camera绑定
public class PostEffectBase : MonoBehaviour
{
    public Shader shader;

    private Material _material;

    /// <summary>
    /// While the shader is missing or unsupported the getter returns null and retries on every
    /// read.
    /// </summary>
    public Material _Material    //这个属性保證instance的材质跟Shader关联
    {
        get
        {
            if (_material == null)
            {
                _material = GenerateMaterial(shader);
            }
            return _material;
        }
    }

    protected Material GenerateMaterial(Shader shader)  //材质生成
    {
        if (shader == null)
        {
            return null;
        }
        if (!shader.isSupported)
        {
            return null;
        }

        Material instance = new Material(shader);
        instance.hideFlags = HideFlags.DontSave;    //此项資源不被保存同时不被卸载
        if (instance)
        {
            return instance;
        }

        return null;
    }
}
