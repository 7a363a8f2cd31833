// Stand-in for the audio plug-in's AudioController: no sound device; it writes what it plays and
// keeps each category's volume.
using System;
using System.Collections.Generic;

public static class AudioController
{
    static Dictionary<string, float> volumes = new Dictionary<string, float>();

    public static void Play(string audioID) => Console.WriteLine("[audio] play " + audioID);

    public static void SetCategoryVolume(string name, float volume)
    {
        volumes[name] = volume;
        Console.WriteLine($"[audio] {name} volume {volume}");
    }

    public static float GetCategoryVolume(string name) => volumes.TryGetValue(name, out var v) ? v : 100;
}
