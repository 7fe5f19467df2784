/*
 * Renders a rotating, time-of-day sky on this object's layer through a separate background camera,
 * while the main camera draws on top and clears only depth. The wall-clock hour modulo 4 picks a
 * phase; Start loads a texture pair into the material, and a coroutine polls for phase changes. On
 * a change, iTween fades the material's _Blend value through setBlend, and then setSkyTexture puts
 * a random new texture into one slot chosen by the phase. A second coroutine spins the sky every
 * frame.
 */
using System;
using System.Collections;
using UnityEngine;

public class RealSky : MonoBehaviour
{
    public Texture[] sunRise;           //日出贴图
    public Texture[] dayTime;           //白天
    public Texture[] sunSet;            //日落
    public Texture[] nightTime;         //夜晚贴图
    public float fadeDuration = 20f;    //贴图渐变时间
    public float skySpeed;              //天空旋转速度
    public Camera mainCamera;           //主摄像机
    private int oldHour;                //旧时间
    private int nowHour;                //现在的时间
    private GameObject skyCamera;       //天空盒摄像机
    public int skyBoxLayer = 8;         //天空盒层级  


    private void Awake()
    {
        // With no main camera, no sky camera is created; Update's mainCamera check keeps it from
        // using the missing sky camera.
        if (mainCamera == null)
        {
            return;
        }

        this.gameObject.layer = skyBoxLayer;
        skyCamera = new GameObject("SkyboxCamera");
        skyCamera.AddComponent<Camera>();
        // A depth lower than the main camera's makes this camera render first, so the sky becomes
        // the background.
        skyCamera.GetComponent<Camera>().depth = -10;
        skyCamera.GetComponent<Camera>().clearFlags = CameraClearFlags.SolidColor;
        // The default layer 8 gives the mask 1 << 8 = 256, so this camera sees only this sky
        // object.
        skyCamera.GetComponent<Camera>().cullingMask = 1 << skyBoxLayer;
        skyCamera.transform.position = this.gameObject.transform.position;
        
        //设置 主摄像机 为不包含天空盒
        mainCamera.cullingMask = 1;
        // Clearing only depth keeps the sky camera's image behind everything the main camera
        // draws.
        mainCamera.clearFlags = CameraClearFlags.Depth;
    }

    void Start()
    {
        // Phases advance once per hour and wrap: 9:00 gives 1 and 14:00 gives 2.
        nowHour = System.DateTime.Now.Hour % 4;
        oldHour = nowHour;

        // 晚上用黎明天空盒，白天用日落天空盒
        if (nowHour > 1)
        {
            GetComponent<Renderer>().material.SetTexture("_Texture01", nightTime[UnityEngine.Random.Range(0, nightTime.Length)]);
            GetComponent<Renderer>().material.SetTexture("_Texture02", sunRise[UnityEngine.Random.Range(0, sunRise.Length)]);
        }
        else
        {
            GetComponent<Renderer>().material.SetTexture("_Texture01", dayTime[UnityEngine.Random.Range(0, dayTime.Length)]);
            GetComponent<Renderer>().material.SetTexture("_Texture02", sunSet[UnityEngine.Random.Range(0, sunSet.Length)]);
        }

        StartCoroutine("skyTurn");
        StartCoroutine("TexSwap");
    }
    void Update()
    {
        //跟随主摄像机，也就是始终与主摄像机视角一致
        if (mainCamera != null)
        {
            // Only rotation is copied, so the sky camera stays at the sky object's position and
            // the sky keeps no parallax.
            skyCamera.transform.rotation = mainCamera.transform.rotation;
        }
    }

    /// <summary>
    /// 天空盒转动
    /// </summary>
    /// <returns></returns>
    IEnumerator skyTurn()
    {
        while (true)
        {
            // Turns skySpeed degrees per second about the object's own up axis.
            transform.Rotate(Vector3.up * Time.deltaTime * skySpeed);
            yield return null;
        }
    }

    /// <summary>
    /// 天空盒贴图渐变
    /// </summary>
    /// <returns></returns>
    IEnumerator TexSwap()
    {
        while (true)
        {
            // A phase change is seen up to 30 seconds late.
            yield return new WaitForSeconds(30);

            nowHour = System.DateTime.Now.Hour % 4;
            if (oldHour != nowHour)
            {
                //偶数为白，奇数为黑
                int st = 0;
                int et = 1;
                // Even phases tween _Blend from 0 to 1 and odd phases from 1 to 0.
                if (nowHour % 2 == 1)
                {
                    st = 1;
                    et = 0;
                }

                iTween.ValueTo(gameObject, iTween.Hash("from", st, "to", et, "time", fadeDuration,
                            "onupdatetarget", gameObject, "onupdate", "setBlend",
                            "oncompletetarget", gameObject, "oncomplete", "setSkyTexture"));
                oldHour = nowHour;
                // Waiting out the fade keeps a new tween from starting mid-fade.
                yield return new WaitForSeconds(fadeDuration);
            }
            yield return null;
        }
    }

    // 设置两张天空盒贴图混合的系数
    void setBlend(float newValue)
    {
        // iTween calls this every frame with the interpolated value.
        GetComponent<Renderer>().material.SetFloat("_Blend", newValue);
    }

    void setSkyTexture()
    {
       
        if (nowHour == 0)
        {
            GetComponent<Renderer>().material.SetTexture("_Texture02", sunRise[UnityEngine.Random.Range(0, sunRise.Length)]);
        }
        else if (nowHour == 1)
        {
            GetComponent<Renderer>().material.SetTexture("_Texture01", dayTime[UnityEngine.Random.Range(0, dayTime.Length)]);
        }
        else if (nowHour == 2)
        {
            GetComponent<Renderer>().material.SetTexture("_Texture02", sunSet[UnityEngine.Random.Range(0, sunSet.Length)]);
        }
        else if (nowHour == 3)
        {
            GetComponent<Renderer>().material.SetTexture("_Texture01", nightTime[UnityEngine.Random.Range(0, nightTime.Length)]);
        }
    }
}
