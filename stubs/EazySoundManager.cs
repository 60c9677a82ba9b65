// Stand-in for Eazy Sound Manager (Hellmade.Sound) on a machine with no sound device: it prints what
// would sound and at what volume, and keeps the music that is playing so StopAllMusic stops it.
using System;
using UnityEngine;

namespace Hellmade.Sound
{
    public static class EazySoundManager
    {
        private static AudioClip music;

        public static int PlaySound(AudioClip clip, float volume)
        {
            Console.WriteLine("[Sound] " + clip?.name + " at volume " + volume);
            return 0;
        }

        public static int PlayMusic(AudioClip clip, float volume, bool loop, bool persist)
        {
            music = clip;
            Console.WriteLine("[Music] plays " + clip?.name + " at volume " + volume + (loop ? ", looped" : string.Empty));
            return 0;
        }

        public static void StopAllMusic()
        {
            if (music != null)
            {
                Console.WriteLine("[Music] stops " + music.name);
                music = null;
            }
        }
    }
}
