/*
 * Plain C# singleton that plays music and effects through the AudioSources of BGMPlayer and
 * EffectPlayer, caching clips loaded from Resources/Audio by name. Init reads the music and effect
 * switches from PlayerPrefs (default 1) and subscribes to PLAY_BGM and PLAY_EFFECT. GetInstance
 * must therefore run once before those messages are sent. bgmStack records music clips as they are
 * requested, so PlayPreBGM can step back to the previous clip; CloseBGM empties it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SoundManager 
{
	private static SoundManager _instance = null;
	private AudioSource bgm;
	private AudioSource eff;
	
	private int music;
	private int effect;
	
	private Dictionary<string, AudioClip> audioClips = new Dictionary<string, AudioClip>();
    private Stack<AudioClip> bgmStack = new Stack<AudioClip>();

    public static SoundManager GetInstance()
	{
		if(_instance==null)
		{
            _instance = new SoundManager();
            _instance.Init();
		}
		return _instance;
	}

    public AudioClip GetAudioClip(string name)
    {
        if (audioClips.ContainsKey(name))
        {
            return audioClips[name];
        }

        // Resources.Load returns null for a missing asset, and the cast passes null through; an
        // asset of another type at this path throws InvalidCastException.
        AudioClip clip = (AudioClip)Resources.Load("Audio/" + name);
        // A null result is cached too, so later calls for a missing name return null without
        // retrying the load.
        audioClips.Add(name, clip);
        return clip;
    }

    public void Init()
	{
		bgm = BGMPlayer.GetAudioSource();
		eff = EffectPlayer.GetAudioSource();
		
		if (PlayerPrefs.HasKey("music"))
		{
			// Playback checks compare with 1, so any stored value other than 1 leaves sound off,
			// while isBGMOpen and isEffectOpen treat any nonzero value as on.
			music = PlayerPrefs.GetInt("music", 1);
		}
		else 
		{
			music = 1;
		}
		
		if (PlayerPrefs.HasKey("effect"))
		{
			effect = PlayerPrefs.GetInt("effect", 1);
		}
		else 
		{
			effect = 1;
		}

        MSGCenter.GetInstance().Register("PLAY_BGM", PlayBgmMsg);
        MSGCenter.GetInstance().Register("PLAY_EFFECT", PlayEffectMsg);
    } 
	
	#region 公共方法

	/// <summary>
	/// 暂停所有声音（BGM 和 Effect）
	/// </summary>
	public void PauseAll()
	{
		// AudioListener.pause affects every AudioSource in the game, not only the two held here.
		AudioListener.pause = true;
	}

	/// <summary>
	/// 继续播放所有声音
	/// </summary>
	public void ResumAll()
	{
		AudioListener.pause = false;
	}

	public void PauseOneSource(AudioSource source)
	{
		source.Pause();
	}
	
	public void ResumOneSource(AudioSource source)
	{
		source.UnPause();
	}
	
	/// <summary>
	/// 暂停BGM
	/// </summary>
	public void PauseBGM()
	{
		bgm.Pause();
	}

	/// <summary>
	/// 继续播放BGM
	/// </summary>
	public void ResumeBGM()
	{
		bgm.UnPause();
	}

    /// <summary>
    /// With no clip, this replays eff's assigned clip through Play. The loop flag matters only for
    /// that branch, because PlayOneShot does not loop.
    /// </summary>
    private void PlayEffect(AudioClip clip = null, float volumScale = 1, bool loop = false)
    {
        if (effect == 1)
        {
            if (clip)
            {              
                eff.PlayOneShot(clip, volumScale); 
            }
            else
            {
                eff.Play();
            }

            eff.loop = loop;
        }
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="path">Path: Audio/path</param>
    public void PlayEffect(string path, float volumScale = 1, bool loop = false)
    {
        if (effect == 1 && !path.IsStringNull())
        {
            AudioClip clip = GetAudioClip(path);

            // Storing the clip lets a later clip-less Play on eff replay it.
            eff.clip = clip;

            eff.PlayOneShot(clip, volumScale);
            eff.loop = loop;
        }
    }

    public void PlayEffect(AudioSource source,string path,float volumScale = 1, bool loop = false)
    {
        if (effect == 1 && !path.IsStringNull())
        {
            AudioClip clip = GetAudioClip(path);

            source.PlayOneShot(clip, volumScale);
            source.loop = loop;
        }
    }

    /// <summary>
    /// 播放背景音乐
    /// </summary>
    /// <param name="loop">是否循环</param>
    public void PlayBGM(bool loop = true)
    {
        // Does nothing while music is already playing, or when music is switched off.
        if (music == 1 && !bgm.isPlaying)
        {
            bgm.Play();
            bgm.loop = loop;
        }
    }

    public void PlayPreBGM()
    {
        // The top clip is the music playing; only a clip under it can be gone back to.
        if (music ==1 && bgmStack.Count > 1)
        {
            // Dropping the current clip leaves the previous one on top as the one now playing;
            // e.g. [A,B,C] becomes [A,B] and B plays. The loop flag and BgmName are left
            // unchanged.
            bgmStack.Pop();
            AudioClip clip = bgmStack.Peek();

            bgm.clip = clip;
            bgm.Play();
        }
         
    }

    public void SetVolume(float volume)
    {
        // Clamps into 0..1, e.g. 1.5 becomes 1 and -0.2 becomes 0, before setting the global
        // listener volume.
        volume = volume > 1 ? 1 : volume;
        volume = volume < 0 ? 0 : volume;
        AudioListener.volume = volume;
    }

    public void OpenBGM()
	{
		// Plays whatever clip bgm holds and pushes it, so after CloseBGM emptied the stack, the
		// stack starts again from the current clip.
		bgm.Play();
		music = 1;		
		PlayerPrefs.SetInt("music",1);
        bgmStack.Push(bgm.clip);
	}
	
	public void CloseBGM()
	{
		bgm.Stop();
		music = 0;
		PlayerPrefs.SetInt("music",0);
        // With the stack empty, PlayPreBGM does nothing until at least two clips have been pushed
        // again.
        bgmStack.Clear();
    }

	public bool isBGMOpen()
	{
		// Any nonzero value converts to true.
		return Convert.ToBoolean(music);
	}
	
	public void OpenEffect()
	{
		effect = 1;
		PlayerPrefs.SetInt("effect",1);
	}
	
	public void CloseEffect()
	{
		effect = 0;
		PlayerPrefs.SetInt("effect",0);
	}

	public bool isEffectOpen()
	{
		return Convert.ToBoolean(effect);
	}
	#endregion

    #region 私有方法
    private void PlayBgmMsg(object data)
    {
        MicData mic = (MicData)data;

        // The clip is assigned and pushed even when music is off, so the stack keeps recording
        // requests that PlayBGM declines to play.
        if (mic.path != BGMPlayer.GetInstance().BgmName && !mic.path.IsStringNull())
        {
            AudioClip clip = GetAudioClip(mic.path);

            bgm.clip = clip;
            PlayBGM(mic.loop);

            bgmStack.Push(clip); 
        }
    }

    private void PlayEffectMsg(object data)
    {
        MicData mic = (MicData)data;
        if (!mic.path.IsStringNull())
        {
            AudioClip clip = GetAudioClip(mic.path);
            // Assigning eff.clip here is what lets the clip-less PlayEffect overload replay this
            // effect later.
            eff.clip = clip;
            PlayEffect(clip,1,mic.loop);
        }
    }
    #endregion
}
