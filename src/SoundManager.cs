using UnityEngine;

/// <summary>
/// Plays the game's sounds by clip name.
/// </summary>
public class SoundManager : Singleton<SoundManager> {

	public AudioSource[] sounds;

	public void PlaySound(string name, GameObject source)
	{
		foreach(AudioSource sound in sounds)
		{
			if(sound.clip.name == name)
			{
				sound.transform.position = source.transform.position;
				sound.Play();
			}
		}
	}

	public void StopLoopedSound()
	{
		foreach(AudioSource sound in sounds)
		{
			if(sound.loop)
			{
				sound.Stop();
			}
		}
	}
}
