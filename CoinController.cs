/*
 * Works out and charges the entry cost of a game for the seated players, using the per-game gift,
 * voucher and coin prices from PriceForm. GamePayMoney sorts each seat into AI, sparring, gift or
 * voucher payer, or coin payer, then checks the machine coin balance against the coin payers. Only
 * when that balance covers them does it consume coins, report coin-paying members through
 * API.MemberPay and gift or voucher payers through Money.MemberConsume, and lower their balances
 * in the shared Game.Player array. GetNeedMoney repeats the sorting without charging to report the
 * shortfall, and balanceJudge gives a yes or no answer against a running coin total.
 */
using UnityEngine;
using System;
using MileRia.Assets.Script.Init.Network;

public class CoinController : MonoBehaviour
{
    /// <summary>
    /// 暫存會員付費資料的json格式字串。
    /// </summary>
    static string MemberJsonData;

    /// <summary>
    /// Member coin payment record serialized with JsonUtility, so only its public fields reach the
    /// JSON; each instance carries type pay.mic and this machine's MAC.
    /// </summary>
    public class PlayerPaysCoin
    {
        public string type;
        public string mac;
        public string member_id;
        public int game;
        public int coin;
        /// <summary>
        /// 透過constructor初始化
        /// </summary>
        public PlayerPaysCoin()
        {
            type = "pay.mic";
            mac = Game.GetMachine();
        }
    }

    /// <summary>
    /// Loads the saved price table that the price lookups below read.
    /// </summary>
    public static void init()
    {
		PriceForm.initPriceForm ();
    }

    /// <summary>
    /// 用來判斷遊戲開始的金額是否足夠
    /// </summary>
    /// <param name="_GameUid"></param>
    /// <param name="_MaxPlayer"></param>
    /// <returns></returns>
    static public int GamePayMoney(int _GameUid, int _MaxPlayer)
    {
        // Returns 0 when the game was paid for, or the number of coins still missing, in which
        // case nothing is charged and no balance changes.
        PlayerObject[] pt = Game.Player;
        int[] gftCut = new int[pt.Length];
        int[] vchCut = new int[pt.Length];
        bool Balanceok = true;
        string SparTokentemp = String.Empty;
        Card SparCardtemp = new Card(String.Empty, false, 0, 0);
        string temp = String.Empty;
        int giftvoc = 0;
        int Sparringcount = 0;
        int AICount = 0;
        int c = 0;  //word paycost temp
        int BalanceLack = 0;

        // All three prices come from the same row; ids 211 to 217 read the rows of 201 to 207 (see
        // PriceForm.getMonry_int).
        int _PriceGf = PriceForm.getMonry_int(_GameUid)[0]; //gift price
        int _PriceVo = PriceForm.getMonry_int(_GameUid)[1]; //voucher price
        int _PriceCo = PriceForm.getMonry_int(_GameUid)[2]; //coin price

        // One JSON object per coin-paying member, so at most four members can pay by coin in one
        // game.
        string[] playerpaydatas = new string[4];
        PlayerPaysCoin playerPaysCoin = new PlayerPaysCoin();
        playerPaysCoin.game = _GameUid;

        // In team mode only seats 0 and 1 are walked, and seats 2 and 3 are reached only as
        // sparring partners below.
        if (Game.IsTeam)
        {
            _MaxPlayer = 2;
        }

        for (int i = 0; i < _MaxPlayer; i++)
        {
            if (Game.Player[i] != null)
            {
                if (!String.IsNullOrEmpty(Game.Player[i].token))
                {
                    if (Game.Player[i].type == PlayerType.AI)
                    {
                        AICount++;
                        // continue skips the member-record step at the end of the loop for AI
                        // seats.
                        continue;
                    }
                    // 陪練卡券餘額足夠則陪練可以當 1名選手玩
                    if (Game.Player[i].card.isSparringCard && Game.Player[i].card.sparringTimes > 0 && !Game.IsTeam)
                    {
                        // Only the last sparring seat's card and token are kept for the single
                        // sparring charge below, while every such seat lowers the coin count.
                        Sparringcount++;
                        SparCardtemp = Game.Player[i].card;
                        SparTokentemp = Game.Player[i].token;

                    }
                    else if (Game.Player[i].card.isSparringCard && Game.Player[i].card.sparringTimes > 0 && Game.IsTeam)//二打二新陪練模式
                    {
                        if (Game.IsTeam)
                        {
                            // The partner is seat (i + 2) mod 4, so 0 maps to 2 and 1 maps to 3.
                            // It pays by gift or voucher in place of the sparring seat, and if it
                            // can't, the sparring seat stays among the coin payers.
                            var j = 0;
                            if (i == 0)
                            {
                                j = 2;
                            }
                            else if (i == 1)
                            {
                                j = 3;
                            }
                            else if (i == 2)
                            {
                                j = 0;
                            }
                            else if (i == 3)
                            {
                                j = 1;
                            }

                            if (Game.Player[j].gft >= _PriceGf || Game.Player[j].vch >= _PriceVo)
                            {
                                string separator = (giftvoc == 0 ? "" : ",");
                                temp = temp + separator + Game.Player[j].token;
                                giftvoc++;
                                if (Game.Player[j].gft >= _PriceGf)
                                {
                                    // pt is the same array as Game.Player, so these deductions
                                    // are held here and applied once the charge goes through.
                                    gftCut[j] += _PriceGf;
                                }
                                else if (Game.Player[j].vch >= _PriceVo)
                                {
                                    vchCut[j] += _PriceVo;
                                }
                            }
                        }

                    }
                    else
                    {
                        // A seat covered by gift or voucher joins the comma-separated token list;
                        // otherwise a seat with a member id pays by coin. Gift is taken before
                        // voucher when both cover the price.
                        if (Game.Player[i].gft >= _PriceGf || Game.Player[i].vch >= _PriceVo)
                        {
                            string separator = (giftvoc == 0 ? "" : ",");
                            temp = temp + separator + Game.Player[i].token;
                            giftvoc++;
                            if (Game.Player[i].gft >= _PriceGf)
                            {
                                gftCut[i] += _PriceGf;
                            }
                            else if (Game.Player[i].vch >= _PriceVo)
                            {
                                vchCut[i] += _PriceVo;
                            }
                        }
                        else if (Game.Player[i].id != null)
                        {
                            // One PlayerPaysCoin is reused across seats, so each coin member
                            // overwrites the previous member's fields before being serialized.
                            playerPaysCoin.coin = _PriceCo;
                            playerPaysCoin.member_id = Game.Player[i].id;
                            c++;
                        }

                    }

                }
                else
                {
                    if (Game.Player[i].type == PlayerType.AI)
                    {
                        AICount++;
                    }
                }
            }

            // Once a member id is set, this runs on every later non-AI pass and rewrites slot c -
            // 1 from the shared object, which by then holds the latest coin member.
            if (playerPaysCoin.member_id != null)
            {
                playerpaydatas[c - 1] = JsonUtility.ToJson(playerPaysCoin);
            }
        }
        // Coin payers are the seats left after gift or voucher, AI and sparring seats. Example: 2
        // seats, coin price 2, none covered, balance 3: 3 - 2 * 2 = -1, so BalanceLack becomes 1
        // and nothing is charged.
        if ((_MaxPlayer - giftvoc - AICount - Sparringcount) > 0 && (Money.Get() - _PriceCo * (_MaxPlayer - giftvoc - AICount - Sparringcount) < 0 ))
        {
            BalanceLack = (Money.Get() - _PriceCo * (_MaxPlayer - giftvoc - AICount)) * -1;
            Balanceok = false;

        }
        if (Balanceok)
        {
            // Uses the same coin-payer count as the check above; with no coin payers this consumes
            // 0.
            Money.Consume(_PriceCo * (_MaxPlayer - giftvoc - AICount-Sparringcount));
            if (!String.IsNullOrEmpty(SparTokentemp))
            {
                // Charges one use of the kept sparring card, passing the voucher price.
                Money.SparringCardConsume((GameType)_GameUid, SparCardtemp.number, SparTokentemp, 1, _PriceVo);
            }

            // Joins the member records into one JSON array, for example two members give
            // [{...},{...}]; the first entry replaces whatever the static MemberJsonData held
            // before.
            if (c > 0)
            {
                for (int i = 0; i < c; i++)
                {
                    if (i == 0)
                    {
                        MemberJsonData = playerpaydatas[i];
                    }
                    else
                    {
                        MemberJsonData = MemberJsonData + "," + playerpaydatas[i];
                    }
                }
                API.MemberPay("[" + MemberJsonData + "]");
            }

            if (giftvoc > 0)
            {
                // Reports every gift or voucher token in one call before the local balances are
                // lowered.
                Money.MemberConsume(_GameUid, temp);
                // Gift and voucher deductions held during the loop are applied now that the
                // charge went through.
                for (int k = 0; k < pt.Length; k++)
                {
                    if (gftCut[k] > 0 || vchCut[k] > 0)
                    {
                        pt[k].gft -= gftCut[k];
                        pt[k].vch -= vchCut[k];
                    }
                }
                Game.Player = pt;
                // With an AI seated, player 0's voucher balance in PlayerInfoPool is lowered by
                // one voucher price. If the parse fails, TryParse yields 0, so the stored value
                // becomes minus the price.
                if (AICount > 0)
                {
                    int gifttempAI = 0;
                    try
                    {
                        int.TryParse(PlayerInfoPool.playerInfos[0]["balance"]["pay.vch"].Value, out gifttempAI);
                        gifttempAI = gifttempAI - _PriceVo;
                    }
                    catch (System.Exception)
                    {
                    }

                    PlayerInfoPool.playerInfos[0]["balance"]["pay.vch"] = gifttempAI.ToString();
                }
            }
        }

        return BalanceLack;
    }

    /// <summary>
    /// 計算缺少的金額
    /// </summary>
    /// <param name="_GameUid"></param>
    /// <param name="_MaxPlayer"></param>
    static public int GetNeedMoney(int _GameUid, int _MaxPlayer)
    {
        // Repeats the seat sorting of GamePayMoney without charging anything. Here a sparring seat
        // counts in team mode too, and partners are not checked.
        PlayerObject[] playerObject = Game.Player;
        string sparToken = String.Empty;
        string temp = String.Empty;
        int giftvoc = 0;
        int Sparringcount = 0;
        int AICount = 0;
        int BalanceLack = 0;

        int _PriceGf = PriceForm.getMonry_int(_GameUid)[0]; //gift price
        int _PriceVo = PriceForm.getMonry_int(_GameUid)[1]; //voucher price
        int _PriceCo = PriceForm.getMonry_int(_GameUid)[2]; //coin price

        if (Game.IsTeam)
        {
            _MaxPlayer = 2;
        }

        for (int i = 0; i < _MaxPlayer; i++)
        {
            if (Game.Player[i] != null)
            {
                if (!String.IsNullOrEmpty(Game.Player[i].token))
                {
                    if (Game.Player[i].type == PlayerType.AI)
                    {
                        AICount++;
                        continue;
                    }
                    // 陪練卡券如果餘額足夠則陪練可以和其他人一起玩
                    if (Game.Player[i].card.isSparringCard && Game.Player[i].card.sparringTimes > 0)
                    {
                        Sparringcount++;
                        sparToken = Game.Player[i].token;
                    }
                    else if (Game.Player[i].gft >= _PriceGf || Game.Player[i].vch >= _PriceVo)
                    {
                        string separator = (giftvoc == 0 ? "" : ",");
                        temp = temp + separator + Game.Player[i].token;
                        giftvoc++;
                    }
                }
                else
                {
                    if (Game.Player[i].type == PlayerType.AI)
                    {
                        AICount++;
                    }
                }
            }
        }
        // Same formula as in GamePayMoney, for example 4 seats with 1 AI and 1 gift payer, coin
        // price 3 and balance 5: 5 - 3 * 2 = -1, so 1 is returned.
        if ((_MaxPlayer - giftvoc - AICount - Sparringcount) > 0 && (Money.Get() - _PriceCo * (_MaxPlayer - giftvoc - AICount - Sparringcount) < 0))
        {
            BalanceLack = (Money.Get() - _PriceCo * (_MaxPlayer - giftvoc - AICount)) * -1;
        }
        return BalanceLack;
    }

    static public bool balanceJudge(int _GameUid = -1, int _MaxPlayer = -1, PlayerObject[] _Player = null)
    {
        // Each seat that is neither empty nor covered by gift or voucher adds one coin price to a
        // running total, which the balance must cover; tokens, AI and team mode are not looked at.
        int money = Money.Get();
        bool result = true;

        // If any argument is missing, all three come from the current Game state, so any arguments
        // that were passed are replaced.
        if (_GameUid == -1 || _MaxPlayer == -1 || _Player == null)
        {
            _GameUid = (int)Game.Type;
            _MaxPlayer = Game.MaxPlayer;
            _Player = Game.Player;
        }

        int[] price;
        price = PriceForm.getMonry_int(_GameUid);
        
        int _PriceCo = price[2];
        if (result)
        {
            for (int i = 0; i < _MaxPlayer; ++i)
            {
                if (_Player[i] == null || _Player[i].gft >= price[0])
                {

                }
                else
                {

                    if (_Player[i].vch >= price[1])
                    {

                    }
                    else
                    {

                        // _PriceCo is the total for the coin seats so far, this one included.
                        // Example: price 2, balance 3, two coin seats: 3 >= 2, so the total
                        // becomes 4, then 3 < 4 gives false.
                        if (money < _PriceCo)
                        {
                            result = false;
                        }
                        else
                        {
                            _PriceCo += price[2];
                        }
                    }
                }
            }
        }

        return result;
    }
}
