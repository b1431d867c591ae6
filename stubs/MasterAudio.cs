// Stand-in for the MasterAudio asset's mixer: no sound is made; it keeps which sound groups play.
using System.Collections.Generic;

namespace DarkTonic.MasterAudio
{
    public static class MasterAudio
    {
        private static readonly HashSet<string> s_PlayingGroups = new HashSet<string>();

        public static void PlaySound(string soundGroupName)
        {
            s_PlayingGroups.Add(soundGroupName);
        }

        public static void StopAllOfSound(string soundGroupName)
        {
            s_PlayingGroups.Remove(soundGroupName);
        }

        public static bool IsPlaying(string soundGroupName)
        {
            return s_PlayingGroups.Contains(soundGroupName);
        }
    }
}
