using UnityEngine;

/// <summary>
/// Holds the current effect and the video file names used for each effect.
/// </summary>
public static class SouseEffect
{
    /// <summary>
    /// Effect codes for hit results, player change, winner and test.
    /// </summary>
    public enum EffectEnum
    {
        NULL = -1,
        /// <summary>
        /// 失手了
        /// </summary>
        Miss = 1,
        /// <summary>
        /// 一鏢
        /// </summary>
        OneDart = 2,
        /// <summary>
        /// 二鏢
        /// </summary>
        DoulseDart = 3,
        /// <summary>
        /// 三鏢
        /// </summary>
        ThreeDart = 4,
        /// <summary>
        /// 投中Bull
        /// </summary>
        Bull = 5,
        /// <summary>
        /// 投中DBull
        /// </summary>
        DBull = 6,
        /// <summary>
        /// 爆點
        /// </summary>
        Bust = 7,
        /// <summary>
        /// 投中480以下
        /// </summary>
        LowTon = 8,
        /// <summary>
        /// 投中480以上
        /// </summary>
        HighTon = 9,
        /// <summary>
        /// 投中180
        /// </summary>
        HatTrick = 10,
        /// <summary>
        /// 投中540
        /// </summary>
        Ton80 = 11,
        /// <summary>
        /// 投中 15/16/17/18/19/20/Bull
        /// </summary>
        ThreentheBlack = 12,
        /// <summary>
        /// 投中10/11/12/13/14/15/16
        /// </summary>
        ThreeInABed = 13,
        /// <summary>
        /// 15/16/17/18/19/20/Bull/10/11/12/13/14/15/16全中
        /// </summary>
        Whitehorse = 14,
        /// <summary>
        /// 玩家交接
        /// </summary>
        Playerswitch = 15,

        /// <summary>
        /// Values 16 and 17 have no video file listed below.
        /// </summary>
        Winner = 16,
        TestOK = 17
    }
    public static EffectEnum Effect = EffectEnum.NULL;

    /// <summary>
    /// The name DULL holds the Bull video file name.
    /// </summary>
    public const string DULL = "Bull.mp4";
    public const string DBULL = "DBull.mp4";
    public const string LOWTON = "LowTon.mp4";
    public const string HIGHTON = "HighTon.mp4";
    public const string HATTRICK = "HatTrick.mp4";
    public const string TON80 = "Ton80.mp4";
    public const string THREETHEBLACK = "ThreeTheBlack.mp4";
    public const string THREEINABED = "ThreeInABed.mp4";

    public static MediaPlayerCtrl effect;
}
