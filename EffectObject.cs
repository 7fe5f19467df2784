using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game categories of Game.Type, the award that a round's darts earn, and the queue that plays
/// the hit effects one after another.
/// </summary>
public static class EffectObject
{
    /// <summary>
    /// The award codes; the numbers are those of EffectType.
    /// </summary>
    public enum effectCode
    {
        Null = -1,
        Bull = 0,
        DBull = 1,
        HatTrick = 2,
        LowTon = 3,
        HighTon = 4,
        ThreeInABed = 5,
        ThreeInTheBlack = 6,
        Ton80 = 7,
        WhiteHorse = 8,
        Mark5 = 9,
        Mark6 = 10,
        Mark7 = 11,
        Mark8 = 12,
        Mark9 = 13
    }

    /// <summary>
    /// True while an effect of the queue is showing.
    /// </summary>
    public static bool IsPlaying
    {
        get { return busy && runner != null; }
    }

    private static readonly List<PlayObject> playList = new List<PlayObject>();
    private static PlayObject current;
    private static GameObject currentMovie;
    private static Runner runner;
    private static Coroutine playing;
    private static bool busy;

    /// <summary>
    /// Seconds a bull effect and a round award show when the effect has no object of its own.
    /// </summary>
    private const int BULL_TIME = 2;
    private const int AWARD_TIME = 4;

    private static readonly GameType[] Game01Types = new GameType[] {
        GameType._2201, GameType._Game501, GameType._Five01, GameType._Game01BO, GameType._DoubleBonusOut,
        GameType._TripleBonusOut, GameType._CountOut, GameType.Five01, GameType.Game01BO, GameType.DoubleBonusOut,
        GameType.TripleBonusOut, GameType.CountOut, GameType.X01, GameType.X01P, GameType.type_1501_split };

    private static readonly GameType[] FreezeTypes = new GameType[] {
        GameType.FREEZE401, GameType.FREEZE601, GameType.FREEZE1001, GameType.FREEZE2001 };

    #region Game categories

    /// <summary>
    /// The 01 games: codes 201-209, the 01 legs of a match (702, 703, 708) and the named 01 modes.
    /// </summary>
    public static bool Is01Game()
    {
        int code = (int)Game.Type;
        return (code >= 201 && code <= 209) || code == 702 || code == 703 || code == 708 || Array.IndexOf(Game01Types, Game.Type) >= 0;
    }

    /// <summary>
    /// The Freeze 01 games: codes 211-217 and the named Freeze modes (Freeze Cricket is a cricket).
    /// </summary>
    public static bool IsFreezeGame()
    {
        int code = (int)Game.Type;
        return (code >= 211 && code <= 217) || Array.IndexOf(FreezeTypes, Game.Type) >= 0;
    }

    /// <summary>
    /// The cricket games that the Cricket scene plays: codes 301-309, the cricket leg 707 and every
    /// named cricket mode (Cricket Count-Up, 310, is played as a count-up mode).
    /// </summary>
    public static bool IsCricketGame()
    {
        int code = (int)Game.Type;
        return (code >= 301 && code <= 309) || code == 707 || NamedModeHas("cricket");
    }

    public static bool IsCountUpGame()
    {
        int code = (int)Game.Type;
        return code == 101 || code == 102 || NamedModeHas("countup");
    }

    /// <summary>
    /// The legs of a medley match (702-708) and the named medley modes.
    /// </summary>
    public static bool IsMedley()
    {
        int code = (int)Game.Type;
        return (code >= 702 && code <= 708) || NamedModeHas("medley");
    }

    /// <summary>
    /// Modes without a game code (2000 on) have one name each, so their name tells their kind.
    /// </summary>
    private static bool NamedModeHas(string p_part)
    {
        return (int)Game.Type >= 2000 && Game.Type.ToString().ToLower().Contains(p_part);
    }

    #endregion

    #region Awards

    /// <summary>
    /// The award of a round so far. roundData holds the round's darts ({code, zone, times, effect
    /// zone, effect times, bonus}; a zone of -1 is a dart not thrown); a hit is read from its
    /// effect zone and times, so a dart whose effect times is 0 counts for nothing. Once the third
    /// dart is in, the round's award comes first; otherwise a bull on the last dart gives Bull or
    /// DBull. Null when nothing is earned.
    /// </summary>
    public static effectCode getEffectCode(int[][] roundData)
    {
        int last = -1;
        for (int i = 0; i < roundData.Length; i++)
        {
            if (roundData[i] != null && roundData[i][1] != -1)
            {
                last = i;
            }
        }
        if (last < 0)
        {
            return effectCode.Null;
        }
        if (last == 2)
        {
            effectCode award = GetRoundAward(roundData);
            if (award != effectCode.Null)
            {
                return award;
            }
        }
        if (IsBull(roundData[last]))
        {
            return IsInnerBull(roundData[last]) ? effectCode.DBull : effectCode.Bull;
        }
        return effectCode.Null;
    }

    /// <summary>
    /// Three bulls: three in the black when all three are inner bulls, else a hat trick. Cricket:
    /// three in a bed (three darts in one double or treble bed), white horse (trebles of three
    /// different numbers of 15-20), else 5 to 9 marks. Other games: ton 80 (180), three in a bed,
    /// high ton (151-179), low ton (100-150).
    /// </summary>
    private static effectCode GetRoundAward(int[][] roundData)
    {
        int bulls = 0, innerBulls = 0, points = 0, marks = 0;
        bool sameBed = Times(roundData[0]) >= 2;
        List<int> trebles = new List<int>();
        for (int i = 0; i < 3; i++)
        {
            int zone = roundData[i][3];
            int times = Times(roundData[i]);
            if (IsBull(roundData[i]))
            {
                bulls++;
                if (IsInnerBull(roundData[i]))
                {
                    innerBulls++;
                }
            }
            points += zone * times;
            if ((zone >= 15 && zone <= 20) || zone == 25)
            {
                marks += times;
            }
            if (times == 3 && zone >= 15 && zone <= 20 && !trebles.Contains(zone))
            {
                trebles.Add(zone);
            }
            sameBed = sameBed && roundData[i][0] == roundData[0][0] && zone == roundData[0][3] && times == Times(roundData[0]);
        }

        if (bulls == 3)
        {
            return innerBulls == 3 ? effectCode.ThreeInTheBlack : effectCode.HatTrick;
        }
        if (IsCricketGame())
        {
            if (sameBed)
            {
                return effectCode.ThreeInABed;
            }
            if (trebles.Count == 3)
            {
                return effectCode.WhiteHorse;
            }
            if (marks >= 5)
            {
                return effectCode.Mark5 + Math.Min(marks, 9) - 5;
            }
            return effectCode.Null;
        }
        if (points == 180)
        {
            return effectCode.Ton80;
        }
        if (sameBed)
        {
            return effectCode.ThreeInABed;
        }
        if (points > 150)
        {
            return effectCode.HighTon;
        }
        if (points >= 100)
        {
            return effectCode.LowTon;
        }
        return effectCode.Null;
    }

    /// <summary>
    /// The effect times of a dart; 4 (the outer single) is a single.
    /// </summary>
    private static int Times(int[] dart)
    {
        return dart[4] == 4 ? 1 : Math.Max(dart[4], 0);
    }

    private static bool IsBull(int[] dart)
    {
        return dart[3] == 25 && Times(dart) > 0;
    }

    /// <summary>
    /// Code 81 is the outer bull even where it scores 50.
    /// </summary>
    private static bool IsInnerBull(int[] dart)
    {
        return IsBull(dart) && Times(dart) == 2 && dart[0] != 81;
    }

    #endregion

    #region Playing

    /// <summary>
    /// Plays the award that this round of the player has earned so far, if any.
    /// </summary>
    public static void Play(int player, int[][] roundData)
    {
        effectCode code = getEffectCode(roundData);
        if (code != effectCode.Null)
        {
            PlayEffect(player, code, code > effectCode.DBull, 0, 0, 0, PlayObjectType.Serialized, string.Empty, null);
        }
    }

    /// <summary>
    /// Plays one award of a player. With a target the effect is the caller's own object (name and
    /// type as PlayObject plays them); without one it is the player's chosen effect for the award,
    /// or the default one. A delayed effect waits for the ones before it; any other stops them.
    /// The marks of the three darts are part of the call for mark awards.
    /// </summary>
    public static void PlayEffect(int player, effectCode code, bool delayed, int mark1, int mark2, int mark3, PlayObjectType type, string name, GameObject target)
    {
        if (code == effectCode.Null)
        {
            return;
        }
        if (!delayed)
        {
            Stop();
        }
        PlayObject play = new PlayObject();
        if (target != null)
        {
            play.SetPlayObject(type, name, target);
        }
        else
        {
            play.SetPlayObject(PlayObjectType.Movie, EffectName(player, code), null, code > effectCode.DBull ? AWARD_TIME : BULL_TIME);
        }
        AddToList(play);
        PlayInTheLsit();
    }

    /// <summary>
    /// Plays one effect at once, in place of what is playing.
    /// </summary>
    public static void Play_New(PlayObjectType type, string name, GameObject target)
    {
        Stop();
        PlayObject play = new PlayObject();
        play.SetPlayObject(type, name, target);
        AddToList(play);
        PlayInTheLsit();
    }

    public static void AddToList(PlayObject play)
    {
        playList.Add(play);
    }

    /// <summary>
    /// Plays the list in order, unless it is already being played.
    /// </summary>
    public static void PlayInTheLsit()
    {
        if (runner == null)
        {
            GameObject holder = new GameObject("EffectObject");
            UnityEngine.Object.DontDestroyOnLoad(holder);
            runner = holder.AddComponent<Runner>();
            busy = false;
        }
        if (busy || playList.Count == 0)
        {
            return;
        }
        busy = true;
        playing = runner.StartCoroutine(PlayList());
    }

    /// <summary>
    /// Stops the effect that is showing and drops the list.
    /// </summary>
    public static void Stop()
    {
        playList.Clear();
        if (playing != null && runner != null)
        {
            runner.StopCoroutine(playing);
        }
        playing = null;
        busy = false;
        EndCurrent();
    }

    private static IEnumerator PlayList()
    {
        while (playList.Count > 0)
        {
            current = playList[0];
            playList.RemoveAt(0);
            IEnumerator routine = current.PlayedObject != null ? current.GetPlayRoutine() : PlayMovie(current);
            // Stepped here, so that an effect whose objects are missing ends instead of holding
            // the list.
            while (routine != null)
            {
                object step;
                try
                {
                    if (!routine.MoveNext())
                    {
                        break;
                    }
                    step = routine.Current;
                }
                catch (Exception e)
                {
                    Debug.LogError("Effect " + current.PlayedName + ": " + e.Message);
                    break;
                }
                yield return step;
            }
            EndCurrent();
        }
        busy = false;
    }

    /// <summary>
    /// An effect without an object of its own: its prefab, if there is one, shows for the
    /// effect's time.
    /// </summary>
    private static IEnumerator PlayMovie(PlayObject play)
    {
        GameObject prefab = Resources.Load("Prefabs/Effect/" + play.PlayedName) as GameObject;
        if (prefab != null)
        {
            currentMovie = (GameObject)UnityEngine.Object.Instantiate(prefab);
        }
        play.isPlaying = true;
        yield return new WaitForSeconds(play.time);
    }

    private static void EndCurrent()
    {
        if (currentMovie != null)
        {
            UnityEngine.Object.Destroy(currentMovie);
        }
        currentMovie = null;
        if (current != null)
        {
            current.isPlaying = false;
            if (current.PlayedObject != null && current.GetPlayObjectType() != PlayObjectType.Sound)
            {
                current.PlayedObject.SetActive(false);
            }
        }
        current = null;
    }

    /// <summary>
    /// The player's own effect for this award in this kind of game, else the default one; the
    /// mark awards have one effect each.
    /// </summary>
    private static string EffectName(int player, effectCode code)
    {
        int index = (int)code;
        if (code > effectCode.WhiteHorse)
        {
            return EffectType.effectPostString[index];
        }
        int game = IsCricketGame() ? 1 : (IsCountUpGame() ? 2 : 0);
        if (Game.Player != null && player >= 0 && player < Game.Player.Length && Game.Player[player] != null)
        {
            string custom = Game.Player[player].specialEffects.effectName[index][game];
            if (!string.IsNullOrEmpty(custom))
            {
                return custom;
            }
        }
        string[][] defaults = new string[][] {
            GlobalData.Custom_Bull, GlobalData.Custom_DBull, GlobalData.Custom_HatTrick, GlobalData.Custom_LowTon,
            GlobalData.Custom_HighTon, GlobalData.Custom_ThreeInTheBed, GlobalData.Custom_ThreeInTheBlack,
            GlobalData.Custom_Ton80, GlobalData.Custom_WhiteHorse };
        return defaults[index][0];
    }

    #endregion

    /// <summary>
    /// Runs the queue's coroutines.
    /// </summary>
    private class Runner : MonoBehaviour
    {
    }
}
