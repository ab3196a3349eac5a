/*
 * Plays sound effects and two looping background tracks through one singleton, and keeps the music
 * and effects switches in PlayerPrefs. The instance is built when the class is first touched, so a
 * GameObject named "sounds" with an AudioSource, and a main camera, must exist by then. Effect
 * clips are looked up by SOUND value and played as one-shots on the "sounds" source, while the
 * wind and music sources are added to the main camera.
 */
using UnityEngine;
using System.Collections.Generic;

//index sounds
public enum SOUND {
	BOUNCE, STARS, GAME_OVER, BOOSTER, SELECT, PICK, BUTTON, SWITCH, BOOSTER_2
}

public class AudioHelper {

	private const string SOUND_MUSIC_KEY = "s_mus";
	private const string SOUND_FX_KEY = "s_fx";

	//ui sounds...
	private bool mus_available;
	private bool fx_available;
	private Dictionary<SOUND,AudioClip> clips;
	private GameObject sound_object;
	private AudioSource sound_source;
	private AudioSource wind_sound;
	private AudioSource music_sound;
	private static AudioHelper instance = new AudioHelper();
	private AudioHelper(){
		init();
	}

	private void init(){
		clips = new Dictionary<SOUND, AudioClip>();
		clips.Add(SOUND.BOUNCE, Resources.Load<AudioClip>("Sounds/bounce_1"));
		clips.Add(SOUND.STARS, Resources.Load<AudioClip>("Sounds/stars_1"));
		clips.Add(SOUND.BOOSTER_2, Resources.Load<AudioClip>("Sounds/booster_2"));
		clips.Add(SOUND.GAME_OVER, Resources.Load<AudioClip>("Sounds/game_over"));
		clips.Add(SOUND.SELECT, Resources.Load<AudioClip>("Sounds/select"));
		clips.Add(SOUND.PICK, Resources.Load<AudioClip>("Sounds/pick_ball"));
		clips.Add(SOUND.BUTTON, Resources.Load<AudioClip>("Sounds/button_pressed"));
		clips.Add(SOUND.SWITCH, Resources.Load<AudioClip>("Sounds/switch"));
		sound_object = GameObject.Find("sounds");
		sound_source = sound_object.GetComponent<AudioSource>();
		// A missing key reads as 1, so both switches start on until the player turns one off.
		mus_available = PlayerPrefs.GetInt(SOUND_MUSIC_KEY, 1) == 1;
		fx_available = PlayerPrefs.GetInt(SOUND_FX_KEY, 1) == 1;
		initMusic();
	}

	public static AudioHelper getInstance(){
		return instance;
	}

	private void initMusic(){
		// Both sources loop on the camera; each is enabled and started only when the music switch
		// is on.
		wind_sound = Camera.main.gameObject.AddComponent<AudioSource>();
		wind_sound.volume = 0.42f;
		wind_sound.playOnAwake = true;
		wind_sound.loop = true;
		wind_sound.clip = Resources.Load<AudioClip>("Sounds/wind");
		wind_sound.enabled = mus_available;
		if (mus_available) wind_sound.Play();

		music_sound = Camera.main.gameObject.AddComponent<AudioSource>();
		music_sound.volume = 0.5f;
		music_sound.playOnAwake = true;
		music_sound.loop = true;
		music_sound.clip = Resources.Load<AudioClip>("Sounds/muz1");
		music_sound.enabled = mus_available;
		if (mus_available) music_sound.Play();
	}

	public bool Music { get { return mus_available; } }
	public bool FX { get{ return fx_available; } }

	public void switchMusic(){
		mus_available = !mus_available;
		PlayerPrefs.SetInt(SOUND_MUSIC_KEY, mus_available ? 1 : 0);
		PlayerPrefs.Save();
		// Disabling an AudioSource stops it, so turning music back on has to call Play again on
		// both sources.
		wind_sound.enabled = mus_available;
		music_sound.enabled = mus_available;
		if (mus_available){
			wind_sound.Play();
			music_sound.Play();
		}
	}

	public void switchFX(){
		fx_available = !fx_available;
		PlayerPrefs.SetInt(SOUND_FX_KEY, fx_available ? 1 : 0);
		PlayerPrefs.Save();
	}

	public void play(SOUND sound){
		if (fx_available) play(sound, 1f);
	}

	public void play(SOUND sound, float volume){
		// PlayOneShot lets several effects overlap on the one shared source; the volume is a
		// scale, and the one-argument overload passes 1.
		if (fx_available) sound_source.PlayOneShot(clips[sound], volume);
	}
}
