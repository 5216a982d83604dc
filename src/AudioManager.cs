/*
 * Each new instance replaces the static Instance in Awake. PlaySound and PlayClickSound sound only
 * while the KEY_SOUND_OFF pref is 0, and SetSound flips that pref and redraws the given button.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits on the AudioManager prefab; plays click and effect sounds only while sound is on.
/// </summary>
public class AudioManager : MonoBehaviour
{
	public const string KEY_SOUND_OFF = "KEY_SOUND_OFF";

	public AudioClip clickSound;
	public Sprite soundOnSprite;
	public Sprite soundOffSprite;

	private AudioSource mAudioSource;
	private static AudioManager sInstance = null;

	public static AudioManager Instance
	{
		get { return sInstance; }
	}

	void Awake()
	{
		sInstance = this;
		mAudioSource = GetComponent<AudioSource>();
	}

	public void PlayClickSound()
	{
		PlaySound(clickSound);
	}

	public void PlaySound(AudioClip clip)
	{
		if (GamePlayerPrefs.GetInt(KEY_SOUND_OFF) == 0)
		{
			mAudioSource.PlayOneShot(clip);
		}
	}

	public void SetSound(Button button)
	{
		// 1 minus the value turns 0 into 1 and 1 into 0; the button then shows the on sprite for
		// 0.
		GamePlayerPrefs.SetInt(KEY_SOUND_OFF, 1 - GamePlayerPrefs.GetInt(KEY_SOUND_OFF));
		UpdateSoundButton(button);
	}

	public void UpdateSoundButton(Button button)
	{
		button.image.sprite = GamePlayerPrefs.GetInt(KEY_SOUND_OFF) == 0 ? soundOnSprite : soundOffSprite;
	}
}
