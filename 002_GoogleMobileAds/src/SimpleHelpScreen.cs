using UnityEngine;

public class SimpleHelpScreen : IMinigameScreen
{
	public GameObject helpObject, helpObjectAlternate;
	public Vector2 posStart, posTarget;

	protected Transform anchorStart;
	protected RectTransform anchorStart2D;
	protected Transform anchorTarget;
	protected RectTransform anchorTarget2D;
	protected bool show;
	protected GameObject curHelpObject;

	public void ShowHelp(bool _show)
	{
		ShowHelp(_show, false);
	}

	public void ShowHelp(bool _show, bool _alternate)
	{
		show = _show;

		if (helpObject != null)
		{
			helpObject.SetActive(show && !_alternate);
		}

		if (helpObjectAlternate != null)
		{
			helpObjectAlternate.SetActive(show && _alternate);
		}

		curHelpObject = _alternate ? helpObjectAlternate : helpObject;

		if (show)
		{
			UpdatePosition();
		}
	}

	public void UpdatePosition()
	{
		if (anchorStart == null)
			return;

		posStart = anchorStart2D != null ? (Vector2)anchorStart2D.position : UISystem.GetUIPosition(anchorStart.position);

		curHelpObject.GetComponent<RectTransform>().anchoredPosition = posStart;

		if (anchorTarget == null || anchorTarget == anchorStart)
		{
			curHelpObject.transform.eulerAngles = Vector3.zero;

			return;
		}

		posTarget = anchorTarget2D != null ? (Vector2)anchorTarget2D.position : UISystem.GetUIPosition(anchorTarget.position);

		float result = Angle(Vector2.up, posTarget - posStart);

		curHelpObject.transform.eulerAngles = new Vector3(0.0f, 0.0f, -result);
	}

	private void Update()
	{
		UpdatePosition();
	}

	public void HideHelp()
	{
		curHelpObject.SetActive(false);
	}

	private float Angle(Vector2 a, Vector2 b)
	{
		Vector2 a2 = a.normalized;
		Vector2 b2 = b.normalized;

		float dot = a2.x * b2.x + a2.y * b2.y;
		float det = a2.y * b2.x - a2.x * b2.y;

		return Mathf.Atan2(det, dot) * Mathf.Rad2Deg;
	}

	public void SetStartAnchor(Transform _trans)
	{
		anchorStart = _trans;
		anchorStart2D = null;

		if (_trans is RectTransform)
		{
			anchorStart2D = _trans as RectTransform;
		}
	}

	public void SetTargetAnchor(Transform _trans)
	{
		anchorTarget = _trans;
		anchorTarget2D = null;

		if (_trans is RectTransform)
		{
			anchorTarget2D = _trans as RectTransform;
		}
	}

	public void SetAnchors(Transform _start, Transform _target)
	{
		SetStartAnchor(_start);
		SetTargetAnchor(_target);
	}

	public void SetHelp(Transform _start, Transform _target, bool _show)
	{
		SetStartAnchor(_start);
		SetTargetAnchor(_target);
		ShowHelp(_show);
	}
}
