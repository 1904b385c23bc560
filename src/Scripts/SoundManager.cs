/*
 * Keeps one persistent audio manager that plays menu music, game tracks, ambience, announcements
 * and sound effects on separate AudioSources. Volumes are stored as indices into volSteps, saved
 * to PlayerPrefs and applied two ways: the music source ignores the listener, so
 * AudioListener.volume acts as the effects volume while music gets its own step scaled by
 * musicFix. chosenTrack picks the game track; NextTrack and PreviousTrack wrap it around
 * musicTrack.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {



	public static SoundManager Instance = null;

	// audio sources

	public AudioSource musicSource;                         // Drag a reference to the audio source which will play the music.
	public AudioSource ambientSource;                         // Drag a reference to the audio source which will play the ambient sound.

	public AudioSource sfxSource;                    // Drag a reference to the audio source which will play the sound effects.
	public AudioSource sfxAltSource;                    // Drag a reference to the audio source which will play the sound effects.

	public AudioSource announcerSource;


	[Header("SFX clips")]

	public AudioClip menuMusic;
    public AudioClip menuClick;
	public AudioClip explosion;
	public AudioClip specialLocation;
	public AudioClip honk;

	public AudioClip[] musicTrack;

	public AudioClip[] itemAudio;



	// fix for audiolevels
	private float[] volSteps = new float[2] { 0f, 1f };
	// music volume scale
	private float musicFix = 0.8f;

	// audio controls

	private int defaultMusicVolume = 1;
	private int defaultSfxVolume = 1;
	/// <summary>
	/// Both settings index volSteps; with its two entries, step 0 is silent and step 1 full.
	/// </summary>
	private int setMusicVolume = 1;
	private int setSfxVolume = 1;
	private int vol = 10;

	private int chosenTrack;

	//Awake is always called before any Start functions
	void Awake()
	{
		//Check if instance is if it already exists
		if (Instance == null) {
			Instance = this;
		} else if (Instance != this) {
			//If instance already exists and it's not this then destroy this.

			Destroy(this.gameObject);
		}
        //Sets this to not be destroyed when reloading scene
        DontDestroyOnLoad(this.gameObject);
	}

	public void Start()
	{
		// Load reads and clamps saved steps, then Save writes them back, so defaults are stored on
		// first run.
		Load();
		PitchAll(1f);
		Save();

		AudioListener.volume = volSteps[setSfxVolume];

		chosenTrack = Random.Range(0, musicTrack.Length); 
	}

	public void PauseAudio() {
		if (musicSource.isPlaying) { musicSource.Pause(); }
		if (ambientSource.isPlaying) { ambientSource.Pause(); }
	}

	public void UnPauseAudio() {
		musicSource.UnPause();
		ambientSource.UnPause();
	}
	
	public void StopMusic() {
        // only during game play
		if (musicSource.isPlaying && musicSource.clip != menuMusic) { musicSource.Stop(); }
	}

	/// <summary>
	/// Stops anything but the menu clip and starts the menu clip only if it is not already playing,
	/// so repeated calls don't restart it.
	/// </summary>
	public void PlayMenuMusic() {
		// menu only
		if (ambientSource.isPlaying) { ambientSource.Stop(); }

		if (musicSource.isPlaying && musicSource.clip != menuMusic) { musicSource.Stop(); }

		musicSource.clip = menuMusic;
		// Listener volume is the effects setting, so the music must ignore it.
		musicSource.ignoreListenerVolume = true;
		if (!musicSource.isPlaying) { musicSource.Play(); }
	}

	public void PlayMusic() {
		if (musicSource.clip == menuMusic) { musicSource.Stop(); }

		// After the menu clip is stopped, anything still playing is a game track, which is left
		// running.
		if (musicSource.isPlaying) { return; }

		// reset faulty values
		if (chosenTrack >= musicTrack.Length || chosenTrack < 0) {
			chosenTrack = 0;
		}

		PlayMusic(musicTrack[chosenTrack]);
	}

	/// <summary>
	/// Stops the current clip first, so calling this restarts music from the clip's start; ambience
	/// only starts if idle.
	/// </summary>
	public void PlayMusic(AudioClip clip) {

		// ingame only
		PlayAmbient();

		musicSource.Stop();

		musicSource.clip = clip;
		musicSource.ignoreListenerVolume = true;
		musicSource.Play();
	}

	public void PlayAmbient() {
		// only if not already playing
		if (!ambientSource.isPlaying) {
			ambientSource.Play();
		}
	}


    public void AnnounceItemName(int index) {
        if (index >= 0 && index < itemAudio.Length) {
            Announce(itemAudio[index]);
        }
    }

	public void Announce(AudioClip clip) {
		if (announcerSource.isPlaying) { announcerSource.Stop(); }

		announcerSource.clip = clip;
		announcerSource.Play();
	}

	/// <summary>
	/// Uses its own source so a honk doesn't cut off PlaySfx clips.
	/// </summary>
	public void Honk() {
		if (sfxAltSource.isPlaying) { sfxAltSource.Stop(); }

		sfxAltSource.clip = honk;
		sfxAltSource.Play();
	}

    public void SpecialNearby() {
        Announce(specialLocation);
    }

	/// <summary>
	/// One effect at a time: a new clip cuts the previous one off.
	/// </summary>
	public void PlaySfx(AudioClip clip) {
		if (sfxSource.isPlaying) { sfxSource.Stop(); }

		sfxSource.clip = clip;
		sfxSource.Play();
	}

	/// <summary>
	/// Reapplies the saved volume steps and normal pitch without touching playback.
	/// </summary>
	public void Reset() {
        // just keep volume level
        musicSource.volume = volSteps[setMusicVolume]*musicFix;
        AudioListener.volume = volSteps[setSfxVolume];
		ambientSource.volume = volSteps[setSfxVolume];

		PitchAll(1f);
	}

	public void GameStart() 
	{
        Reset();
	}


    /// <summary>
    /// Only moves the index, wrapping from the last track to 0; the new track is heard at the next
    /// PlayMusic().
    /// </summary>
    public void ChangeTrack() {
        chosenTrack++;
        if (chosenTrack >= musicTrack.Length) {
            chosenTrack = 0;
        }
    }

    public void NextTrack() {
        chosenTrack++;
        if (chosenTrack >= musicTrack.Length) { chosenTrack = 0; }
        PlayMusic(musicTrack[chosenTrack]);
    }

    public void PreviousTrack() {
        chosenTrack--;
        if (chosenTrack < 0) { chosenTrack = musicTrack.Length - 1; }
        PlayMusic(musicTrack[chosenTrack]);
    }

	public int getMusVol() {
		return setMusicVolume;
	}

	public int getSfxVol() {
		return setSfxVolume;
	}

	public float getMusVolPercent() {
		return volSteps[setMusicVolume];
	}

	public float getSfxVolPercent() {
		return volSteps[setSfxVolume];
	}

    public void MenuClick() {
        PlaySfx(menuClick);
    }

	public void sfxExplosion() {
		PlaySfx(explosion);
	}

	public void MusicVolume(int suunta) {

		// Any argument is reduced to one step, -1, 0 or +1, and the step wraps around: with two
		// steps, raising from 1 gives 0 (music stopped) and lowering from 0 gives 1.
		if (suunta < 0) { suunta = -1; }
		else if (suunta > 0) { suunta = 1; }

		setMusicVolume += suunta;

		if (setMusicVolume >= volSteps.Length)
		{
			setMusicVolume = 0;
			if (musicSource.isPlaying) { musicSource.Stop(); }
		}
		else if (setMusicVolume < 0) { setMusicVolume = volSteps.Length-1; }

        // some had different volume scales
		musicSource.volume = volSteps[setMusicVolume]*musicFix;


		// check if it's supposed to be on
		if (musicSource.clip == menuMusic && musicSource.volume > 0f && !musicSource.isPlaying) {
			// Turning volume back on resumes the menu clip; game tracks are not restarted here.
			musicSource.Play();
		}

		Save();
        MenuClick();
	}

	public void SFXVolume(int suunta) {

		if (suunta < 0) { suunta = -1; }
		else if (suunta > 0) { suunta = 1; }

		setSfxVolume += suunta;

		if (setSfxVolume >= volSteps.Length) {
			setSfxVolume = 0;
		}
		else if (setSfxVolume < 0) { setSfxVolume = volSteps.Length - 1; }

		// Scales every source that doesn't ignore the listener volume.
		AudioListener.volume = volSteps[setSfxVolume];
        Save();
        MenuClick();
    }


	public string strMusicVolume() {
		// Rounds to tens of percent: step value 1 gives 10, times 10 is "100%", and 0 reads "OFF";
		// musicFix is not reflected.
		int i = Mathf.RoundToInt(volSteps[setMusicVolume] * 10f);
		i = i * 10;
		string wantedStr;
		if (i > 0) {
			wantedStr = i.ToString() + "%";
		} else {
			wantedStr = "OFF";
		}
		
		return wantedStr;
	}

	public string strSFXVolume() {
		string wantedStr;

		int i = Mathf.RoundToInt(volSteps[setSfxVolume]*10f);
		i = i * 10;

		if (i > 0) {
			wantedStr = i.ToString() + "%";
		} else {
			wantedStr = "OFF";
		}

		return wantedStr;
	}

	/// <summary>
	/// Effects sources keep their pitch.
	/// </summary>
	public void PitchAll(float pitching) {
		musicSource.pitch = pitching;
		ambientSource.pitch = pitching;
	}

	void Save() 
	{
		PlayerPrefs.SetInt("MusicVolStep", setMusicVolume);
		PlayerPrefs.SetInt("SfxVolStep", setSfxVolume);
	}

	void Load() {

		// Stored values outside 0..volSteps.Length-1 are clamped; a missing key falls back to the
		// default step.
		if (PlayerPrefs.HasKey("MusicVolStep")) {
			setMusicVolume = PlayerPrefs.GetInt("MusicVolStep");
			setMusicVolume = Mathf.Clamp(setMusicVolume, 0, volSteps.Length - 1);
		} else {
			setMusicVolume = defaultMusicVolume;
		}

		if (PlayerPrefs.HasKey("SfxVolStep")) {
			setSfxVolume = PlayerPrefs.GetInt("SfxVolStep");
			setSfxVolume = Mathf.Clamp(setSfxVolume, 0, volSteps.Length - 1);
		} else {
			setSfxVolume = defaultSfxVolume;
		}

		AudioListener.volume = volSteps[setSfxVolume];
		musicSource.volume = volSteps[setMusicVolume] * musicFix;

	}

	public void Delete() {

	}

}
