// Stand-in for the Audio Toolkit's AudioController, which no registry here serves: it plays
// nothing, keeps what is playing and prints each call.
using System;
using System.Collections.Generic;

public static class AudioController
{
    static readonly HashSet<string> playing = new HashSet<string>();
    static string music;

    internal static void Reset() { playing.Clear(); music = null; }

    static void Print(string call, string name = null) { Console.WriteLine("audio: " + call + (name == null ? "" : " " + name)); }

    public static void Play(string audioID) { playing.Add(audioID); Print("Play", audioID); }
    public static void Stop(string audioID, float fadeOut = 0f) { playing.Remove(audioID); Print("Stop", audioID); }
    /// <summary>
    /// The toolkit stops every sound of the category, but this stub takes none out of the playing
    /// set, so IsPlaying stays true for them.
    /// </summary>
    public static void StopCategory(string categoryName, float fadeOut = 0f) { Print("StopCategory", categoryName); }
    public static bool IsPlaying(string audioID) { return playing.Contains(audioID); }

    public static void PlayMusic(string audioID)
    {
        if (music != null) playing.Remove(music);
        music = audioID;
        playing.Add(audioID);
        Print("PlayMusic", audioID);
    }

    public static void StopMusic(float fadeOut = 0f)
    {
        if (music != null) playing.Remove(music);
        music = null;
        Print("StopMusic");
    }

    public static void PauseAll() { Print("PauseAll"); }
    public static void UnpauseAll() { Print("UnpauseAll"); }
}
