/*
 * Plays background music and sound effects through AudioSources that it adds to its own
 * GameObject, loading each clip by path through a MyWork component's loadR. init must run before
 * any play or volume call, because it creates the music source, one shared effect source and a
 * pool of 20 further sources. Start runs init only if it has not run yet. Effects come from three
 * places: an indexed clip table filled by seLoad, a path loaded on each call, or numbered groups.
 * The soundOff flag silences every effect and pauses the music.
 */
using UnityEngine;

public class MySound : MonoBehaviour {
	private static int SEMAX = 20;

	MyWork w;
	/// <summary>
	/// Static, so every instance shares these levels, and init reapplies the last values set by any
	/// instance.
	/// </summary>
	static float volumeBgm = 1;
	static float volumeSe = 1;

	bool soundOff;
	string nowBgmName = string.Empty;
	AudioSource audioBgm;
	AudioSource audioSe;
	AudioSource[] audioSe2 = new AudioSource[SEMAX];

	/// <summary>
	/// Table filled by seLoad; at most 30 names can be loaded, and se and se2 index into it.
	/// </summary>
	AudioClip[] clip = new AudioClip[30];

	private bool initOK;

	public static int GROUP_SE_MAX = 10;
	/// <summary>
	/// Each slot is a separate clip array, so group ids run from 0 to 9.
	/// </summary>
	AudioClip[][] groupSe_clip = new AudioClip[GROUP_SE_MAX][];


	// Use this for initialization
	void Start () {
		if(!initOK)
		{
			init();
		}
	}
	
	public void init()
	{
		if(w == null)
		{
			w = gameObject.AddComponent<MyWork>();
		}
		audioBgm = gameObject.AddComponent<AudioSource>();
		audioSe = gameObject.AddComponent<AudioSource>();
		audioBgm.spatialBlend = 0;		//サウンドバグ防止
		audioSe.spatialBlend = 0;		//サウンドバグ防止
		initOK=true;

		for(int i=0;i<audioSe2.Length;i++)
		{
			audioSe2[i] = gameObject.AddComponent<AudioSource>();
			audioSe2[i].spatialBlend = 0;		//サウンドバグ防止
		}
		upVolume();

	}

	// Update is called once per frame
	void Update () {
	
	}

//*******************************************************
//	基本設定系
//*******************************************************

	public void setOff(bool offf)
	{
		// The pause has to come before the flag is set, because bgmPause does nothing once
		// soundOff is true.
		if(offf)
		{
			bgmPause();
		}

		soundOff = offf;

	}

	public void setOff()
	{
		bgmPause();

		soundOff = true;
	}

	/// <summary>
	/// The flag is cleared first so that bgmReplay is not blocked by it.
	/// </summary>
	public void setOn()
	{
		soundOff = false;

		bgmReplay();
	}


	public void setVolumeBgm(float v)
	{
		volumeBgm = v;
		audioBgm.volume = v;
	}
	public void setVolumeSe(float v)
	{
		volumeSe = v;
		audioSe.volume = v;

		foreach(AudioSource s in audioSe2)
		{
			s.volume = v;
		}
	}
	public void upVolume()
	{
		setVolumeBgm(volumeBgm);
		setVolumeSe(volumeSe);
	}

//*******************************************************
//	BGM系
//*******************************************************

	public void bgm(string name)
	{
		// The name and clip are stored even while sound is off, so a later setOn still has a track
		// to play.
		nowBgmName = name;

		audioBgm.Stop();
		AudioClip ac = (AudioClip) w.loadR(name);
		audioBgm.clip = ac;
		audioBgm.loop = true;

		if(soundOff)
			return;
		audioBgm.Play();
	}
	public void bgmReplay()
	{
		if(soundOff)
			return;

		//途中から再生
		if(nowBgmName.Length == 0)
			return;
		// After bgmPause this resumes from the paused point; after a bgm call made while muted,
		// the track starts from the beginning.
		audioBgm.Play();
	}
	public void bgmPause()
	{
		if(soundOff)
			return;

		audioBgm.Pause();
	}
	
	public void bgmStop()
	{
		// Clearing the name stops a later setOn from restarting the track.
		nowBgmName = string.Empty;
		
		audioBgm.Stop();

		if(soundOff)
			return;
	}
	
//*******************************************************
//	SE系
//*******************************************************
	
	public void seLoad(string[] names)
	{
		if(w == null)
		{
			w = gameObject.AddComponent<MyWork>();
		}

		for(int i=0;i<names.GetLength(0);i++)
		{
			clip[i] = (AudioClip) w.loadR(names[i]);
		}
	}
	
	public void se(int index)
	{
		if(soundOff)
			return;

		audioSe.PlayOneShot(clip[index]);
	}


	public void se(string path)
	{
		if (soundOff)
			return;

		audioSe.PlayOneShot((AudioClip)w.loadR(path));
	}


	/// <summary>
	/// Uses the first idle source in the pool so that effects can overlap; when all 20 are busy,
	/// the sound goes to source 0 on top of whatever it is playing.
	/// </summary>
	public void se2(int index)
	{
		if(soundOff)
			return;

		for(int i=0;i<audioSe2.Length;i++)
		{
			if(audioSe2[i].isPlaying == false)
			{
				audioSe2[i].PlayOneShot(clip[index]);
				return;
			}
		}
		//ここに来ることはなさそうだが・・
		audioSe2[0].PlayOneShot(clip[index]);
	}

//*******************************************************
//	フォルダ指定系
//*******************************************************

	public void bgm2(string name)
	{
		bgm("sound/bgm/"+name);
	}
	public void seLoad2(string[] names)
	{
		for(int i=0;i<names.GetLength(0);i++)
		{
			// Rewrites the caller's array in place, so the same array passed twice gets the prefix
			// twice.
			names[i] = "sound/se/"+names[i];
		}
		
		seLoad(names);
	}

//*******************************************************
//	グループ系
//*******************************************************

	public void groupSeLoad(int id,string[] paths) {
		if(w == null)
		{
			w = gameObject.AddComponent<MyWork>();
		}

		AudioClip[] clip2 = new AudioClip[paths.Length];

		for (int i = 0; i < paths.GetLength(0); i++) {
			clip2[i] = (AudioClip) w.loadR(paths[i]);
		}

		// Replaces any clips already stored under this id.
		groupSe_clip[id] = clip2;
	}
	public void groupSePlay(int id,int index) {
		if(soundOff)
			return;

		audioSe.PlayOneShot(groupSe_clip[id][index]);
	}
	public void groupSePlay2(int id,int index) {
		if(soundOff)
			return;

		for(int i=0;i<audioSe2.Length;i++)
		{
			if(audioSe2[i].isPlaying == false)
			{
				audioSe2[i].PlayOneShot(groupSe_clip[id][index]);
				return;
			}
		}
		//ここに来ることはなさそうだが・・
		audioSe2[0].PlayOneShot(groupSe_clip[id][index]);
	}
	public void groupSeReset(int id)
	{
		groupSe_clip[id] = null;
	}
	public void groupSeReset() {
		for (int i = 0; i < groupSe_clip.GetLength(0); i++) {
			groupSeReset(i);
		}
	}
}
