using UnityEngine;
using System;

/// <summary>
/// Plays the GUI, enemy and environment sounds and the music, each from its own AudioSource, and
/// keeps whether sound and music are on.
/// </summary>
public class SoundController : MonoBehaviour
{
	private AudioSource[] asGUISounds;
	private AudioSource[] asEnemySounds;
	private AudioSource[] asEnvironmentSounds;
	private AudioSource[] asMusic;

	private bool soundEnabled;
	private bool musicEnabled;
	private Music currentMusic = Music.Menu;

	void Awake()
	{
		soundEnabled = !PlayerPrefs2.hasKey("SoundEnabled") || PlayerPrefs2.getBool("SoundEnabled");
		musicEnabled = !PlayerPrefs2.hasKey("MusicEnabled") || PlayerPrefs2.getBool("MusicEnabled");

		asGUISounds = createSources(typeof(GUISounds), false);
		asEnemySounds = createSources(typeof(EnemySounds), false);
		asEnvironmentSounds = createSources(typeof(EnvironmentSounds), false);
		asMusic = createSources(typeof(Music), true);
	}

	void Start()
	{
		playMusic(currentMusic);
	}

	// One AudioSource per sound, on a child named after it, playing Sounds/(type)/(sound).
	private AudioSource[] createSources(Type sounds, bool loop)
	{
		string[] names = Enum.GetNames(sounds);
		AudioSource[] sources = new AudioSource[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			sources[i] = transform.Find(sounds.Name + "/" + names[i]).GetComponent<AudioSource>();
			sources[i].clip = (AudioClip)Resources.Load("Sounds/" + sounds.Name + "/" + names[i], typeof(AudioClip));
			sources[i].loop = loop;
		}
		return sources;
	}

	private void play(AudioSource source)
	{
		if (soundEnabled)
		{
			source.Play();
		}
	}

	public void playGUISound(GUISounds sound)
	{
		play(asGUISounds[(int)sound]);
	}

	public void playEnemySound(EnemySounds sound)
	{
		play(asEnemySounds[(int)sound]);
	}

	public bool isEnemySoundPlaying(EnemySounds sound)
	{
		return asEnemySounds[(int)sound].isPlaying;
	}

	public void playEnvironmentSound(EnvironmentSounds sound)
	{
		play(asEnvironmentSounds[(int)sound]);
	}

	public void playMusic(Music music)
	{
		currentMusic = music;
		if (musicEnabled)
		{
			asMusic[(int)music].Play();
		}
	}

	public void pauseMusic(Music music)
	{
		asMusic[(int)music].Pause();
	}

	public bool isSoundEnabled()
	{
		return soundEnabled;
	}

	public bool isMusicEnabled()
	{
		return musicEnabled;
	}

	public void setSoundState(bool state)
	{
		soundEnabled = state;
		PlayerPrefs2.setBool("SoundEnabled", state);
	}

	/// <summary>
	/// Turning music off pauses the track that is on; turning it on plays that track again.
	/// </summary>
	public void setMusicState(bool state)
	{
		musicEnabled = state;
		PlayerPrefs2.setBool("MusicEnabled", state);
		if (state)
		{
			playMusic(currentMusic);
		}
		else
		{
			pauseMusic(currentMusic);
		}
	}
}
