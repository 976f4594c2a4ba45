/*
 * Plays clips from the clips list, picked by name, through one shared AudioSource reached via the
 * static _instance that Awake sets. The first clip with a matching name is played, and starting
 * one replaces whatever was playing.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 声音管理：按名字播放音效
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager _instance;
    public AudioSource ase;
    public List<AudioClip> clips;

    private void Awake()
    {
        _instance = this;
    }
    //type为"2D"时不考虑位置
    public void Play(string name, Vector3 position, string type)
    {
        AudioClip clip = clips.Find(c => c.name == name);
        if (clip == null)
        {
            Debug.LogWarning("没有音效:" + name);
            return;
        }
        ase.clip = clip;
        ase.Play();
    }
    //停止当前播放的音效
    public void StopplayOne()
    {
        ase.Stop();
    }
}
