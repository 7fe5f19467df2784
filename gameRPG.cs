/*
 * Runs a boss fight on top of gameSystem's turn loop. Each throw is recorded and the running total
 * for the turn is shown. When a turn ends, RoundEndEffect checks whether the last digit of that
 * total matches one of the round's three target digits. On a match it stores the total as the
 * player's damage for the round and recomputes boss HP from the whole damage table. Between rounds
 * the boss takes its damage off a random player's HP in additional slot 0; undoing darts zeroes
 * the turn's damage entry and recomputes HP, and gameOver ranks players by total damage dealt.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security;
using System.Security.Cryptography;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public class gameRPG : gameSystem {

    //Boss 陣列
    [System.Serializable]
    private class BOSS
    {
        /// <summary>
        /// Set in the inspector and scaled by player count in gameInit before HP is taken from it.
        /// </summary>
        public int maxHP;
        public int HP;
        public int damage;
        /// <summary>
        /// Indexed [round, player], and each cell holds one turn's total. AttackBoss overwrites a
        /// cell rather than adding to it, and UpdateBossHp recomputes HP as maxHP minus the sum of
        /// the cells.
        /// </summary>
        public int[,] damaged; //每個回合對boss造成的傷害
        /// <summary>
        /// Rows are rounds, and columns 0 to 2 each hold one target digit. Column 3 is allocated
        /// but never set here, and CanAttackBoss never compares it.
        /// </summary>
        public int[,] BossCanHitScores;
    }

    [SerializeField]
    private BOSS[] boss = new BOSS[1];

    /// <summary>
    /// Not assigned anywhere in this class, so every boss access here uses index 0.
    /// </summary>
    private int nowBossArray;

    protected override void gameInit()
    {
        ReSetDartsTip();

        for (int i = 0; i < boss.Length; i++)
        {
            // Adds 70% per extra player: a base of 1000 with 3 players becomes 1000 × (1 + 0.7 ×
            // 2) = 2400, truncated by the int cast.
            boss[i].maxHP = (int)(boss[i].maxHP * (1 + 0.7 * (Game.MaxPlayer - 1)));
            boss[i].HP = boss[i].maxHP;
            // Starts all zero, so no damage is counted until AttackBoss writes a cell.
            boss[i].damaged = new int[Game.MaxRound, Game.MaxPlayer];
        }

        for (int p_player = 0; p_player < Game.MaxPlayer; p_player++)
        {
            // Additional slot 0 serves as the player's HP, starting at 100; BossAttackPlayer
            // subtracts from it.
            Players[p_player].setAdditional(0, 100);
            Debug.Log("玩家" + p_player + "血量 : " + Players[p_player].getAdditional(0));
            ((ViewerRPG)viewerScript).setPlayerName(p_player, Players[p_player].name);
            ((ViewerRPG)viewerScript).setPlayerScore(p_player, 0);
            ((ViewerRPG)viewerScript).players[p_player].transform.Find("PlayerIcon").GetComponent<UnityEngine.UI.Image>().sprite = Sprite.Create(Players[p_player].photoMaterial.mainTexture as Texture2D, new Rect(0f, 0f, Players[p_player].photoMaterial.mainTexture.width, Players[p_player].photoMaterial.mainTexture.height), new Vector2(0.5f, 0.5f));
        }
        Debug.Log("最大回合 : " + Game.MaxRound);
        Debug.Log("Boss血量 : " + boss[nowBossArray].HP);
        // The damage table is still all zero here, so this only pushes full HP to the display.
        UpdateBossHp(1);

        RandomBossHitArray();

        ((ViewerRPG)viewerScript).UpdateTipText(0, boss[nowBossArray].BossCanHitScores);
        ((ViewerRPG)viewerScript).UpdateCurrentRoundDamge(0);
    }

    private void RandomBossHitArray()
    {
        boss[nowBossArray].BossCanHitScores = new int[Game.MaxRound, 4];//對應回合可擊中的數字

        for (int i = 0; i < Game.MaxRound; i++)
        {
            // The int overload of Random.Range excludes its upper bound, so the three digits come
            // from 0–3, 4–6 and 7–9 and never coincide within a round.
            int t_whichArea1 = UnityEngine.Random.Range(0, 4); //單
            int t_whichArea2 = UnityEngine.Random.Range(4, 7); //三
            int t_whichArea3 = UnityEngine.Random.Range(7, 10); //雙

            boss[nowBossArray].BossCanHitScores[i, 0] = t_whichArea1;
            boss[nowBossArray].BossCanHitScores[i, 1] = t_whichArea2;
            boss[nowBossArray].BossCanHitScores[i, 2] = t_whichArea3;
        }
    }

    protected override void frameUpdate()
    {
    }

    protected override void processData(int data, int[] message)
    {
        base.processData(data, message);
        // Only codes 0 to 82 are handled as a throw here; anything else is left to the base call
        // above.
        if (data >= 0 && data <= 82)
        {
            int damage = 0;
            // The dart is stored with damage 0, followed by the hit's score and multiplier from
            // message. The running total below reads these back as fields 3 and 4 of each dart
            // record.
            Players[currentPlayer].setData(currentRound, currentDart, data, damage, 1, message[0], message[1]);

            if (message[0] == 0)
            {
                ((ViewerRPG)viewerScript).SetScoreStatus(currentDart, "Miss", 0);
            }
            else
            {

                string tDatax = message[1].ToString();

                // A multiplier code of 4 is shown, and counted below, as a single.
                if (message[1] == 4)
                {
                    tDatax = "1";
                }

                ((ViewerRPG)viewerScript).SetScoreStatus(currentDart, (message[0] + "x" + tDatax), 0);
            }

            int tDamge = 0;
            int[][] tData = Players[currentPlayer].getData(currentRound);
            // Includes the dart just thrown (<= currentDart). For example, a treble 20 plus a
            // single 5 gives 20×3 + 5×1 = 65.
            for (int i = 0; i <= currentDart; i++)
            {
                int tMutible = (tData[i][4] == 4) ? 1 : tData[i][4];
                tDamge = tDamge + tData[i][3] * tMutible;
            }
            ((ViewerRPG)viewerScript).UpdateCurrentRoundDamge(tDamge);

        }
    }

    protected override void gameOver()
    {
        Game.Player = this.Players;
        // Sized for at most four players. playid is swapped along with damge, so index i ends up
        // holding the player ranked i.
        int[] damge = new int[4];
        int[] playid = new int[] { 0, 1, 2, 3 };

        for (int p_player = 0; p_player < Game.MaxPlayer; p_player++)
        {
            for (int i = 0; i < Game.MaxRound; i++)
            {
                damge[p_player] += boss[nowBossArray].damaged[i, p_player];
            }

            Debug.Log("玩家 " + p_player + " " + damge[p_player]);
        }

        int t_temp;
        int t_temp1;
        // Exchange sort, descending by total damage, moving player ids alongside, so rank 0 goes to
        // the highest damage.
        for (int i = 0; i < Game.MaxPlayer; i++)
        {
            for (int j = i + 1; j < Game.MaxPlayer; j++)
            {
                if (damge[i] < damge[j])
                {
                    t_temp = damge[j];
                    damge[j] = damge[i];
                    damge[i] = t_temp;

                    t_temp1 = playid[j];
                    playid[j] = playid[i];
                    playid[i] = t_temp1;
                }
            }
        }

        for (int p_player = 0; p_player < Game.MaxPlayer; p_player++)
        {
            // The damage line goes to the player at that rank, while the two empty lines are
            // appended by plain index; across the loop every player still gets one of each.
            Game.Player[playid[p_player]].gameOverString.Add(("Damge : " + damge[p_player]).ToString());
            Game.Player[p_player].gameOverString.Add(string.Empty);
            Game.Player[p_player].gameOverString.Add(string.Empty); ;
            Game.Player[playid[p_player]].rank = p_player;
        }
        Game.PlayerWinnerId = playid[0];

        Game.LoadLevel(SceneMenu.GameOver);

    }

    protected override void returnDartProcess()
    {

        int tPlayer = currentPlayer;

        // Redraws the turn after darts are taken back. Darts before currentDart are shown again,
        // with a zero score as Miss, and the slots from currentDart up to the third are reset.
        int[][] tData = Players[currentPlayer].getData(currentRound);

        for (int i = 0; i < currentDart; i++)
        {
            if (tData[i][3] == 0)
            {
                ((ViewerRPG)viewerScript).SetScoreStatus(i, "Miss", 0);
            }
            else
            {
                int tMutible = (tData[i][4] == 4) ? 1 : tData[i][4];
                ((ViewerRPG)viewerScript).SetScoreStatus(i, (tData[i][3].ToString() + "x" + tMutible), 0);
            }
        }

        for (int i = currentDart; i < 3; i++)
        {
            ((ViewerRPG)viewerScript).SetScoreStatus(i, "Reset", currentPlayer + 1);
        }

        ((ViewerRPG)viewerScript).UpdateTipText(currentRound, boss[nowBossArray].BossCanHitScores);

        int tDamge = 0;
        // Counts only darts before currentDart, unlike processData, which also includes the
        // current one.
        for (int i = 0; i < currentDart; i++)
        {
            int tMutible = (tData[i][4] == 4) ? 1 : tData[i][4];
            tDamge = tDamge + tData[i][3] * tMutible;
        }
        ((ViewerRPG)viewerScript).UpdateCurrentRoundDamge(tDamge);

        //Boss 血量更新
        boss[nowBossArray].damaged[currentRound, currentPlayer] = 0;
        // Zeroing this turn's cell and recomputing HP through currentRound undoes any hit
        // RoundEndEffect recorded for the turn.
        UpdateBossHp(currentRound);

    }

    protected override void passPlayerProcess()
    {
        // Only a turn that scored nothing is penalised. The player's total for rounds 0 through
        // currentRound is halved, rounded up and negated (45 becomes −23). It is then written onto
        // the round's third dart, keeping that record's first field.
        if (Players[currentPlayer].getTotalScore(currentRound) == 0)
        {
            float tScore = Players[currentPlayer].getTotalScore(0, currentRound);
            tScore = Mathf.Ceil(tScore / 2) * -1;
            Players[currentPlayer].setData(currentRound, 2, Players[currentPlayer].getData(currentRound)[2][0], 0, 0, 0, 0, (int)tScore);
        }
    }

    protected override void nextPlayer()
    {
        currentDart = 0;
        currentPlayer++;

        viewerScript.dartsCount = currentDart;
        viewerScript.SelectScoreBox(currentPlayer);
        m_startdelaystarttime = Time.time;

        ReSetDartsTip();
        ((ViewerRPG)viewerScript).ShowCurrenPlayer(currentPlayer);
        ((ViewerRPG)viewerScript).UpdateCurrentRoundDamge(0);
    }

    protected override void nextRound()
    {
        currentDart = 0;
        currentPlayer = 0;
        // Rounds are zero-based internally, so the label below shows currentRound + 1.
        currentRound++;
        if (viewerScript.txtRound)
        {
            ((ViewerRPG)viewerScript).SetNowRound(currentRound + 1);
        }
        viewerScript.dartsCount = currentDart;
        viewerScript.SelectScoreBox(currentPlayer);
        m_startdelaystarttime = Time.time;

        ReSetDartsTip();

        //Boss 攻擊呢
        BossAttackPlayer();

        ((ViewerRPG)viewerScript).UpdateTipText(currentRound, boss[nowBossArray].BossCanHitScores);
        ((ViewerRPG)viewerScript).ShowCurrenPlayer(currentPlayer);
        ((ViewerRPG)viewerScript).UpdateCurrentRoundDamge(0);
    }

    /// <summary>
    /// Picks one player from 0 to MaxPlayer − 1, since the int Range excludes its upper bound, and
    /// lowers that player's slot-0 HP by the boss's damage.
    /// </summary>
    private void BossAttackPlayer()
    {
        int t_whichPlayer = UnityEngine.Random.Range(0, Game.MaxPlayer);
        Players[t_whichPlayer].setAdditional(0, Players[t_whichPlayer].getAdditional(0) - boss[nowBossArray].damage);
        Debug.Log("玩家" + t_whichPlayer + "血量 : " + Players[t_whichPlayer].getAdditional(0));
    }

    //Boss可擊中的數字
    private bool CanAttackBoss()
    {
        // Only the last digit of the total of darts before currentDart matters. For example, 47
        // gives 7, which hits if any of the round's three targets is 7.
        int[][] tData = Players[currentPlayer].getData(currentRound);

        int tDamge = 0;
        for (int i = 0; i < currentDart; i++)
        {
            int tMutible = (tData[i][4] == 4) ? 1 : tData[i][4];
            tDamge = tDamge + tData[i][3] * tMutible;
        }
        Debug.Log("總傷害 : " + tDamge);

        //是否有擊中可擊中邊區
        if (tDamge % 10 == boss[nowBossArray].BossCanHitScores[currentRound, 0]
          || tDamge % 10 == boss[nowBossArray].BossCanHitScores[currentRound, 1]
          || tDamge % 10 == boss[nowBossArray].BossCanHitScores[currentRound, 2])
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    private void AttackBoss()
    {

       int[][] tData = Players[currentPlayer].getData(currentRound);

        int tDamge = 0;
        for (int i = 0; i < currentDart; i++)
        {
            int tMutible = (tData[i][4] == 4) ? 1 : tData[i][4];
            tDamge = tDamge + tData[i][3] * tMutible;
        }
        // Assigns rather than adds, so repeating the call for the same turn does not double the
        // damage.
        boss[nowBossArray].damaged[currentRound, currentPlayer] = tDamge;

    }

    private void UpdateBossHp(int p_currentRound)
    {
        Debug.Log("現在回合 : " + p_currentRound);
        int totalDamged = 0;
        // Sums rounds 0 through p_currentRound inclusive for every player. HP can fall below zero,
        // and GameOverJudge treats anything at or below zero as defeated.
        for (int i = 0; i <= p_currentRound; i++)
        {
            for (int j = 0; j < Game.MaxPlayer; j++)
            {
                totalDamged += boss[nowBossArray].damaged[i, j];
            }
        }

        boss[nowBossArray].HP = boss[nowBossArray].maxHP - totalDamged;
        Debug.Log("Boss 血量百分比 : " + (float)boss[nowBossArray].HP / (float)boss[nowBossArray].maxHP);
        ((ViewerRPG)viewerScript).UpdateBossHP(boss[nowBossArray].HP, boss[nowBossArray].maxHP);
    }

    protected override IEnumerator RoundEndEffect()
    {

        // On a hit, the damage is stored and HP recomputed before the game-over check, so the
        // final hit can end the game. The chosen effect stays up for one second, and then both
        // effects are hidden.
        if (CanAttackBoss())
        {
            Debug.Log("擊中特效");
            AttackBoss();
            UpdateBossHp(currentRound);
            if (GameOverJudge())
            {
                gameOverFlag = true;
                gameOverCoroutine = StartCoroutine(gameOverStarter());
            }
            ((ViewerRPG)viewerScript).HitBossEffect(true);
        }
        else
        {
            Debug.Log("未擊中特效");
            ((ViewerRPG)viewerScript).NotHitBossEffect(true);
        }

        yield return new WaitForSeconds(1f);

        ((ViewerRPG)viewerScript).HitBossEffect(false);
        ((ViewerRPG)viewerScript).NotHitBossEffect(false);
    }

    protected override void StopRoundEndEffect()
    {
        // Hides both effects in case RoundEndEffect did not reach its closing lines.
        base.StopRoundEndEffect();

        ((ViewerRPG)viewerScript).NotHitBossEffect(false);
        ((ViewerRPG)viewerScript).HitBossEffect(false);
    }

    private void ReSetDartsTip()
    {
        // Resets all three dart slots, tagging them with the 1-based current player.
        for (int i = 0; i < 3; i++)
        {
            ((ViewerRPG)viewerScript).SetScoreStatus(i, "Reset", currentPlayer + 1);
        }
    }

    private bool GameOverJudge()
    {
        if (boss[nowBossArray].HP <= 0)
        {
            return true;
        }
        return false;
    }
}
