/*
 * Plays sound effects and background music for the game and survives scene loads. The Instance
 * getter creates the manager from the Resources prefab on first use, and Awake then loads clips
 * named after SoundType and BgMusicType values. Effects play either as one-shots on the manager's
 * own AudioSource or on pooled PooledSound objects tracked in fxAudioList. Music plays on that
 * same AudioSource or on pooled sources tracked in musicAudioList. Stored volumes are kept apart
 * from the on/off flags, so muting zeroes tracked sources and unmuting restores the stored value.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 音效管理器
/// </summary>
public class SoundManager : MonoBehaviour
{
	private static SoundManager inst;
    private PathologicalGames.SpawnPool spawnPool;
	private List<AudioSource> fxAudioList;
	private List<AudioSource> musicAudioList;
	private int audioCount;
	AudioSource _audio;
	
    private float fxVolume = 1.0f;
	private float musicVolume = 1.0f;

	private bool isPlayFxVolume = true;
	private bool isPlayMusicVolume = true;

    public static SoundManager Instance
    {
        get
        {
            if (inst == null)
            {
                GameObject go = Instantiate(Resources.Load("Prefab/SoundManager")) as GameObject;
                inst = go.GetComponent<SoundManager>();
            }
            return inst;

        }
    }

    List<AudioClip> fxClip = new List<AudioClip>();
    List<AudioClip> musicClip = new List<AudioClip>();
	
	// Use this for initialization
    void Awake()
    {
        inst = this;
        fxAudioList = new List<AudioSource>();
        musicAudioList = new List<AudioSource>();

        DontDestroyOnLoad(gameObject);
        _audio = GetComponent<AudioSource>();
		
		// Music volume starts from the volume set on the prefab's AudioSource, while fxVolume
		// starts at 1.
		musicVolume = _audio.volume;

        LoadResources();
    }
	void Start () {
        // The pool is fetched in Start, so PlaySoundOverlap and PlayMusicSoundOverlap return
        // without playing when called before Start has run.
        spawnPool = PathologicalGames.PoolManager.Pools["Sounds"];
	}

	
	private void LoadResources()
    {
        string path = string.Empty;

        // The list index equals the enum value: entry i holds the clip whose resource name is the
        // name of enum value i, for 65 effects and 8 music tracks.
        for (int i = 0; i < 65; i++)
        {
            path = "Sounds/SoundEffect/" + (SoundType)i;
            fxClip.Add((AudioClip)Resources.Load(path, typeof(AudioClip)));
        }

        for (int i = 0; i < 8; i++)
        {
            path = "Sounds/BGM/" + (BgMusicType)i;
            musicClip.Add((AudioClip)Resources.Load(path, typeof(AudioClip)));
        }
    }
 

    /// <summary>
    /// Finds the clip by a linear search on clip name and plays it as a one-shot at fxVolume, so it
    /// can overlap other sounds on the manager's source. Nothing happens when effects are off or no
    /// clip name matches.
    /// </summary>
    public void PlaySound(string name)
    {        
		if(isPlayFxVolume)
		{
	        for (int i = 0; i < fxClip.Count; i++)
	        {
	            if (name == fxClip[i].name)
	            {
	                _audio.PlayOneShot(fxClip[i], fxVolume);
	                return;
	            }
	        }
		}
    }
	
	
	/// <summary>
	/// 对象池实现播放不同音效
	/// </summary>
	/// <param name='typeName'>
	/// Type type name.
	/// </param>
	public AudioSource PlaySoundOverlap(SoundType typeName, bool bLoop = false)
	{	
		if(fxClip == null || spawnPool == null ) return null;
		
		string name = typeName.ToString();
		if(isPlayFxVolume)
		{
	        for (int i = 0; i < fxClip.Count; i++)
	        {
	            if (name == fxClip[i].name)
	            {				
					Transform soundTrans = spawnPool.Spawn(spawnPool._perPrefabPoolOptions[0].prefab);
					PooledSound instAudio = soundTrans.GetComponent<PooledSound>();	
					
					// Clip, volume and loop must be set before OnSpawned, because it plays only
					// when a clip is present and schedules its own despawn after the clip length
					// only when loop is false.
					instAudio.audioSrc.clip = fxClip[i];
					instAudio.audioSrc.volume = fxVolume;
					instAudio.audioSrc.loop = bLoop;
					
					instAudio.OnSpawned();
					
					if(spawnPool._perPrefabPoolOptions.Count > 0){
						soundTrans.parent = spawnPool._perPrefabPoolOptions[0].parent;
					}
					
		
					// The source is tracked and returned only when audioName is empty. Otherwise
					// the sound still plays, but the caller gets null and cannot stop, pause or
					// re-volume it here.
					if(string.IsNullOrEmpty(instAudio.audioName))
					{
						instAudio.name = name+"_"+audioCount;
						audioCount++;
						
						fxAudioList.Add(instAudio.audioSrc);
						
						return instAudio.audioSrc;
					}
					
					return null;
	            }
	        }
		}
		
		return null;
	}
	
	
	/// <summary>
	/// Stops the sound overlap.
	/// </summary>
	/// <param name='source'>
	/// Audio source.
	/// </param>
	public void StopSoundOverlap(AudioSource source)
	{
		if(source == null) return;
		
		// Only tracked sources are stopped and despawned; null or untracked sources are ignored.
		if(fxAudioList.Contains(source)){
			source.Stop();
			fxAudioList.Remove(source);
		
   			PathologicalGames.PoolManager.Pools["Sounds"].Despawn(source.transform);
		}
	}


    public void PauseSoundOverlap(AudioSource source)
    {
        if (source == null) return;

        if (fxAudioList.Contains(source))
        {
            source.Pause();            
        }
    }

    public void ResumeSoundOverlap(AudioSource source)
    {
        if (source == null) return;

        if (fxAudioList.Contains(source))
        {
            source.Play();
        }
    }

    public void PlayMusicSound(BgMusicType typeName, bool loop = true, bool isnew = false)
    {
        if (isPlayMusicVolume)
        {
            string name = typeName.ToString();

            for (int i = 0; i < musicClip.Count; i++)
            {
                if (name == musicClip[i].name)
                {
                    // With isnew false, a playing track is kept even when a different track was
                    // asked for; pass isnew true to switch.
                    if (_audio.isPlaying && isnew == false)
                    {
                        return;
                    }
                    _audio.volume = musicVolume;
                    _audio.clip = musicClip[i];

                    _audio.Play();
                    _audio.loop = loop;
                    return;
                }
            }
        }
    }
    /// <summary>
    /// Stops the manager's source whatever clip it holds, as long as typeName names a loaded music
    /// clip.
    /// </summary>
    public void StopMusicSound(BgMusicType typeName)
    {
        string name = typeName.ToString();

        for (int i = 0; i < musicClip.Count; i++)
        {
            if (name == musicClip[i].name)
            {
                _audio.Stop();
                return;
            }
        }
    }

    public void PauseMusicSound(BgMusicType typeName)
    {
        if (isPlayMusicVolume)
        {
            string name = typeName.ToString();

            for (int i = 0; i < musicClip.Count; i++)
            {
                if (name == musicClip[i].name)
                {
                    _audio.Pause();
                    return;
                }
            }
        }
    }


	public void PlayMusicSoundOverlap(BgMusicType typeName)
    {
        if (musicClip == null || spawnPool == null) return;
        if (isPlayMusicVolume)
        {
			string name = typeName.ToString();

            for (int i = 0; i < musicClip.Count; i++)
            {
                if (name == musicClip[i].name)
                {
					// Unlike the effect path, this spawns the pool entry named AudioModel and
					// always loops, so no self-despawn is scheduled.
					Transform soundTrans = spawnPool.Spawn("AudioModel");
					PooledSound instAudio = soundTrans.GetComponent<PooledSound>();	
					
					AudioSource source = instAudio.audioSrc;
					source.clip = musicClip[i];
					source.volume = musicVolume;
					source.loop = true;
					
					instAudio.OnSpawned();
					
					if(spawnPool._perPrefabPoolOptions.Count > 0){
						soundTrans.parent = spawnPool._perPrefabPoolOptions[0].parent;
					}
					
			
					if(string.IsNullOrEmpty(instAudio.audioName))
					{
						instAudio.name = name+"_"+audioCount;
						audioCount++;
						
						// source and instAudio share a GameObject, so this replaces the numbered
						// name with the plain enum name. StopMusicSoundOverlap and
						// PauseMusicSoundOverlap match against that name.
						source.name = name;
						musicAudioList.Add(source);
					}
					
					return;
                }
            }
        }
    }

	public void StopMusicSoundOverlap(BgMusicType typeName)
    {
		string name = typeName.ToString();
		
		// Stops every tracked source with this name but keeps them in the list and in the pool;
		// ClearAudioSource later drops them from the list.
		for (int i = 0; i < musicAudioList.Count; i++)
		{
			if(musicAudioList[i].name == name)
			{
				musicAudioList[i].Stop();
			}
		}
    }

    public void PauseMusicSoundOverlap(BgMusicType typeName)
    {
        if (isPlayMusicVolume)
        {
            string name = typeName.ToString();

            for (int i = 0; i < musicAudioList.Count; i++)
            {
                if (name == musicAudioList[i].name)
                {
                    musicAudioList[i].Pause();
                }
            }
        }
    }
	
	/// <summary>
	/// Applies to later spawns through fxVolume, and to tracked sources now unless effects are off;
	/// then unmuting applies it.
	/// </summary>
	public void UpdateFxVolume(float volume)
	{
		this.fxVolume = volume;
		if(!isPlayFxVolume) return;
		
		foreach(AudioSource source in fxAudioList){
			source.volume = volume;
		}
	}
	
	public void UpdateMusicVolume(float volume)
	{
		this.musicVolume = volume;
		if(!isPlayMusicVolume) return;
		
		foreach(AudioSource source in musicAudioList){
			source.volume = volume;
		}
		// The manager's own source carries music, so it follows the music volume too.
		_audio.volume = volume;
	}
	
	public bool blnFX()
	{
		return isPlayFxVolume;
	}
	
	public void IsPlayFxVolume(bool isPlay)
	{
		isPlayFxVolume = isPlay;
		// Muting only zeroes tracked sources and leaves fxVolume as it was. For example, with
		// fxVolume 0.6, turning effects off sets each tracked source to 0, and turning them on
		// sets each back to 0.6.
		if(!isPlay)
        {
			foreach(AudioSource source in fxAudioList){
				source.volume = 0.0f;
			}
		}
        else 
        {			
			foreach(AudioSource source in fxAudioList){
				source.volume = fxVolume;
			}
		}		
	}

	public void IsPlayMusicVolume(bool isPlay)
	{
		isPlayMusicVolume = isPlay;
		// Works the same as for effects, plus the manager's own source, which is zeroed or
		// restored with musicVolume.
		if(!isPlay)
		{
			foreach(AudioSource source in musicAudioList){
				source.volume = 0.0f;
			}
			_audio.volume = 0.0f;
		} else {
			
			foreach(AudioSource source in musicAudioList){
				source.volume = musicVolume;
			}
			
			_audio.volume = musicVolume;
		}
	}

	public void ClearAudioSource()
	{
		// Runs backwards so RemoveAt does not shift unvisited entries. Any source that is not
		// playing, including a paused one, is dropped from tracking without being despawned. After
		// that, stop, pause and resume calls here ignore it.
		for(int i = musicAudioList.Count - 1; i >= 0; i--)
		{
			if(!musicAudioList[i].isPlaying)
			{
				musicAudioList.RemoveAt(i);
			}
		}
	
		for(int i = fxAudioList.Count - 1; i >= 0; i--)
		{
			if(!fxAudioList[i].isPlaying)
			{
				fxAudioList.RemoveAt(i);//清除已经播放完毕的音效
			}
		}
	}
}
