using UnityEngine;

/// <summary>
/// The music player: made on first use on an object of its own that survives scene loads. Play loads
/// the AudioClip of that name from Resources and loops it; Stop stops it.
/// </summary>
public class BgmManager : MonoBehaviour
{
	static BgmManager	instance;
	AudioSource			audioSource;

	public static BgmManager Instance
	{
		get
		{
			if( instance == null )
			{
				GameObject obj = new GameObject("BgmManager");
				DontDestroyOnLoad( obj );
				instance = obj.AddComponent<BgmManager>();
				instance.audioSource = obj.AddComponent<AudioSource>();
			}
			return instance;
		}
	}

	public void Play(string name)
	{
		audioSource.clip = Resources.Load<AudioClip>( name );
		audioSource.loop = true;
		audioSource.Play();
	}

	public void Stop()
	{
		audioSource.Stop();
	}
}
