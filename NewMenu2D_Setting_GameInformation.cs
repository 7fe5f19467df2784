/*
 * Shows the device information page. Open fills in the MAC address and a version label whose
 * suffix is H or S depending on the board type. It also sets isOpen, which lets Update refresh the
 * bluetooth status line until Close clears it.
 */
using System;
using UnityEngine.UI;
using UnityEngine;
using System.Runtime.InteropServices;

public class NewMenu2D_Setting_GameInformation : NewMenu2D_Setting_Base
{

    private GameObject thisObj;

    [SerializeField]
    private GameObject blueToothObj;
    [SerializeField]
    private Text MacText;
    [SerializeField]
    private Text VersionText;
    [SerializeField]
    private Text blueToothText;
    private bool isOpen;
    private int secondCount;
    private string cardNumber;


    private void Awake()
    {
        thisObj = transform.Find("SettingItem/GameInformation").gameObject;
    }

    public void Init(GameSettingDatas p_GameSettingDatas)
    {

    }

    void Update()
    {
        if (!isOpen)
        {
            return;
        }
        // Updates at most once per second and only on odd seconds, so the bluetooth text changes
        // about every two seconds. For example, at second 7 it updates and stores 7; at second 8
        // it skips.
        if (DateTime.Now.Second != secondCount)
        {
            if (DateTime.Now.Second % 2 == 1)
            {
                secondCount = DateTime.Now.Second;
                blueToothText.text = Game.DeviceName + "  " + Game.BlueToothState;
            }
        }
    }

    string vertxt = "01.61.11 _";

    public override void Open()
    {
        thisObj.SetActive(true);

        blueToothObj.SetActive(true);
        MacText.text = ServerIpControl.MACHINE_MAC;

        VersionText.text = vertxt + (Game.isSteelBoard ? "H" : "S");
        isOpen = true;

        thisObj.transform.parent.Find("BtnSave").gameObject.SetActive(true);
    }

    public override void Close()
    {
        if (!thisObj.activeSelf)
            return;

        isOpen = false;
        thisObj.SetActive(false);
    }


    public override void DoAction(int p_number)
    {
    }

    /// <summary>
    /// Returning false keeps this page from being entered.
    /// </summary>
    public override bool CanEntered()
    {
        return false;
    }
}
