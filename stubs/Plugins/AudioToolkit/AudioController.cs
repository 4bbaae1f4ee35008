// Stand-in for the ClockStone Audio Toolkit (not on this machine): plays nothing; keeps what would be playing (until stopped), the current music and the category volumes, and logs what would play.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// There is no item table here: every audio id is an item with the toolkit's defaults. Items
/// started with PlayMusic are in the "Music" category, items started with Play in "Sfx".
/// </summary>
public static class AudioController
{
    static readonly Dictionary<string, AudioItem> _items = new Dictionary<string, AudioItem>();
    static readonly List<AudioObject> _playing = new List<AudioObject>();
    static readonly Dictionary<string, float> _categoryVolumes = new Dictionary<string, float>();
    static AudioObject _currentMusic;

    public static AudioItem GetAudioItem(string audioID)
    {
        AudioItem item;
        if (!_items.TryGetValue(audioID, out item))
        {
            item = new AudioItem();
            _items.Add(audioID, item);
        }
        return item;
    }

    public static AudioObject Play(string audioID)
    {
        return Start(audioID, "Sfx");
    }

    /// <summary>Stops the current music first, as only one music plays at a time.</summary>
    public static AudioObject PlayMusic(string audioID)
    {
        if (_currentMusic != null)
            _currentMusic.Stop();
        _currentMusic = Start(audioID, "Music");
        return _currentMusic;
    }

    public static bool IsPlaying(string audioID)
    {
        return _playing.Exists(audio => audio.audioID == audioID);
    }

    public static List<AudioObject> GetPlayingAudioObjects(string audioID)
    {
        return _playing.FindAll(audio => audio.audioID == audioID);
    }

    /// <summary>The game never mutes the whole sound (only category volumes), so it is never muted.</summary>
    public static bool IsSoundMuted()
    {
        return false;
    }

    public static void StopCategory(string category)
    {
        foreach (AudioObject audio in _playing.FindAll(audio => audio.category == category))
            audio.Stop();
    }

    public static void PauseCategory(string category)
    {
        Debug.Log("AudioController: pause category " + category);
    }

    public static void UnpauseCategory(string category)
    {
        Debug.Log("AudioController: unpause category " + category);
    }

    public static void SetCategoryVolume(string category, float volume)
    {
        _categoryVolumes[category] = volume;
        Debug.Log("AudioController: category " + category + " volume " + volume);
    }

    static AudioObject Start(string audioID, string category)
    {
        AudioObject audio = new AudioObject(audioID, category, GetAudioItem(audioID));
        _playing.Add(audio);
        float volume;
        Debug.Log("AudioController: play " + audioID + (_categoryVolumes.TryGetValue(category, out volume) && volume == 0 ? " (muted)" : string.Empty));
        return audio;
    }

    internal static void Remove(AudioObject audio)
    {
        if (_playing.Remove(audio))
            Debug.Log("AudioController: stop " + audio.audioID);
        if (_currentMusic == audio)
            _currentMusic = null;
    }
}

public class AudioItem
{
    public float Volume = 1;

    internal readonly AudioSubItem SubItem = new AudioSubItem();
}

public class AudioSubItem
{
    public float FadeIn;
    public float FadeOut;
}

public class AudioObject
{
    internal readonly string audioID;
    internal readonly string category;

    public float volume;
    public AudioSubItem subItem;

    internal AudioObject(string audioID, string category, AudioItem item)
    {
        this.audioID = audioID;
        this.category = category;
        volume = item.Volume;
        subItem = item.SubItem;
    }

    public void FadeIn(float fadeInTime)
    {
    }

    public void Stop()
    {
        AudioController.Remove(this);
    }

    public void Stop(float fadeOutLength)
    {
        AudioController.Remove(this);
    }
}
