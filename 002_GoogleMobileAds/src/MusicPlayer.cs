using System;
using UnityEngine;
using UnityEngine.Serialization;

[Serializable]
public class MusicInfo
{
    public MusicType type;
    public AudioClip sound;
    public float volume;
}

public class MusicPlayer : MonoBehaviour
{
	public MusicInfo[] sounds;
	public float timeFadeIn = 1.0f, timeFadeOut = 1.0f;

	private static MusicPlayer instance = null;
    private AudioSource source;

	private float counter;
	private bool changed;
	private MusicType currentSound, nextSound;
	private static MusicType pausedSound;

	private void Awake()
	{
		source = GetComponent<AudioSource>();

		if (source == null)
		{
			Debug.LogError("MusicPlayer: missing audiosource!");
			source = gameObject.AddComponent<AudioSource>();
		}

		if (instance != null)
		{
			Debug.LogError("MusicPlayer: already instantiated!");
			return;
		}
		else
		{
			instance = this;
		}

		counter = 0.0f;
		source.volume = counter;
		source.Stop();
    }

    private void Start()
    {
		Options.onPlayMusicChanged += OnOptionsChanged;
    }

    private void OnEnable()
    {

    }

    private void OnDisable()
    {
        
    }

	private void Update()
    {
        if (instance == null)
        {
            return;
        }

        if (currentSound != nextSound)
		{
			if (currentSound == MusicType.none)
			{
				counter += Time.deltaTime / timeFadeOut;

				if (counter >= 1.0f)
				{
					counter = 1.0f;
					currentSound = nextSound;
				}

                MusicInfo info = instance.GetInfo(nextSound);
                source.volume = info != null ? (counter * info.volume) : counter;
			}
            else if(nextSound != MusicType.none && instance.GetClip(currentSound) == instance.GetClip(nextSound))
            {
                counter -= Time.deltaTime / timeFadeIn;

                if(counter < 0)
                {
                    counter = 1.0f;
                    currentSound = nextSound;
                }

                source.volume = Mathf.Lerp(instance.GetInfo(nextSound).volume, instance.GetInfo(currentSound).volume, counter);
            }
			else
			{
				counter -= Time.deltaTime / timeFadeOut;

				if (counter <= 0.0f)
				{
					counter = 0.0f;
                    currentSound = MusicType.none;

					if (nextSound == MusicType.none)
					{
						gameObject.SetActive(false);
					}
					else
					{
						instance.source.clip = instance.GetClip(nextSound);
						instance.source.Play();
						instance.source.loop = true;
					}
				}

                MusicInfo info = instance.GetInfo(currentSound);
                source.volume = info != null ? (counter * info.volume) : counter;
            }
        }
    }

	public void OnOptionsChanged(bool _musicOn)
	{
		if (_musicOn)
		{
			Play(MusicType.mainTheme);
		}
		else
		{
			Stop();
		}
	}

	public static void Play(MusicType _type)
    {
        if (_type != MusicType.none && !Options.playMusic)
        {
            return;
        }

        if (instance.nextSound != _type)
        {
            instance.gameObject.SetActive(true);
            instance.nextSound = _type;
            instance.changed = true;
        }
    }

    public static void Stop()
    {
		instance.currentSound = instance.nextSound;
		instance.nextSound = MusicType.none;
    }

    private AudioClip GetClip(MusicType _type)
    {
        for (int i = 0; i < sounds.Length; i++)
        {
            if (sounds[i].type == _type)
            {
                return sounds[i].sound;
            }
        }

        if (_type != MusicType.none)
        {
            Debug.LogError("MusicPlayer.GetClip: sound of type " + _type.ToString() + " not found!");
        }

        return null;
    }

    private MusicInfo GetInfo(MusicType _type)
    {
        for (int i = 0; i < sounds.Length; i++)
        {
            if (sounds[i].type == _type)
            {
                return sounds[i];
            }
        }

        if (_type != MusicType.none)
        {
            Debug.LogError("MusicPlayer.GetClip: sound of type " + _type.ToString() + " not found!");
        }

        return null;
    }

    private void LateUpdate()
    {
        if (changed && instance.nextSound != instance.currentSound)
        {
            if (instance.currentSound == MusicType.none && instance.nextSound == MusicType.none)
            {
                instance.currentSound = instance.nextSound;
            }

            instance.gameObject.SetActive(true);

            if (instance.currentSound == MusicType.none)
            {
                instance.source.clip = instance.GetClip(instance.nextSound);
                instance.source.Play();
                instance.source.loop = true;
            }

            instance.changed = false;
        }
    }

	public void OnVideoStarts()
	{
		pausedSound = instance.currentSound;
		Stop();
	}

	public void OnVideoStops()
	{
		Play(pausedSound);
		pausedSound = MusicType.none;
	}
}
