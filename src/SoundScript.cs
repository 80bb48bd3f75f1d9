using System;
using UnityEngine;

/// <summary>
/// Plays the rider's sounds: one-shot clips by index (0 jump, 1 landing, 3 challenge completed),
/// a rolling loop whose volume follows the speed, and a slide loop.
/// </summary>
[Serializable]
public class SoundScript : MonoBehaviour
{
	public AudioClip[] Clips = new AudioClip[4];
	public AudioSource OneShotSource;
	public AudioSource DriveSource;
	public AudioSource SlideSource;

	public virtual void Start()
	{
		DriveSource.loop = true;
		DriveSource.volume = 0f;
		DriveSource.Play();
		SlideSource.loop = true;
	}

	public virtual void OneSound(int val)
	{
		OneShotSource.PlayOneShot(Clips[val]);
	}

	public virtual void DriveSoundVol(float val)
	{
		DriveSource.volume = Mathf.Clamp(val, 0f, 1f);
	}

	public virtual void SlideSoundVol(float val)
	{
		SlideSource.volume = Mathf.Clamp(val, 0f, 1f);
	}

	public virtual void SlideLoop(bool val)
	{
		if (val) SlideSource.Play();
		else SlideSource.Stop();
	}

	/// <summary>
	/// Pausing keeps the loops where they are, so resuming only restarts the ones that played.
	/// </summary>
	public virtual void GamePaused(bool val)
	{
		if (val)
		{
			DriveSource.Pause();
			SlideSource.Pause();
		}
		else
		{
			DriveSource.UnPause();
			SlideSource.UnPause();
		}
	}
}
