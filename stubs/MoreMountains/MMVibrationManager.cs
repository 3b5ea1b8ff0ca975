// Stand-in for NiceVibrations' MMVibrationManager (phone haptics): logs each request.
using System;
using UnityEngine;

namespace MoreMountains.NiceVibrations
{
    public static class MMVibrationManager
    {
        // Takes the game's HapticTypes (declared in src/, so typed as Enum here).
        public static void Haptic(Enum type)
        {
            Engine.Print("[haptic] " + type);
        }

        public static void AndroidCancelVibrations()
        {
            Engine.Print("[haptic] cancel");
        }
    }
}
