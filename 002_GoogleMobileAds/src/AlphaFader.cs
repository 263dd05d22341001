/*
 * Runs one fade at a time from Update, either between two CanvasGroups or on an overlay Image,
 * over a given time, and reports progress through a callback. Each Fade call resets the clock,
 * picks the mode by whether overlay is set, and enables the component; Awake keeps it disabled
 * until then. The callback gets false once, when the halfway point is passed, and true when the
 * time runs out. If halfway and the end fall in the same frame, both calls happen in that frame,
 * false first.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlphaFader : MonoBehaviour
{
	private float			counter = 0f;
	private float			time;
	private CanvasGroup		fromGroup = null;
	private CanvasGroup		toGroup = null;
	private Image			overlay = null;
	private FadeDelegateGr	callback = null;
	private FadeDelegateOv	callbackOverlay = null;
	private bool			fadeOut = false;



	void			Awake							()
	{
		enabled = false;
	}

	void			Update							()
	{
		counter += Time.deltaTime;

		// last frame of animation
		if(counter >= time)
		{
			// A non-null overlay means the Image overload started this fade. Group mode always
			// sets overlay to null.
			if(overlay != null)
			{
				overlay.color = new Color(1f, 1f, 1f, 0f);
				overlay.enabled = false;

				// fadeOut is still true here only when the halfway point was skipped in a single
				// frame, so the false call is not lost.
				if(callbackOverlay != null && fadeOut)
					callbackOverlay(false);

				if(callbackOverlay != null)
					callbackOverlay(true);
			}
			else
			{
				fromGroup.alpha = 0f;
				toGroup.alpha = 1f;

				if(callback != null && fadeOut)
					callback(fromGroup, toGroup, false);

				if(callback != null)
					callback(fromGroup, toGroup, true);
			}

			enabled = false;
		}
		else
		{
			// Doubling the clock makes the first phase end at half the time. For example, time 1
			// and counter 0.25 give modTime 0.5, so the overlay alpha is 0.5, or the fromGroup
			// alpha is 0.5.
			float	modTime = counter * 2f;

			if(overlay != null)
			{
				if(modTime < time)
					overlay.color = new Color(1f, 1f, 1f, modTime / time);
				else
					overlay.color = new Color(1f, 1f, 1f, Mathf.Clamp01(1f - (modTime / time)));

				if(modTime >= time && fadeOut)
				{
					if(callbackOverlay != null)
						callbackOverlay(false);
					
					// Clearing the flag keeps the halfway callback from firing again on later
					// frames.
					fadeOut = false;
				}
			}
			else
			{
				fromGroup.alpha = (modTime >= time) ? 0f : Mathf.Clamp01(1f - (modTime / time));
				toGroup.alpha = (counter <= time) ? 0f : Mathf.Clamp01(counter / time);

				if(modTime >= time && fadeOut)
				{
					if(callback != null)
						callback(fromGroup, toGroup, false);

					fadeOut = false;
				}
			}
		}
	}

	public void		Fade									(CanvasGroup _fromGroup, CanvasGroup _toGroup, float _time, FadeDelegateGr _callback)
	{
		counter = 0f;
		fadeOut = true;
		time = _time;
		fromGroup = _fromGroup;
		toGroup = _toGroup;
		callback = _callback;

		enabled = true;
		// The mode is chosen by overlay being null, so a group fade must clear any overlay left
		// from an earlier overlay fade.
		overlay = null;
	}

	public void		Fade									(Image _overlay, float _time, FadeDelegateOv _callbackOverlay)
	{
		counter = 0f;
		fadeOut = true;
		time = _time;
		fromGroup = null;
		toGroup = null;
		callbackOverlay = _callbackOverlay;

		enabled = true;
		overlay = _overlay;
		// The overlay is switched on here, and the last frame sets it transparent and disables it
		// again.
		overlay.enabled = true;
	}
}
