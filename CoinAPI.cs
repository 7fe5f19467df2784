/*
 * When the machine is in business mode, asks the API for this machine's game prices every 0.2
 * seconds until a non-null reply arrives, hands a non-empty reply to PriceForm, then ends;
 * otherwise it ends at once.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using MileRia.Assets.Script.Init.Network;
using System.Security.Cryptography;

public static class CoinAPI
{
    const string BALANCE_URLSTRING = "/balance";
    const string PRICE_URLSTRING = "/price";
    const string CONSUME_URLSTRING = "/consume";
    const string MAC_URLSTRING = "mac";
    const int DELAYTIME = 20;


    public static IEnumerator Upload_GetPriceForm()
    {
        var canGetPrice = true;

        if (GameParams.GetInstance().IsBusiness)
        {
        }
        else
        {
            canGetPrice = false;
        }

        if (canGetPrice)
        {
        while (true)
        {
            var json_test = API.GetGamePrice(Game.GetMachine());
            GameParams.ShowLog("Prices:" + json_test);
            // Null means no reply yet and keeps polling; an empty string stops the loop without
            // updating the price form.
            if (json_test != null)
            {
                if (!string.IsNullOrEmpty(json_test))
                {
                    PriceForm.upDataPriceForm(json_test);
                }
                break;
            }

            yield return new WaitForSeconds(0.2f);
        }
        }
        yield return null;
    }
}
