using UnityEngine;

/// <summary>
/// Background music that lives across scenes: the main theme, the match ambience and a cutscene
/// track that stands in for the theme while it plays. Its volume follows the sound settings. The
/// first instance stays; GetInstance is null until one has woken.
/// </summary>
public class BGMControl : MonoBehaviour
{
	private static BGMControl Instance;

	public AudioSource bgmSource;
	public AudioSource ambienceSource;
	public AudioSource cutsceneSource;

	public static BGMControl GetInstance()
	{
		return Instance;
	}

	/// <summary>
	/// Applies a volume to every track, e.g. after the sound options change.
	/// </summary>
	public static void SetVolume(float volume)
	{
		if (Instance == null)
			return;

		Instance.bgmSource.volume = volume;
		Instance.ambienceSource.volume = volume;
		Instance.cutsceneSource.volume = volume;
	}

	void Awake()
	{
		if (Instance != null)
		{
			Destroy(gameObject);
			return;
		}

		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void Start()
	{
		SetVolume(UserPersistence.GetInstance().soundSetting.getBgmVolume());
		startBgm();
	}

	public void startBgm()
	{
		bgmSource.loop = true;
		if (!bgmSource.isPlaying) bgmSource.Play();
	}

	public void stopBgm()
	{
		bgmSource.Stop();
	}

	public void startMatchAmbience()
	{
		ambienceSource.loop = true;
		if (!ambienceSource.isPlaying) ambienceSource.Play();
	}

	public void stopMatchAmbience()
	{
		ambienceSource.Stop();
	}

	/// <summary>
	/// The theme pauses while a cutscene track plays; a new track replaces the one playing.
	/// </summary>
	public void startCutsceneBGM(AudioClip clip)
	{
		stopBgm();
		cutsceneSource.Stop();
		cutsceneSource.clip = clip;
		cutsceneSource.loop = true;
		cutsceneSource.Play();
	}

	public void stopCutsceneBGM()
	{
		cutsceneSource.Stop();
		startBgm();
	}
}
