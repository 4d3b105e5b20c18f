/*
 * Flags for formatting a number as text; they combine, so PositiveSign | NumberGroup is 3 and asks
 * for both.
 */
using System;

namespace Engine.DebugTools
{
    [Flags]
    public enum AppendNumberOptions
    {
        /// <summary>
        /// No formatting options.
        /// </summary>
        None = 0,
        /// <summary>
        /// Use positive sign.
        /// </summary>
        PositiveSign = 1 << 0,
        /// <summary>
        /// Use group number seperator.
        /// </summary>
        NumberGroup = 1 << 1,
    }
}
