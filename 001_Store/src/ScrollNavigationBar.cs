/*
 * Builds a row of page indicators between the previous and next buttons by cloning a hidden
 * template, and marks the indicator of the active page with the active sprite. SetData recreates
 * the indicators only when the page count changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollNavigationBar : MonoBehaviour
{
	public GameObject	btnNext;
	public GameObject	btnPrev;

	public GameObject	indicator;

	public Sprite		spriteActive;
	public Sprite		spriteInactive;

	protected GameObject[]	currentIndicators;

	protected void Awake()
	{
		indicator.SetActive(false);
	}

	
	public void SetData(int _numPages, int _activeIndex, bool _looping)
	{
		//Adjust number of indicators
		if(currentIndicators != null && _numPages != currentIndicators.Length)
		{
			for(int i = 0; i < currentIndicators.Length; ++i)
				Destroy(currentIndicators[i]);

			currentIndicators = null;
		}

		// With one page or none, no indicators are created, currentIndicators stays null and both
		// buttons are hidden.
		if(currentIndicators == null && _numPages > 1)
		{
			currentIndicators = new GameObject[_numPages];
			for(int i = 0; i < currentIndicators.Length; ++i)
			{
				currentIndicators[i] = Instantiate(indicator);
				currentIndicators[i].transform.SetParent(indicator.transform.parent, false);
				currentIndicators[i].transform.localPosition = Vector3.zero;
				currentIndicators[i].transform.localRotation = Quaternion.identity;
				currentIndicators[i].transform.localScale	 = Vector3.one;
				currentIndicators[i].SetActive(true);
			}

			//Arrange hierarchy for correct scaling
			btnNext.transform.SetAsFirstSibling();
			// Each SetAsFirstSibling moves to the front, so applying next, then indicators in
			// reverse, then prev gives the order prev, 0..n-1, next.
			for(int i = currentIndicators.Length - 1; i >= 0; --i)
				currentIndicators[i].transform.SetAsFirstSibling();
			
			btnPrev.transform.SetAsFirstSibling();
		}

		btnNext.SetActive(_numPages > 1);
		btnPrev.SetActive(_numPages > 1);

		if(currentIndicators != null)
		{
			//Set current indicator active / inactive
			for(int i = 0; i < currentIndicators.Length; ++i)
			{
				// An _activeIndex outside the range leaves every indicator on the inactive sprite.
				currentIndicators[i].GetComponent<Image>().sprite = (i == _activeIndex) ? spriteActive : spriteInactive;
			}
		}
	}
}
