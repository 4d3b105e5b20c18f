/*
 * Bit flags for placement: one horizontal and one vertical bit combine into nine named positions,
 * so TopLeft is Top | Left, which is 8 | 1 = 9.
 */
using System;

namespace Engine.DebugTools
{
    [Flags]
    public enum Alignment
    {
        None = 0,
        Left = 1 << 0,
        Right = 1 << 1,
        HorizontalCenter = 1 << 2,
        Top = 1 << 3,
        Bottom = 1 << 4,
        VerticalCenter = 1 << 5,

        TopLeft = Top | Left,
        TopRight = Top | Right,
        TopCenter = Top | HorizontalCenter,
        BottomLeft = Bottom | Left,
        BottomRight = Bottom | Right,
        BottomCenter = Bottom | HorizontalCenter,
        CenterLeft = VerticalCenter | Left,
        CenterRight = VerticalCenter | Right,
        Center = VerticalCenter | HorizontalCenter
    }
}
