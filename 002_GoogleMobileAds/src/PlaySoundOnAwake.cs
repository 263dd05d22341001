using UnityEngine;

public class PlaySoundOnAwake : MonoBehaviour
{
    [SerializeField]
    protected SoundType type;

	private void Start()
	{
        Game.PlaySound(type);
	}
}
