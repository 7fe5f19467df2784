/*
 * Registers itself as the adapter's listener at start, shortening its request interval to 0.1
 * seconds, and removes itself when disabled. It forwards each frame's bytes to WebCamTest.instance
 * and ignores connection changes.
 */
using UnityEngine;

 public class SimpleCameraShow : MonoBehaviour,DoubleCameraAdapter.DoubleCameraModuleListener
{
        
    void Start()
    {
        DoubleCameraAdapter.instance.SetModuleListener(this);
        DoubleCameraAdapter.instance.SetCamWaitTime(0.1f);
    }

    void OnDisable()
    {
        DoubleCameraAdapter.instance.CleadModuleListener();
    }

    void Update()
    {

    }

    void DoubleCameraAdapter.DoubleCameraModuleListener.onCameraData(byte[] p_textureByte)
    {
        WebCamTest.instance.SetLocalTexture_2_For_Phone(p_textureByte);
    }

    void DoubleCameraAdapter.DoubleCameraModuleListener.onConnectionChange(int stu)
    {
        
    }
}
