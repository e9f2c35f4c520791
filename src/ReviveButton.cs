/*
 * Drains a heart icon's fill from full to empty over emptyDuration seconds once draining starts,
 * and Reset refills it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ReviveButton : MonoBehaviour
{
	public Image heartIcon;
	public float emptyDuration;

	public void StartDraining ()
	{
		AudioController.Play ("outOfBallsRevive");
		heartIcon.fillAmount = 1f;
		StartCoroutine(ContinuousDrain(emptyDuration));
	}
	
	private IEnumerator ContinuousDrain (float duration)
	{
		while (heartIcon.fillAmount > 0)
		{
			heartIcon.fillAmount -= Time.deltaTime / emptyDuration;
			yield return null;
		}
		// Clamps to exactly zero, because the final step can overshoot below it.
		heartIcon.fillAmount = 0f;
	}

	public void Reset ()
	{
		heartIcon.fillAmount = 1f;
	}
}
