/*
 * Cycles frameSprites on the sibling Image at fps frames per second while play is true, carrying
 * leftover time over so that long frames skip ahead several sprites.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class MinigameUltrasonicTarget : MonoBehaviour
{
	[SerializeField]
	protected float fps = 30f;
	[SerializeField]
	protected Sprite[] frameSprites;

	protected float time;
	protected int frame;
	public bool play;

	/// @brief Frame update for the sprite frame animation.
	private void Update()
	{
		if(!play)
			return;

		time += Time.deltaTime;
		float duration = 1f/fps;
		while(time>duration)
		{
			time -= duration;
			frame++;
		}

		GetComponent<Image>().sprite = frameSprites[frame%frameSprites.Length];
	}
}
