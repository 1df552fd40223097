// Stand-in for the maker's framework (PengeSoft.Data), which can't be had: rebuilt from what the
// project's files call.
using System;
using System.Collections.Generic;

namespace PengeSoft.Data
{
    /// <summary>Integer constants used as row-kind codes and depth steps.</summary>
    public static class Consts
    {
        public const int IntOne = 1;
        public const int IntTwo = 2;
        public const int IntThree = 3;
        public const int IntFive = 5;
    }
}

namespace PengeSoft.EntEx
{
    /// <summary>Registry of packet classes by numeric type id; registering a pair again is fine.</summary>
    public static class ObjManager
    {
        private static readonly Dictionary<int, Type> _Types = new Dictionary<int, Type>();

        public static void RegisteEx(int id, Type type)
        {
            lock (_Types) _Types[id] = type;
        }
    }
}
