// Stand-in for the Crosstales RTVoice speech plug-in: no voice, it writes what it would say.
using System;
using UnityEngine;

namespace Crosstales.RTVoice
{
    public class LiveSpeaker : MonoBehaviour
    {
        public void Speak(string text)
        {
            Speaker.LastText = text;
            Speaker.SpokenCount++;
            Console.WriteLine("[voice] " + text);
        }

        public void Silence() => Console.WriteLine("[voice] silence");
    }

    public static class Speaker
    {
        public static string LastText;
        public static int SpokenCount;
        public static bool isPaused;

        public static void Pause()
        {
            isPaused = true;
            Console.WriteLine("[voice] paused");
        }

        public static void UnPause()
        {
            isPaused = false;
            Console.WriteLine("[voice] resumed");
        }
    }
}
