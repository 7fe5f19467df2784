using UnityEngine;
using UnityEngine.UI;

public class ArtDevelopMenu : MonoBehaviour
{

    /// <summary>
    /// Inspector switch; nothing in this class reads it.
    /// </summary>
    [Header("動態背景")]
    public bool DynamicBackground = true;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
