/*
 * Pages a fixed set of reusable UI entries through a larger data set inside a ScrollRect. Init
 * clones the prefab either once per entry when there are no placeholders, or into three copies of
 * the placeholder layout for the previous, current and next page. SetPage gives each clone a data
 * index and an active flag through RequireData. After a drag, Update animates toward one side,
 * snaps back to the middle and calls SetPage for the neighbouring page, so the same clones stand
 * in for every page.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScrollablePage : MonoBehaviour
{
	/// <summary>
	/// Stays -1 when there are no placeholders; SetPage and GetEntry treat that as single-list
	/// mode.
	/// </summary>
	protected	int						numEntriesPerPage = -1;

	[SerializeField]
	protected	RectTransform			transViewport;


	[SerializeField]
	protected	RectTransform			transContent;


	[SerializeField]
	protected	ScrollRect				scrollRect;

	[SerializeField]
	protected	ScrollNavigationBar		navigationBar;


	[SerializeField]
	protected	RectTransform			prefab;

	[SerializeField]
	protected	RectTransform[]			placeholders;

	[SerializeField]
	protected	int						numRows = 2;

	[SerializeField]
	protected	float					scrollSpeedStd = 1f;

	protected	Vector2					lastScrollValue;
	protected	bool					autoScroll;
	protected	bool					dragEnded;
	protected	float					scrollTarget;
	protected	float					scrollSpeed;

	protected	int						currentPage = -1;
	/// <summary>
	/// In placeholder mode slots 0..n-1 are the previous page, n..2n-1 the current page and
	/// 2n..3n-1 the next page, with n being numEntriesPerPage.
	/// </summary>
	protected	RectTransform[]			entries;
	protected	int						numTotalEntries;

	protected	bool					initialized = false;

	/// <summary>
	/// Receives the entry object, the data index (-1 for unused copies), the active flag and the
	/// date for the current frame.
	/// </summary>
	public System.Action<GameObject, int, bool, DateTime>		RequireData			= delegate {};
	public System.Action										OnDataUpdateDone	= delegate {};
	public System.Action										OnScroll			= delegate {};


	protected void Init()
	{
		prefab.gameObject.SetActive(false);
		// Per-entry rebuilding happens only without placeholders; with placeholders the one-time
		// block below runs, and later calls stop at the initialized check.
		if(entries == null || numTotalEntries != entries.Length)
		{
			//In this case we have no placeholders to mark original positions
			//so we need to create new entries manually
			if(placeholders == null || placeholders.Length == 0)
			{
				if(entries != null)
				{
					for(int i = 0; i < entries.Length; ++i)
						Destroy(entries[i].gameObject);
				}

				entries = new RectTransform[numTotalEntries];
				
				RectTransform transZero = (RectTransform)prefab.transform;
				for(int i = 0; i < numTotalEntries; ++i)
					entries[i] = CreateEntry(i, transZero.position, transZero);

				// This path leaves initialized false, so each later Init with a different count
				// rebuilds the list.
				return;
			}
		}

		if(initialized)
			return;

		//Create multiple copies of our entries
		//One previous, one current and one next page
		if(placeholders != null && placeholders.Length > 0)
		{
			numEntriesPerPage = placeholders.Length;
			float prefabWidth = prefab.rect.width;
			// Example: prefab width 100 with placeholders at x 0 and 120 gives rowSpace 20; six
			// placeholders in two rows give 3 columns and an offset of 360, one page width.
			float rowSpace = placeholders[1].anchoredPosition.x - placeholders[0].anchoredPosition.x - prefabWidth;//POSITIVE
			float columns = (float)placeholders.Length / (float)numRows; 	//How many columns are the container width
			float offset = columns * (prefabWidth + rowSpace);				//negative equals left to right and positive vice verca
			
			//Create all entries at once (current page)
			entries = new RectTransform[placeholders.Length * 3];

			//Create current page entries
			if(numEntriesPerPage > 0)
			{
				for(int i = 0; i < numEntriesPerPage; ++i)
				{
					entries[i + numEntriesPerPage] = CreateEntry(i + numEntriesPerPage,
																 new Vector2(placeholders[i].anchoredPosition.x,
																			 placeholders[i].anchoredPosition.y),
																 placeholders[i]);
				}

				//Create previous page entries
				for(int i = 0; i < numEntriesPerPage; ++i)
				{
					entries[i] = CreateEntry(i, new Vector2(placeholders[i].anchoredPosition.x - offset,
															placeholders[i].anchoredPosition.y),
													 placeholders[i]);
				}
				
				//Create next page entries
				for(int i = 0; i < numEntriesPerPage; ++i)
				{
					entries[i + 2 * numEntriesPerPage] = CreateEntry(i + 2 * numEntriesPerPage,
																	 new Vector2(placeholders[i].anchoredPosition.x + offset,
																				 placeholders[i].anchoredPosition.y),
																	 placeholders[i]);
				}
			}

			//Destroy placeholders
			for(int i = 0; i < placeholders.Length; ++i)
				Destroy(placeholders[i].gameObject);
			
			//Updates the content size
			float width = 3f * columns * (prefabWidth + rowSpace) - rowSpace + (transViewport.rect.width - (columns * prefabWidth + (columns - 1f) * rowSpace));
			transContent.sizeDelta	= new Vector2(width, transContent.sizeDelta.y);
		}

		initialized = true;
	}


	protected RectTransform CreateEntry(int _index, Vector2 _pos, RectTransform _rectTrans)
	{
		//Instantiate duplicate
		GameObject go = Instantiate(prefab.gameObject);
		go.name = _index.ToString("00");
		go.SetActive(true);
		
		//Correct values
		RectTransform rectTrans = go.GetComponent<RectTransform>();
		// Copies parent, anchors, pivot and rotation from the reference transform so the clone
		// lines up with its placeholder.
		rectTrans.SetParent(_rectTrans.parent, false);
		rectTrans.localScale	 = Vector3.one;
		rectTrans.anchoredPosition = _pos;
		rectTrans.eulerAngles    = _rectTrans.eulerAngles;
		rectTrans.anchorMin		 = _rectTrans.anchorMin;
		rectTrans.anchorMax		 = _rectTrans.anchorMax;
		rectTrans.pivot			 = _rectTrans.pivot;
		
		return rectTrans;
	}


	protected void Update()
	{
		if(autoScroll && initialized)
		{
			// Moves by scrollSpeed normalized units per second. On passing the target the view
			// snaps back to 0.5 and the page changes, so the refilled middle page replaces the
			// page that was scrolled to.
			if(scrollTarget > scrollRect.normalizedPosition.x)
			{
				float norm = scrollRect.normalizedPosition.x + scrollSpeed * Time.deltaTime;
				if(norm > scrollTarget)
				{
					norm = 0.5f;
					autoScroll = false;
					OnNextPage();
				}
				
				scrollRect.normalizedPosition = new Vector2(norm, scrollRect.normalizedPosition.y);
				
			}
			else
			{
				float norm = scrollRect.normalizedPosition.x - scrollSpeed * Time.deltaTime;
				if(norm < scrollTarget)
				{
					norm = 0.5f;
					autoScroll = false;
					OnPreviousPage();
				}
				
				scrollRect.normalizedPosition = new Vector2(norm, scrollRect.normalizedPosition.y);
				
			}
		}
	}


	public void SetNumEntries(int _entries)
	{
		numTotalEntries = _entries;
		Init();

		SetPage(0);
		scrollRect.normalizedPosition	= new Vector2(0.5f, scrollRect.normalizedPosition.y);
		scrollRect.content.anchoredPosition = Vector2.zero;
	}


	public void OnScrollChanged(Vector2 _value)
	{
		lastScrollValue = _value;
		// Only the first scroll change after a drag ends starts the animation, because dragEnded
		// is cleared here.
		if(scrollRect.enabled && dragEnded)
		{
			// Speed is never below scrollSpeedStd. A release right of centre heads for 1 (next
			// page); anything else, including exactly 0.5, heads for 0 (previous page).
			scrollSpeed = Mathf.Max(scrollSpeedStd, Mathf.Abs(_value.x) * Time.deltaTime);
			scrollTarget = (scrollRect.normalizedPosition.x > 0.5f) ? 1f : 0f;

			autoScroll = true;
			dragEnded = false;
		}
	}


	public void OnDragEnd(BaseEventData _data)
	{
		if(scrollRect.enabled)
			dragEnded = true;
	}


	public void SetPage(int _page)
	{
		DateTime date = Date.GetDate();

		//Just one page, no scrolling needed
		if(numEntriesPerPage < 1)
		{
			// Single-list mode: each entry is its own data index, all are active, and the view
			// starts scrolled to the beginning.
			currentPage = 0;

			scrollRect.enabled = true;
			scrollRect.normalizedPosition = new Vector2(0f, scrollRect.normalizedPosition.y);

			//Reset all entries that should NOT be displayed e.g. because they are expired
			for(int i = 0; i < numTotalEntries; ++i)
				RequireData(entries[i].gameObject, i, true, date);
		}
		else if(numTotalEntries <= numEntriesPerPage)
		{
			// Everything fits on one page. Scrolling is off, the side copies get -1, and the
			// middle copies get 0..n-1 even when fewer entries exist.
			currentPage = 0;
			scrollRect.enabled = false;
			scrollRect.normalizedPosition = new Vector2(0.5f, scrollRect.normalizedPosition.y);

			//Reset all entries that should be displayed
			for(int i = 0; i < numEntriesPerPage; ++i)
				RequireData(entries[i].gameObject, -1, false, date);

			for(int i = 0; i < numEntriesPerPage; ++i)
				RequireData(entries[i + numEntriesPerPage].gameObject, i, true, date);

			for(int i = 0; i < numEntriesPerPage; ++i)
				RequireData(entries[i + 2 * numEntriesPerPage].gameObject, -1, false, date);

			if(navigationBar != null)
				navigationBar.SetData(1, 0, true);
		}
		else
		{
			scrollRect.enabled = true;
			
			//Get previous, current and next page indices
			int[] indices = new int[3];
			// Ceiling division; for example, 14 entries at 6 per page give 3 pages.
			int pages = numTotalEntries / numEntriesPerPage;
			if(numTotalEntries % numEntriesPerPage > 0)
				pages += 1;

			// Pages wrap: going past the last page returns to the first, and going before the
			// first page goes to the last.
			if(_page < 0)
				currentPage = pages - 1;
			else if(_page >= pages)
				currentPage = 0;
			else
				currentPage = _page;
			
			indices[1] = currentPage * numEntriesPerPage;//Current page
			// Neighbour pages wrap too: with 3 pages and currentPage 2 the starts are 6, 12 and 0,
			// and current slots receive 12 to 17 although only 14 entries exist.
			indices[0] = (currentPage > 0) ? (currentPage - 1) * numEntriesPerPage : (pages - 1) * numEntriesPerPage;
			indices[2] = (currentPage + 1 < pages) ? (currentPage + 1) * numEntriesPerPage : 0;
			
			//Refresh all non-displayed entries as inactive
			//Previous page
			for(int i = 0; i < numEntriesPerPage; ++i)
				RequireData(entries[i].gameObject, i + indices[0], false, date);

			//Current page active
			for(int i = 0; i < numEntriesPerPage; ++i)
				RequireData(entries[i + numEntriesPerPage].gameObject, i + indices[1], true, date);

			//Next page
			for(int i = 0; i < numEntriesPerPage; ++i)
				RequireData(entries[i + 2 * numEntriesPerPage].gameObject, i + indices[2], false, date);

			if(navigationBar != null)
				navigationBar.SetData(pages, currentPage, true);
		}

		OnDataUpdateDone();
	}

	
	public void OnPreviousPage()
	{
		OnScroll();
		SetPage(currentPage - 1);
	}


	public void OnNextPage()
	{
		OnScroll();
		SetPage(currentPage + 1);
	}


	public void ResetPage()
	{
		SetPage(currentPage);
	}


	public int GetNumEntries()
	{
		// Counts clone objects, which in placeholder mode is three pages of copies, not
		// numTotalEntries.
		return (entries != null) ? entries.Length : 0;
	}


	public GameObject GetEntry(int _index)
	{
		if(entries == null || entries.Length == 0)
			return null;

		if(numEntriesPerPage < 0)
			return entries[0].gameObject;

		// In placeholder mode the index counts within the middle page; for example, n 6 and index
		// 2 give entries[8].
		return (entries.Length > numEntriesPerPage) ? entries[numEntriesPerPage + _index].gameObject : entries[_index].gameObject;
	}
}
