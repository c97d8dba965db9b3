/*
 * Holds this library's integer version number and its matching display string.
 */
using System;
using UnityEngine;

namespace BrareNia
{
    public class GaiaVersion
    {
        public const int Version = 1;
        public const string VersionDescription = "1.0";
    }
}
