/*
 * Holds a version string and a pair key as two settable properties.
 */
using System;

namespace FitnessBandCore
{
    public class VersionData
    {
        public string Version { get; set; }
        public string PairKey { get; set; }
    }
}
