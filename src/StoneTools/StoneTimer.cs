/*
 * Declares timer state, operation and update-level enums, once in StoneTools and once,
 * identically, in briribex.
 */
using briribex;
using UnityEngine;
using FENVENIA.Framework;
using FENVENIA.Framework.Tool;

namespace StoneTools
{
    /// <summary>
    /// 计时器的状态类型
    /// </summary>
    public enum CountTimeStateType
    {
        STOPED, PLAYING, PAUSED
    }
    public enum OperationType
    {
        NORMAL,
        PAUSED,
        STOP,
    }

    public enum UpdateLevel
    {
        S,
        S0,
        S00,
    }
}

namespace briribex
{
    /// <summary>
    /// 计时器的状态类型
    /// </summary>
    public enum CountTimeStateType
    {
        /// <summary>
        /// Same members in the same order as the StoneTools copy, so their integer values match.
        /// </summary>
        STOPED, PLAYING, PAUSED
    }
    public enum OperationType
    {
        NORMAL,
        PAUSED,
        STOP,
    }

    public enum UpdateLevel
    {
        S,
        S0,
        S00,
    }
}
