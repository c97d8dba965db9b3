/*
 * Enumerates four directions, Up, Donw, Left and Right, valued zero to three.
 */
using BrareNia.ActionResults;
using BrareNia.Attachment;
using UnityEngine;

namespace BrareNia
{
    public enum DirectionType
    {
        Up,
        Donw,
        Left,
        Right
    }
}
