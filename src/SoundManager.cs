/*
 * Builds two static lookup tables from lists set in the inspector: clips by name, and group names
 * to arrays of clip names. Static helpers then play a clip once or on loop through a given
 * AudioSource, or pick a random member of a group. Because the tables are static, the first
 * instance to Start fills them and they outlive scene loads. The lists on any later instance are
 * ignored.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour
{
    public static Dictionary<string, AudioClip> soundClip = new Dictionary<string, AudioClip>();
    public static Dictionary<string, string[]> soundGroup = new Dictionary<string, string[]>();
    public SoundAsset[] sounds;
    public SoundGroup[] soundGroups;

    [System.Serializable]
    public struct SoundAsset
    {
        public string name;
        public AudioClip sound;
    }

    [System.Serializable]
    public struct SoundGroup
    {
        public string groupName;
        public string[] soundName;
    }

    void Start()
    {
        if (soundClip.Count < 1)
        {
            foreach (SoundAsset s in sounds)
            {
                // A name that appears twice makes Dictionary.Add throw, which leaves the tables
                // only partly filled.
                soundClip.Add(s.name, s.sound);
            }

            foreach (SoundGroup s in soundGroups)
            {
                soundGroup.Add(s.groupName, s.soundName);
            }
        }
    }

    public static void PlayOnce(AudioSource source, string clipName)
    {
        source.PlayOneShot(soundClip[clipName]);
    }

    public static void PlayRandomOnce(AudioSource source, string groupName)
    {
        // The integer Random.Range excludes its upper bound, so any index from 0 to Length-1 can
        // be picked. An unknown group or clip name throws KeyNotFoundException.
        source.PlayOneShot(soundClip[soundGroup[groupName][Random.Range(0, soundGroup[groupName].Length)]]);
    }

    public static void PlayLoop(AudioSource source, string clipName)
    {
        source.loop = true;
        source.clip = soundClip[clipName];
        source.Play();
    }

    public static void PlayRandomLoop(AudioSource source, string groupName)
    {
        source.loop = true;
        source.clip = soundClip[soundGroup[groupName][Random.Range(0, soundGroup[groupName].Length)]];
        source.Play();
    }

    public static void StopLoop(AudioSource source)
    {
        source.loop = false;
        source.Stop();
    }
}
