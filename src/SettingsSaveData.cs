/*
 * Holds the player's settings as plain public fields: five volume levels, croak density, display
 * options and a burp-mute flag.
 */
using System.Xml.Serialization;

using Godot;
using Godot.Collections;

/// <summary>
/// There is no logic here, so every field stays zero or false until something assigns it.
/// </summary>
public class SettingsSaveData
{
    public int MasterVolume;
    public int CroakVolume;
    public int UISoundEffectsVolume;
    public int SoundEffectsVolume;
    public int MusicVolume;
    public int CroakDensity;
    public bool VsyncEnabled;
    public bool FullscreenEnabled;
    public int WindowSize;
    public bool BorderlessEnabled;
    public bool MuteBurpNoise;
}
