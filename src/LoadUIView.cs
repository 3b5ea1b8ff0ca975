/*
 * Fades a loading overlay in or out over 0.3 seconds, running an optional callback when each fade
 * ends.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class LoadUIView : MonoBehaviour
{

	public CanvasGroup canv;

	public void StartoadView(Action _callback = null)
	{
		gameObject.SetActive(true);
		canv.DOFade(1.0f, 0.3f).OnComplete(()=> 
		{
			_callback?.Invoke();
		});
	}

	public void EndLoadView(Action _callback = null)
	{
		canv.DOFade(0.0f, 0.3f).OnComplete(() =>
		{
			_callback?.Invoke();
			// Deactivates only after the callback has run.
			gameObject.SetActive(false);
		});
	}
}
