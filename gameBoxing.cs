/*
 * Runs a boxing dart game in which each player has hit points and every dart can damage opponents
 * or heal the thrower. At setup, each round gets a table of which board zones let each attacker
 * hit each target. The table is built by rotating a fixed ring of twenty zone keys from a random
 * start per target, shifted 6 steps per attacker. processData records each dart in a round,
 * attacker, target and dart array, applies it to HP, reports knockouts and ends the game when one
 * player remains. returnDartProcess clears that dart's entry and rebuilds HP by replaying the
 * array. Turn changes skip knocked-out players and refresh the viewer, the zone tips and the board
 * LEDs from the same table.
 */
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Players are indexed 0..Game.MaxPlayer-1, and several local arrays here have four slots, so the
/// code expects at most four players. Per-turn data has three dart slots, indexed 0 to 2.
/// </summary>
public class gameBoxing : gameSystem
{
    /// <summary>
    /// Current HP per player. 0 means knocked out, and every skip, live count and game-over check
    /// tests for it. Between calls values stay within 0..PlayerMaxHP; -1 appears only briefly
    /// inside PlayerBuckleBlood.
    /// </summary>
    private int[] playersHP;
    /// <summary>
    /// Starting and maximum HP, and heals are capped at it. The icon bands in
    /// ChangePlayerIconToNowHP are fixed numbers that do not scale with it.
    /// </summary>
    [SerializeField]
    private int PlayerMaxHP = 25;
    /// <summary>
    /// Marks [player, round, dart] when that dart knocked the player out; returnDartProcess clears
    /// the marks for the returned dart.
    /// </summary>
    private bool[,,] playersDeadTime;
    // 可以打的部位 (round) (player) (targetPlayer)
    private string[,,] playerCanHitData;
    // 拳拳到肉印證 (round) (AttackingPlayer) (TargetPlayer) (hitCount)
    private int[,,,] playerHitData;
    // 消除玩家重複被攻擊資料的Offset
    private string[] boxingDataPosition = { "1", "18", "4", "13", "6", "10", "15", "2", "17", "3", "19", "7", "16", "8", "11", "14", "9", "12", "5", "20" };
    // 玩家對應攻擊部位 (hitZone)(attackPlayer,canHit1,canHit2)
    private Hashtable boxingData;
    // 偏移值 (round, player)
    private int[,] boxingDataOffset;

    /// <summary>
    /// Hold only the most recently started attacker/target effect pair from a non-bull hit, so turn
    /// changes can stop them. The bull path starts its effects without storing them.
    /// </summary>
    IEnumerator _coroutine_1;
    IEnumerator _coroutine_2;

    /// <summary>
    /// Raised by Dead_Event with a four-slot array: 1 for the attacker, -1 for each player knocked
    /// out on that dart, 0 otherwise.
    /// </summary>
    public GameEvent Player_Dead_Event;
    /// <summary>
    /// isHitEffect is set when an attack effect starts, and isRoundEndForKOEffect by a knockout on
    /// a third dart. RoundEndEffect reads and clears them to pick its wait.
    /// </summary>
    bool isHitEffect;
    bool isRoundEndForKOEffect;


    /// <summary>
    /// Order matters here. The zone table and offsets must exist before PlayerInit, whose
    /// SetPlayerCanHitData reads both. The tips and LEDs at the end read the tables PlayerInit
    /// builds.
    /// </summary>
    protected override void gameInit()
    {
        InitBoxingData();
        SetBoxingDataOffset();
        PlayerInit();
        (viewerScript as ViewerBoxing).SetPlayerCount(Game.MaxPlayer);
        (viewerScript as ViewerBoxing).SetPlayerCharacterIconSize();
        ((ViewerBoxing)viewerScript).ShowCurrenPlayer(currentPlayer);

        for (int i = 0; i < Game.MaxPlayer; i++)
        {
            (viewerScript as ViewerBoxing).SetPlayerName(i, Players[i].name);
            (viewerScript as ViewerBoxing).SetHitCount(i, 0);
            // Any exception while building a sprite from a player's photo texture is swallowed, so
            // the loop moves on to the next player and that icon keeps its current sprite.
            try
            {
                (viewerScript as ViewerBoxing).PlayerIcon[i].GetComponent<Image>().sprite
                        = Sprite.Create(Players[i].photoMaterial.mainTexture as Texture2D, new Rect(0, 0, Players[i].photoMaterial.mainTexture.width, Players[i].photoMaterial.mainTexture.height), new Vector2(0.5f, 0.5f));
            }
            catch
            {

            }
        }
        ShowHitTip(currentPlayer);
        ShowLed();
    }

    /// <summary>
    /// Allocates fresh per-game state sized by Game.MaxPlayer and Game.MaxRound: full HP, zeroed
    /// hit records and a newly randomised zone table.
    /// </summary>
    private void PlayerInit()
    {
        playersDeadTime = new bool[Game.MaxPlayer, Game.MaxRound, 3];
        InitPlayerHP();
        SetPlayerHitData();
        SetPlayerCanHitData();
    }
    /// <summary>
    /// Maps each zone key to "zone,x,y", where the first number always equals the key. Against an
    /// opponent all three zones count; on the thrower's own entry only the first one heals (see
    /// IsHitTargetPlayer).
    /// </summary>
    private void InitBoxingData()
    {
        boxingData = new Hashtable();
        boxingData.Add("1", "1,18,20");
        boxingData.Add("2", "2,15,17");
        boxingData.Add("3", "3,17,19");
        boxingData.Add("4", "4,13,18");
        boxingData.Add("5", "5,12,20");
        boxingData.Add("6", "6,10,13");
        boxingData.Add("7", "7,16,19");
        boxingData.Add("8", "8,11,16");
        boxingData.Add("9", "9,12,14");
        boxingData.Add("10", "10,6,15");
        boxingData.Add("11", "11,8,14");
        boxingData.Add("12", "12,5,9");
        boxingData.Add("13", "13,4,6");
        boxingData.Add("14", "14,11,9");
        boxingData.Add("15", "15,2,10");
        boxingData.Add("16", "16,7,8");
        boxingData.Add("17", "17,2,3");
        boxingData.Add("18", "18,1,4");
        boxingData.Add("19", "19,3,7");
        boxingData.Add("20", "20,1,5");
    }

    private void InitPlayerHP()
    {
        playersHP = new int[Game.MaxPlayer];
        for (int i = 0; i < Game.MaxPlayer; i++)
        {
            playersHP[i] = PlayerMaxHP;
        }
    }

    /// <summary>
    /// Layout is [round, attacker, target, dart]. A value is damage when attacker and target differ
    /// and healing when they are the same player, normally 1 to 3 per dart.
    /// </summary>
    private void SetPlayerHitData()
    {
        playerHitData = new int[Game.MaxRound,
                                Game.MaxPlayer,
                                Game.MaxPlayer,
                                3];
        for (int i = 0; i < Game.MaxRound; i++)
        {
            for (int j = 0; j < Game.MaxPlayer; j++)
            {
                for (int k = 0; k < Game.MaxPlayer; k++)
                {
                    for (int l = 0; l < 3; l++)
                    {
                        playerHitData[i, j, k, l] = 0;
                    }
                }
            }

        }
    }
    /// <summary>
    /// For each round and target, one random start 0..19 is drawn, distinct from the other targets'
    /// starts that round. Each attacker then gets the ring entry at that start plus its own offset,
    /// modulo 20, so attackers facing one target see different zones.
    /// </summary>
    private void SetPlayerCanHitData()
    {
        playerCanHitData = new string[Game.MaxRound, Game.MaxPlayer, Game.MaxPlayer];

        var randomNumberTable = new System.Collections.Generic.List<System.Int32>();
        for (int i = 0; i < Game.MaxRound; i++)
        {
            for (int j = 0; j < Game.MaxPlayer; j++)
            {
                int random = 0;
                // Redraws until the start is unused in this round, so the loop can only finish
                // when Game.MaxPlayer is at most 20.
                do
                {
                    random = UnityEngine.Random.Range(0, 20);
                } while (randomNumberTable.Contains(random));

                for (int k = 0; k < Game.MaxPlayer; k++)
                {
                    // Example with start 3: attacker 0 reads index 3, key "13", entry "13,4,6".
                    // Attacker 1 reads index 9, "3,17,19". Attacker 2 reads index 15, "14,11,9".
                    // Attacker 3 reads index 21 mod 20 = 1, "18,1,4".
                    string index = boxingDataPosition[(random + boxingDataOffset[i, k]) % 20];
                    playerCanHitData[i, k, j] = boxingData[index].ToString();
                }
                randomNumberTable.Add(random);
            }
            // Starts are unique only within a round; clearing the list lets the next round reuse
            // them.
            randomNumberTable.Clear();
        }
    }

    /// <summary>
    /// Gives player j a shift of 6*j ring steps (0, 6, 12, 18 for four players), the same in every
    /// round. Player 0 keeps the default 0.
    /// </summary>
    private void SetBoxingDataOffset()
    {
        boxingDataOffset = new int[Game.MaxRound, Game.MaxPlayer];
        for (int i = 0; i < Game.MaxRound; i++)
        {
            for (int j = 1; j < Game.MaxPlayer; j++)
            {
                boxingDataOffset[i, j] = 6 * j;
            }
        }
    }

    protected override void frameUpdate()
    {

    }

    /// <summary>
    /// Handles one dart: records it, writes per-target effect values into playerHitData, plays one
    /// sound, applies HP changes, refreshes the viewer and checks for game over. Data outside 0..82
    /// skips recording and scoring, so audioName stays 0 and the Miss sound plays.
    /// </summary>
    protected override void processData(int data, int[] message)
    {
        base.processData(data, message);
        int audioName = 0;

        if (data >= 0 && data <= 82)
        {
            int tripleOrDouble = 0;   // N = 0, T = 1, D = 2

            // 計算傷害
            Players[currentPlayer].setData(currentRound, currentDart, data, tripleOrDouble, 1, message[0], message[1]);

            // Row currentDart holds this dart's fields. Index 3 is the zone matched against the
            // hit table (25 being the bull), and index 4 is the multiplier used as the effect
            // value.
            int[][] currentData = Players[currentPlayer].getData(currentRound);
            // 打中牛眼
            if (currentData[currentDart][3] == 25)
            {
                // A bull records an effect against every player, including the thrower, whose own
                // entry PlayerBuckleBlood applies as healing. Data 81 records 1 and any other bull
                // data records 2. Knocked-out players also get an entry, but PlayerBuckleBlood
                // skips them.
                for (int i = 0; i < Game.MaxPlayer; i++)
                {
                    playerHitData[currentRound, currentPlayer, i, currentDart] = (data == 81) ? 1 : 2; // 1X1/2X1

                    if (i != currentPlayer)
                    {
                        StartCoroutine(PlayPlayerHitEffect(currentPlayer));
                        StartCoroutine(PlayPlayerBeingHitEffect(i));
                    }
                }

                audioName = (data == 81) ? 4 : 5;     // Boxing_HitBull : Boxing_HitDBull
            }
            // 其他部位
            else
            {
                // 對每個 target player 做比對
                for (int i = 0; i < Game.MaxPlayer; i++)
                {
                    // 打到目標 && 目標 HP ！= 0
                    if (IsHitTargetPlayer(currentData[currentDart][3], i)
                        && playersHP[i] != 0
                        )
                    {
                        // X4 = X1
                        int hitDamage = (currentData[currentDart][4] == 4) ? 1 : currentData[currentDart][4];
                        // Example: a triple on a zone in an opponent's entry stores 3 and costs
                        // that opponent 3 HP, while a triple on the thrower's own zone heals 3. A
                        // multiplier of 4 is stored as 1.
                        playerHitData[currentRound, currentPlayer, i, currentDart] = hitDamage;

                        // 打到自己
                        if (currentPlayer == i)
                        {
                            audioName = (int)AudioType.Boxing_Treatment;
                        }
                        // 攻擊別人
                        else
                        {
                            // Sound ids 1 to 3 are the damage value itself, matching
                            // PlayHitAudio's single, double and triple cases. If several targets
                            // match, the last one decides the sound and the stored coroutines.
                            audioName = hitDamage;
                            _coroutine_1 = PlayPlayerHitEffect(currentPlayer);
                            _coroutine_2 = PlayPlayerBeingHitEffect(i);
                            StartCoroutine(_coroutine_1);
                            StartCoroutine(_coroutine_2);
                        }
                    }
                }
            }
        }

        // One sound per dart; the 0 left when nothing matched plays Miss.
        PlayHitAudio(audioName);

        // 更新Hit被擊打者的hit
        int hitCount = GetPlayerHitCount(currentPlayer, currentRound);
        (viewerScript as ViewerBoxing).SetPlayerHitCount(currentPlayer, hitCount);

        // Counted before HP changes, so a knockout on this dart can be detected and the LEDs
        // redrawn without that player's zones.
        int nowLiveCount = GetPlayerLiveCount();

        // HP 扣血
        PlayerBuckleBlood(message[0]);

        // 如果有人因為這次的攻擊而死掉
        if (nowLiveCount != GetPlayerLiveCount())
        {
            ShowLed();
        }

        // 更新 HP to Viewer
        CheckPlayerKO();

        // Checked after HP is applied, so the game ends as soon as only one player is above 0.
        if (GameOverJudge(currentPlayer))
        {
            gameOverFlag = true;
            gameOverCoroutine = StartCoroutine(gameOverStarter());
        }
    }

    /// <summary>
    /// Counts players above 0. processData compares the count before and after PlayerBuckleBlood to
    /// detect a knockout on this dart.
    /// </summary>
    private int GetPlayerLiveCount()
    {
        int count = 0;
        for (int i = 0; i < Game.MaxPlayer; i++)
        {
            if (playersHP[i] != 0)
                count++;
        }
        return count;
    }

    /// <summary>
    /// Pushes each player's KO flag and HP bar to the viewer from the current playersHP.
    /// </summary>
    private void CheckPlayerKO()
    {
        int[] status_list = { 0, 0, 0, 0 };
        status_list[currentPlayer] = 1; // current

        // check every player status
        for (int j = 0; j < Game.MaxPlayer; j++)
        {
            if (playersHP[j] == 0)  // dead
            {
                (viewerScript as ViewerBoxing).SetKOPlayer(j, true);
                status_list[j] = -1;
            }
            else                    // still alive
            {
                (viewerScript as ViewerBoxing).SetKOPlayer(j, false);
                status_list[j] = 0;
            }
            (viewerScript as ViewerBoxing).SetPlayerHP(j, playersHP[j], PlayerMaxHP);
        }
    }

    /// <summary>
    /// Ids 1 to 5 line up with AudioType's numbers, and 6 is Boxing_Treatment. Any other id plays
    /// nothing.
    /// </summary>
    private void PlayHitAudio(int p_hitAudio)
    {
        switch (p_hitAudio)
        {
            case 0:
                Game.PlayAudio(AudioName.Miss);
                break;
            case 1:
                Game.PlayAudio(AudioName.Boxing_HitSingle);
                break;
            case 2:
                Game.PlayAudio(AudioName.Boxing_HitDouble);
                break;
            case 3:
                Game.PlayAudio(AudioName.Boxing_HitTriple);
                break;
            case 4:
                Game.PlayAudio(AudioName.Boxing_HitBull);
                break;
            case 5:
                Game.PlayAudio(AudioName.Boxing_HitDBull);
                break;
            case (int)AudioType.Boxing_Treatment:
                Game.PlayAudio(AudioName.Boxing_Treatment);
                break;
        }
    }

    /// <summary>
    /// Reads the current attacker's entry against the target for the current round. Example with
    /// "13,4,6": an opponent is hit by zone 13, 4 or 6, but on the thrower's own entry only 13
    /// counts.
    /// </summary>
    private bool IsHitTargetPlayer(int p_HitZone, int p_TargetPlayer)
    {
        string[] old = Regex.Split(playerCanHitData[currentRound, currentPlayer, p_TargetPlayer], ",");

        // 如果是 target 當前玩家
        if (p_TargetPlayer == currentPlayer)
        {
            if (p_HitZone == System.Int32.Parse(old[0]))
                return true;
        }
        // 如果是其他玩家
        else
        {
            for (int i = 0; i < 3; i++)
            {
                if (p_HitZone == System.Int32.Parse(old[i]))
                    return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Applies this dart's column of playerHitData. The thrower gains its own entry, capped at
    /// PlayerMaxHP, and each opponent above 0 loses theirs. The hitzone argument only sets the
    /// delay of the knockout event.
    /// </summary>
    private void PlayerBuckleBlood(int hitzone = 0)
    {
        int[] status_list = { 0, 0, 0, 0 };

        for (int i = 0; i < Game.MaxPlayer; i++)
        {
            if (i == currentPlayer)
            {
                playersHP[i] += playerHitData[currentRound, currentPlayer, i, currentDart];

                if (playersHP[i] > PlayerMaxHP)
                {
                    playersHP[i] = PlayerMaxHP;
                }
            }
            else
            {
                if (playersHP[i] != 0)
                {
                    playersHP[i] -= playerHitData[currentRound, currentPlayer, i, currentDart];

                    // Landing exactly on 0 is turned into -1 so the check below treats it as a
                    // knockout, like going below 0. Players already at 0 never get here, so nobody
                    // is knocked out twice.
                    if (playersHP[i] == 0)
                    {
                        playersHP[i] = -1;
                    }
                }
            }

            // 玩家死掉了
            if (playersHP[i] < 0)
            {
                // Clamps back to 0, the value everything else reads as knocked out. status_list is
                // one array shared by every knockout on this dart, so each event started here sees
                // all of them when it fires.
                playersHP[i] = 0;
                PlayPlayer_KO_Effect(currentDart);
                playersDeadTime[i, currentRound, currentDart] = true;
                Game.PlayAudio(AudioName.Boxing_LoseOne);

                print("current" + currentPlayer + "target" + i + "is dead");
                status_list[currentPlayer] = 1; // current
                status_list[i] = -1;            // dead
                print("send dead event");

                // A knockout when message[0] is 25 delays the event by 1 second; otherwise it
                // waits zero seconds.
                if (hitzone == 25)  // 牛眼
                {
                    StartCoroutine(Dead_Event(1f, status_list));
                }
                else
                {
                    StartCoroutine(Dead_Event(0f, status_list));
                }
            }
        }
    }

    IEnumerator Dead_Event(float time, object status_list)
    {
        yield return new WaitForSeconds(time);
        Player_Dead_Event.Invoke(status_list);
    }

    /// <summary>
    /// Rebuilds HP from PlayerMaxHP by replaying playerHitData for rounds 0..currentRound, capping
    /// heals at the maximum and clamping damage at 0. The replay order is round, attacker, target,
    /// then dart, so all of one attacker's darts against one target apply before the next target.
    /// </summary>
    private void UpdatePlayerHP()
    {
        // reset all hp
        for (int i = 0; i < Game.MaxPlayer; i++)
        {
            playersHP[i] = PlayerMaxHP;
        }

        for (int roundIndex = 0; roundIndex <= currentRound; roundIndex++)
        {
            for (int attackPlayer = 0; attackPlayer < Game.MaxPlayer; attackPlayer++)
            {
                for (int targetPlayer = 0; targetPlayer < Game.MaxPlayer; targetPlayer++)
                {
                    for (int hitCount = 0; hitCount < 3; hitCount++)
                    {
                        // 如果是自己
                        if (attackPlayer == targetPlayer)
                        {
                            playersHP[targetPlayer] += playerHitData[roundIndex, attackPlayer, targetPlayer, hitCount];
                            if (playersHP[targetPlayer] > PlayerMaxHP)
                            {
                                playersHP[targetPlayer] = PlayerMaxHP;
                            }
                        }
                        // 如果是其他人
                        else
                        {
                            playersHP[targetPlayer] -= playerHitData[roundIndex, attackPlayer, targetPlayer, hitCount];
                            if (playersHP[targetPlayer] < 0)
                            {
                                playersHP[targetPlayer] = 0;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Waits 3 seconds after a knockout on a turn's third dart, otherwise 0.5 seconds if an attack
    /// effect played, otherwise not at all. Only the flag that was used is cleared, so a knockout
    /// wait leaves isHitEffect set for the next call.
    /// </summary>
    protected override IEnumerator RoundEndEffect()
    {
        if (isRoundEndForKOEffect)
        {
            isRoundEndForKOEffect = false;

            //戰鬥瞬間要刪除上一行顯示 不延遲播放 所以等待3秒避免攻擊動作被遮擋
            yield return new WaitForSeconds(3f);
        }
        else if (isHitEffect)
        {
            isHitEffect = false;
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Only a knockout on dart index 2, the last of three, requests the longer round-end wait.
    /// </summary>
    private void PlayPlayer_KO_Effect(int p_CurrentDarts)
    {
        if (p_CurrentDarts == 2)
        {
            isRoundEndForKOEffect = true;
        }

        print("播放 KO特效");
    }

    /// <summary>
    /// The attacker plays Hit for 0.5 seconds and then Ready. PlayPlayerBeingHitEffect runs the
    /// target's BeingHit over two 0.25-second waits, matching that, then Stop. Both then set the
    /// icon to the HP band.
    /// </summary>
    private IEnumerator PlayPlayerHitEffect(int p_AttackPlayer)
    {
        isHitEffect = true;

        (viewerScript as ViewerBoxing).SetPlayerAnimatorStatus(p_AttackPlayer, Boxing_CharacterAnimatorStatus.Hit);
        (viewerScript as ViewerBoxing).ChangePlayerIcon(p_AttackPlayer, Boxing_CharacterIconType.Hit);
        yield return new WaitForSeconds(0.5f);
        (viewerScript as ViewerBoxing).SetPlayerAnimatorStatus(p_AttackPlayer, Boxing_CharacterAnimatorStatus.Ready);

        ChangePlayerIconToNowHP(p_AttackPlayer);
    }
    private IEnumerator PlayPlayerBeingHitEffect(int p_targetPlayer)
    {
        (viewerScript as ViewerBoxing).SetPlayerAnimatorStatus(p_targetPlayer, Boxing_CharacterAnimatorStatus.BeingHit);
        (viewerScript as ViewerBoxing).ChangePlayerIcon(p_targetPlayer, Boxing_CharacterIconType.BeingHit);
        yield return new WaitForSeconds(0.25f);
        yield return new WaitForSeconds(0.25f);
        (viewerScript as ViewerBoxing).SetPlayerAnimatorStatus(p_targetPlayer, Boxing_CharacterAnimatorStatus.Stop);
        ChangePlayerIconToNowHP(p_targetPlayer);
    }

    /// <summary>
    /// Bands with the default maximum of 25: 21 to 25 full, 16 to 20 three quarters, 11 to 15 half,
    /// 0 to 10 quarter. Negative HP leaves the icon unchanged.
    /// </summary>
    private void ChangePlayerIconToNowHP(int p_player)
    {
        if (playersHP[p_player] > 20)
        {
            (viewerScript as ViewerBoxing).ChangePlayerIcon(p_player, Boxing_CharacterIconType.HP_100Pencent);
        }
        else if (playersHP[p_player] > 15)
        {
            (viewerScript as ViewerBoxing).ChangePlayerIcon(p_player, Boxing_CharacterIconType.HP_75Pencent);
        }
        else if (playersHP[p_player] > 10)
        {
            (viewerScript as ViewerBoxing).ChangePlayerIcon(p_player, Boxing_CharacterIconType.HP_50Pencent);
        }
        else if (playersHP[p_player] >= 0)
        {
            (viewerScript as ViewerBoxing).ChangePlayerIcon(p_player, Boxing_CharacterIconType.HP_25Pencent);
        }
    }

    /// <summary>
    /// True only when exactly one player is above 0. With no survivors it returns false.
    /// </summary>
    private bool GameOverJudge(int p_player)
    {
        int liveCount = Game.MaxPlayer;
        for (int i = 0; i < Game.MaxPlayer; i++)
        {
            if (playersHP[i] == 0)
            {
                liveCount--;
            }
        }
        if (liveCount == 1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Ranks by hit count, with every surviving player ahead of every knocked-out one: survivors
    /// are keyed 1000 + hits, others just hits. Example: a survivor with 5 hits (1005) ranks above
    /// a knocked-out player with 12 hits (12).
    /// </summary>
    protected override void gameOver()
    {
        Game.Player = Players;

        int p, pp;
        // rankSerial ends as player indices in rank order. rankTemp and gameEndHP are swapped
        // alongside it, so each slot's key stays with its player.
        int[] rankSerial = new int[] { 0, 1, 2, 3 };
        int[] scoreTemp = new int[4];
        int[] rankTemp = new int[4];
        int[] gameEndHP = new int[4];
        for (p = 0; p < Game.MaxPlayer; p++)
        {
            scoreTemp[p] = GetPlayerHitCount(p, currentRound);
            rankTemp[p] = scoreTemp[p];
            gameEndHP[p] = playersHP[p];
        }
        for (p = 0; p < Game.MaxPlayer; p++)
        {
            for (pp = p + 1; pp < Game.MaxPlayer; pp++)
            {
                int a;
                int b;
                int c;
                if (gameEndHP[p] > 0)
                {
                    a = 1000 + rankTemp[p];
                }
                else
                {
                    a = rankTemp[p];
                }
                if (gameEndHP[pp] > 0)
                {
                    b = 1000 + rankTemp[pp];
                }
                else
                {
                    b = rankTemp[pp];
                }
                // Exchange sort in descending order: position p takes any later slot whose key is
                // strictly larger.
                if (b > a)
                {
                    c = rankSerial[p];
                    rankSerial[p] = rankSerial[pp];
                    rankSerial[pp] = c;
                    c = rankTemp[p];
                    rankTemp[p] = rankTemp[pp];
                    rankTemp[pp] = c;
                    c = gameEndHP[p];
                    gameEndHP[p] = gameEndHP[pp];
                    gameEndHP[pp] = c;
                }
            }
        }
        // Result lines are added per player index, while ranks come from the sorted indices:
        // Game.Player[rankSerial[c]] gets rank c, and 0 is the winner.
        for (int c = 0; c < Game.MaxPlayer; c++)
        {
            Game.Player[c].gameOverString.Add("Hit : " + scoreTemp[c].ToString());
            Game.Player[c].gameOverString.Add(string.Empty);
            Game.Player[c].gameOverString.Add(string.Empty);
            Game.Player[rankSerial[c]].rank = c;
        }
        Game.PlayerWinnerId = rankSerial[0];
        Game.LoadLevel(SceneMenu.GameOver);
    }

    /// <summary>
    /// Undoes the current dart. Its effect entries and knockout marks are cleared first, so the HP
    /// rebuild below leaves it out.
    /// </summary>
    protected override void returnDartProcess()
    {
        for (int i = 0; i < Game.MaxPlayer; i++)
        {
            playerHitData[currentRound, currentPlayer, i, currentDart] = 0;
            playersDeadTime[i, currentRound, currentDart] = false;
        }

        // 修正玩家回合，如果已經死亡，則根據死亡時間複數扣回來
        if (playersHP[currentPlayer] == 0)
        {
            // This tests HP from before the rebuild. A thrower at 0 is stepped back another dart,
            // with returnDartTimes lowered before returnDart is called again.
            returnDartTimes--;
            returnDart();
        }
        else
        {
            // 更新Hit被擊打者的hit
            int hitCount = GetPlayerHitCount(currentPlayer, currentRound);
            (viewerScript as ViewerBoxing).SetPlayerHitCount(currentPlayer, hitCount);
            // Rebuilds HP from the remaining entries, then refreshes KO flags, HP bars and icons
            // from the result.
            UpdatePlayerHP();
            for (int i = 0; i < Game.MaxPlayer; i++)
            {
                if (playersHP[i] == 0)
                {
                    (viewerScript as ViewerBoxing).SetKOPlayer(i, true);
                }
                else
                {
                    (viewerScript as ViewerBoxing).SetKOPlayer(i, false);
                }
                (viewerScript as ViewerBoxing).SetPlayerHP(i, playersHP[i], PlayerMaxHP);
                ChangePlayerIconToNowHP(i);
            }

            // Stops only the last stored effect pair; _coroutine_2 is always assigned together
            // with _coroutine_1.
            if (_coroutine_1 != null)
            {
                StopCoroutine(_coroutine_1);
                StopCoroutine(_coroutine_2);
            }

            ((ViewerBoxing)viewerScript).ShowCurrenPlayer(currentPlayer);
            ((ViewerBoxing)viewerScript).SetNowRound(currentRound + 1);
            ShowHitTip(currentPlayer);
            ShowLed();
        }
    }

    /// <summary>
    /// When the current round scored 0, writes a penalty into dart slot 2 of that round: the total
    /// over rounds 0..currentRound, halved, rounded up and negated. Example: a total of 7 gives
    /// ceil(3.5) = 4, stored as -4.
    /// </summary>
    protected override void passPlayerProcess()
    {
        if (Players[currentPlayer].getTotalScore(currentRound) == 0)
        {
            float totalScore = Players[currentPlayer].getTotalScore(0, currentRound);
            totalScore = Mathf.Ceil(totalScore / 2f) * -1;
            Players[currentPlayer].setData(currentRound, 2, Players[currentPlayer].getData(currentRound)[2][0], 0, 0, 0, 0, (int)totalScore);
        }
    }

    /// <summary>
    /// Advances to the next player above 0, wrapping to player 0 and the next round. The loop can
    /// only end while at least one player is above 0.
    /// </summary>
    protected override void nextPlayer()
    {
        currentDart = 0;

        // 跳過死掉的玩家
        do
        {
            currentPlayer++;

            if (currentPlayer >= Game.MaxPlayer)
            {
                currentPlayer = 0;
                currentRound++;
            }
        }
        while (playersHP[currentPlayer] == 0);

        // Past the last round, the indexes are pinned to the last valid round and player so that
        // arrays read during game over stay in range.
        if (currentRound >= Game.MaxRound)
        {
            currentRound = Game.MaxRound - 1;
            currentPlayer = Game.MaxPlayer - 1;
            gameOverFlag = true;
            gameOverCoroutine = StartCoroutine(gameOverStarter());
        }
        else
        {
            viewerScript.dartsCount = currentDart;
            viewerScript.SelectScoreBox(currentPlayer);
            m_startdelaystarttime = Time.time;

            for (int i = 0; i < Game.MaxPlayer; i++)
            {
                ChangePlayerIconToNowHP(i);
            }

            if (_coroutine_1 != null)
            {
                StopCoroutine(_coroutine_1);
                StopCoroutine(_coroutine_2);
            }

            ((ViewerBoxing)viewerScript).ShowCurrenPlayer(currentPlayer);
            ((ViewerBoxing)viewerScript).SetNowRound(currentRound + 1);
            ShowHitTip(currentPlayer);
            ShowLed();
        }
    }

    /// <summary>
    /// Starts the next round at the lowest-indexed player above 0. The skip loop needs at least one
    /// such player to stay in range.
    /// </summary>
    protected override void nextRound()
    {
        // 直接進到第二輪的第一個玩家
        currentDart = 0;
        currentPlayer = 0;
        currentRound++;

        // 跳過已死亡玩家
        while (playersHP[currentPlayer] == 0)
        {
            currentPlayer++;
        }

        viewerScript.dartsCount = currentDart;
        viewerScript.SelectScoreBox(currentPlayer);
        m_startdelaystarttime = Time.time;

        for (int i = 0; i < Game.MaxPlayer; i++)
        {
            ChangePlayerIconToNowHP(i);
        }

        if (_coroutine_1 != null)
        {
            StopCoroutine(_coroutine_1);
            StopCoroutine(_coroutine_2);
        }

        ((ViewerBoxing)viewerScript).ShowCurrenPlayer(currentPlayer);
        ((ViewerBoxing)viewerScript).SetNowRound(currentRound + 1);
        ShowHitTip(currentPlayer);
        ShowLed();

    }

    /// <summary>
    /// The row shown is always currentPlayer's. The argument only decides which column is drawn as
    /// the medicine box instead of a hit box.
    /// </summary>
    private void ShowHitTip(int p_CurrentPlayer)
    {
        for (int i = 0; i < Game.MaxPlayer; i++)
        {
            if (p_CurrentPlayer == i)
            {
                (viewerScript as ViewerBoxing).SetMedicineBox(i, playerCanHitData[currentRound, currentPlayer, i]);
            }
            else
            {
                (viewerScript as ViewerBoxing).SetHitBox(i, playerCanHitData[currentRound, currentPlayer, i]);
            }
        }
    }

    /// <summary>
    /// Sums every value the player recorded as attacker in rounds 0..p_TargetRound, heals on itself
    /// included. Example: a double on an opponent plus a single on its own zone counts 3.
    /// </summary>
    private int GetPlayerHitCount(int p_CurrentPlayer, int p_TargetRound)
    {
        int hitCount = 0;

        for (int roundIndex = 0; roundIndex <= p_TargetRound; roundIndex++)
        {
            for (int targetPlayer = 0; targetPlayer < Game.MaxPlayer; targetPlayer++)
            {
                for (int hitCountIndex = 0; hitCountIndex < 3; hitCountIndex++)
                {
                    hitCount += playerHitData[roundIndex, p_CurrentPlayer, targetPlayer, hitCountIndex];
                }
            }
        }

        return hitCount;
    }

    /// <summary>
    /// Picks the surviving player with the most hits, and the -1 start makes the first survivor
    /// always qualify. The strict comparison keeps the lowest index on ties, and 0 is returned if
    /// nobody is above 0.
    /// </summary>
    protected override int GetShowWinnerPlayer()
    {
        int winnerPlayer = 0;
        int winnerPlayerHitCount = -1;

        for (int i = 0; i < Game.MaxPlayer; i++)
        {
            if (playersHP[i] > 0)
            {
                Log.Show("Player" + i + " HP:" + playersHP[i] +
                    " Hit:" + GetPlayerHitCount(i, currentRound));

                if (GetPlayerHitCount(i, currentRound) > winnerPlayerHitCount)
                {
                    winnerPlayerHitCount = GetPlayerHitCount(i, currentRound);
                    winnerPlayer = i;
                }
            }
            else
            {
                Log.Show("Player" + i + " is dead.");
            }
        }

        return winnerPlayer;
    }


    /// <summary>
    /// Collects each living player's zones from the current attacker's row: only the first number
    /// for the attacker's own entry, all three for opponents. These are sent per player after that
    /// player's SetPlayerLedLight command. Zones appearing for more than one player are then sent
    /// again in a second batch.
    /// </summary>
    void ShowLed()
    {
        ledctrl.sendcmd(0x24, 0x19, 0x00, 0x08); //LED閃爍
        System.Collections.Generic.List<int> wrongarray = new System.Collections.Generic.List<int>();
        System.Collections.Generic.List<int> doublewrongarray = new System.Collections.Generic.List<int>();
        System.Collections.Generic.List<int>[] localarray = new System.Collections.Generic.List<int>[Game.MaxPlayer];

        // Knocked-out players still get an empty list, so SetPlayerLedLight runs for them but no
        // zones are sent.
        for (int i = 0; i < Game.MaxPlayer; i++)
        {
            localarray[i] = new System.Collections.Generic.List<int>();
            if (playersHP[i] == 0)
                continue;

            string[] old = Regex.Split(playerCanHitData[currentRound, currentPlayer, i], ",");

            // 如果是 target 當前玩家
            if (currentPlayer == i)
            {
                localarray[i].Add(int.Parse(old[0]));
                // wrongarray keeps first sightings and each repeat goes to doublewrongarray, so a
                // zone listed for three players appears there twice.
                if (!wrongarray.Contains(int.Parse(old[0])))
                {
                    wrongarray.Add(int.Parse(old[0]));
                }
                else
                {
                    doublewrongarray.Add(int.Parse(old[0]));
                }
            }
            // 如果是其他玩家
            else
            {
                for (int j = 0; j < 3; j++)
                {
                    localarray[i].Add(int.Parse(old[j]));
                    if (!wrongarray.Contains(int.Parse(old[j])))
                    {
                        wrongarray.Add(int.Parse(old[j]));
                    }
                    else
                    {
                        doublewrongarray.Add(int.Parse(old[j]));
                    }
                }
            }
        }
        for (int i = 0; i < Game.MaxPlayer; i++)
        {
            SetPlayerLedLight(i);

            for (int j = 0; j < localarray[i].Count; j++)
            {
                ledctrl.sendcmd(0x24, 0x15, 0x05, 100 + ledctrl.zoneconvert(localarray[i][j])); //LED指定區域亮燈閃爍
            }
        }
        ledctrl.sendcmd(0xFC, 0xFF, 0xFF, 0xFF);
        ledctrl.sendcmd(0x25, 0x45, 0x03, 0x03); //播放double聲音
        for (int i = 0; i < doublewrongarray.Count; i++)
        {
            ledctrl.sendcmd(0x24, 0x15, 0x05, 100 + ledctrl.zoneconvert(doublewrongarray[i])); //LED文字版亮燈
        }
        ledctrl.sendcmd(0x24, 0x15, 0x05, 80); //放電圈
    }

    /// <summary>
    /// Indexes 0 to 3 each send one fixed command; any other index sends nothing.
    /// </summary>
    private void SetPlayerLedLight(int p_player)
    {
        switch (p_player)
        {
            case 0:
                ledctrl.sendcmd(0x25, 0x45, 0x04, 0x04);//播放a玩家亮燈的聲音
                break;
            case 1:
                ledctrl.sendcmd(0x25, 0x45, 0x05, 0x05);//播放b玩家亮燈的聲音
                break;
            case 2:
                ledctrl.sendcmd(0x25, 0x45, 0x01, 0x01);//播放c玩家亮燈的聲音
                break;
            case 3:
                ledctrl.sendcmd(0x25, 0x45, 0x06, 0x06);//播放d玩家亮燈的聲音
                break;
        }
    }
    /// <summary>
    /// Picks a random opponent, so the loop needs at least two players to end, without looking at
    /// HP. It returns 3 plus the first number of the attacker's entry against that opponent, a zone
    /// IsHitTargetPlayer accepts for it.
    /// </summary>
    protected override int[] GetRobotHitTarget()
    {
        int target = 0;
        do
        {
            target = Random.Range(0, Game.MaxPlayer);
        } while (target == currentPlayer);

        string[] old = Regex.Split(playerCanHitData[currentRound, currentPlayer, target], ",");

        int[] hitData = new int[2];
        hitData[0] = 3;
        hitData[1] = System.Int32.Parse(old[0]);

        return hitData;
    }

    /// <summary>
    /// Only Boxing_Treatment is referenced by name. processData stores the other sounds as the bare
    /// numbers 1 to 5, which line up with these members.
    /// </summary>
    private enum AudioType
    {
        Boxing_Single = 1,
        Boxing_Double = 2,
        Boxing_Triple = 3,
        Boxing_Bull = 4,
        Boxing_DBull = 5,
        Boxing_Treatment = 6
    }
}
