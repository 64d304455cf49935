/*
 * Static fields shared by the game's scripts for the whole session; they survive scene reloads, so
 * Restart keeps their values. GameManager fills _CharsUnlocked in Awake, lowers the booster counts
 * in StartGame, and reads speed, gap and teleport flags from here.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameSettings {
    public static int _GamePlays = 0,
                     _RoundPlays = 0,
                     _Multipler = 1,
                     _RewardPrize = 0;

    public static float _MainSpeed = 0f,
                         _PrevMainSpeed = 0f,
                         _Gap = 1f,
                         _GemTime = 10f;

    public static int _GemRewardType = 0;

    public static bool _TargetLaser = false,
                       _Teleported = false,
                       _IsTeleporting = false,
                       _IsSplitting = false,
                       _Restart = false,
                       _SFX = true,
                       _Music = true,
                       _HasRated = false;
                       
    public static List<bool> _Burnt = new List<bool>();

    public static List<int> _CharsUnlocked = new List<int>();

    public static int _GemBought = 0,
                     _ScoreBought = 0;

    public static float _GemIncrease = 1f,
                         _ScoreIncrease = 0f;

    public static int _StartingClones = 1;

    public static bool _MaxDuplicator = false;

    /// <summary>
    /// Booster counts: each nonzero count arms its booster for one round, and StartGame then lowers
    /// it by one.
    /// </summary>
    public static int _DoubleCloneBooster = 0,
                      _StartMaxClonesBooster = 0,
                      _TwoTimesScoreBooster = 0;
}
