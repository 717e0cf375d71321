using UnityEngine;

/// <summary>
/// Plays one-shot clips on soundSource and one looping clip on loopSource.
/// </summary>
public class BROAudioPlayer : MonoBehaviour
{
	public static BROAudioPlayer Instance;

	public AudioSource soundSource;
	public AudioSource loopSource;

	private void Awake()
	{
		Instance = this;
	}

	public void PlaySound(AudioClip clip)
	{
		soundSource.PlayOneShot(clip);
	}

	/// <summary>
	/// The index and name are accepted as the callers pass them; there is one loop at a time.
	/// </summary>
	public void PlayLoopSound(AudioClip clip, int index, string loopName)
	{
		loopSource.clip = clip;
		loopSource.loop = true;
		loopSource.pitch = 1f;
		loopSource.Play();
	}

	public void StopLoopSound(string loopName)
	{
		loopSource.Stop();
	}

	public void SetLoopPitch(float pitch)
	{
		loopSource.pitch = pitch;
	}
}
