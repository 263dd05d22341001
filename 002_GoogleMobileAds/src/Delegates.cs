/*
 * Delegate signatures for fade callbacks, popup button handlers and plain no-argument callbacks.
 */
using UnityEngine;

public delegate void FadeDelegateGr(CanvasGroup _fromGroup, CanvasGroup _toGroup, bool _finished);

public delegate void FadeDelegateOv(bool _finished);

public delegate ClosePopupRetval OnPopupButtonDelegate(PopupRetval _retval);

public delegate void StdDelegate();
