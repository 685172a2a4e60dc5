/*
 * Drives a results popup with labels and fill rings. prepareWindow writes the given title, maximum
 * and the shared GameStatic totals into the labels, empties the rings and stores the maximum.
 * updateWrongPoints then derives correct points from that stored maximum, so it must follow
 * prepareWindow. showRings and hideRings each stop any running ring coroutine before starting
 * theirs, so only one fill or unfill animation runs at a time.
 */
using UnityEngine;
using System.Collections;

public class PopupController : MonoBehaviour
{
	public UILabel totalPointsLabel, totalPointsMaxLabel;
	public UILabel partsLabel, partsMaxLabel;
	public UILabel pointsLabel, pointsMaxLabel;
	public UILabel wrongLabel, wrongMaxLabel;
	public UILabel titleLabel;

	public UISprite pointsRing, wrongRing, totalPointsRing, partsRing, loadingPanel;
	public UIPanel pointsPanel, grayPointsPanel;
	public UIPanel resumePanel, grayResumePanel;
	public UITweener partsTweenA;
	
	/// <summary>
	/// points, wrong and pointsMax are read later by fillRings to set where the first two rings
	/// stop.
	/// </summary>
	private int points;
	private int wrong;
	private int pointsMax;

	public void prepareWindow(string title, int pointsMax)
	{
		if(titleLabel != null)
		{
			titleLabel.text = title;
		}
		totalPointsLabel.text = GameStatic.totalPoints.ToString();
		totalPointsMaxLabel.text = GameStatic.totalPointsMax.ToString();
		partsLabel.text = GameStatic.partsLevel.ToString();
		partsMaxLabel.text = GameStatic.partsLevelMax.ToString();
		loadingPanel.alpha = 0;
		
		if(pointsLabel != null)
		{
			pointsLabel.text = "0";
			pointsMaxLabel.text = pointsMax.ToString();
			wrongLabel.text = "0";
			wrongMaxLabel.text = pointsMax.ToString();
		}
		
		//ringi
		totalPointsRing.fillAmount = 0;
		partsRing.fillAmount = 0;
		if(pointsRing != null)
		{
			pointsRing.fillAmount = 0;
			wrongRing.fillAmount = 0;
		}
		
		if(resumePanel != null)
		{
			resumePanel.alpha = 1;
		}
		if(grayResumePanel != null)
		{
			grayResumePanel.alpha = 0;
		}
		
		this.pointsMax = pointsMax;
	}
	
	public void updateWrongPoints(int wrongPoints)
	{
		wrong = wrongPoints;
		// Correct points are whatever is left of the maximum, e.g. pointsMax 10 and 3 wrong gives
		// 7.
		points = pointsMax - wrong;
		pointsLabel.text = points.ToString();
		wrongLabel.text = wrong.ToString();
	}
	
	public void changePointsVisibility(bool visible)
	{
		// pointsPanel and grayResumePanel share one alpha, while grayPointsPanel and resumePanel
		// get its complement, so exactly one panel of each pair is visible.
		pointsPanel.alpha = grayResumePanel.alpha = visible ? 1 : 0;
		grayPointsPanel.alpha = resumePanel.alpha = 1 - pointsPanel.alpha;
	}
	
	public void showRings(float delay)
	{
		StopAllCoroutines();
		// The new-parts tween and loading panel are shown only when there is no points panel or it
		// is fully visible.
		if(pointsPanel == null || pointsPanel.alpha == 1) //podsumowanie po lekcji
		{
			if(GameStatic.hasNewParts())
			{
				partsTweenA.enabled = true;
				loadingPanel.alpha = 1;
			}
		}
		StartCoroutine(fillRings(delay));
	}
	
	public void hideRings(float delay)
	{
		StopAllCoroutines();
		StartCoroutine(unfillRings(delay));
	}
	
	private IEnumerator fillRings(float delay)
	{
		float t = 0;
		// Elapsed time comes from realtimeSinceStartup rather than deltaTime, so the delay and the
		// fill keep running even when Time.timeScale is 0.
		float lastTime = Time.realtimeSinceStartup;
		while(t < delay)
		{
			t += Time.realtimeSinceStartup - lastTime;
			lastTime = Time.realtimeSinceStartup;
			yield return null;
		}
		
		//animate fill ring
		t = 0;
		while(t <= 1f)
		{
			if(pointsRing != null)
			{
				// Each ring grows at one unit per real second until clamped at its own ratio, e.g.
				// 7 of 10 points stops at 0.7 after about 0.7 s while the other rings keep
				// growing.
				pointsRing.fillAmount = Mathf.Clamp(t, 0, points*1f/pointsMax);
			}
			if(wrongRing != null)
			{
				wrongRing.fillAmount = Mathf.Clamp(t, 0, wrong*1f/pointsMax);
			}
			totalPointsRing.fillAmount = Mathf.Clamp(t, 0, GameStatic.totalPoints*1f/GameStatic.totalPointsMax);
			partsRing.fillAmount = Mathf.Clamp(t, 0, GameStatic.partsLevel*1f/GameStatic.partsLevelMax);
			
			t += Time.realtimeSinceStartup - lastTime;
			lastTime = Time.realtimeSinceStartup;
			yield return null;
		}
	
		// The loop can exit between frames, so the final ratios are written once more to land
		// exactly on them.
		t = 1f;
		if(pointsRing != null)
		{
			pointsRing.fillAmount = Mathf.Clamp(t, 0, points*1f/pointsMax);
		}
		if(wrongRing != null)
		{
			wrongRing.fillAmount = Mathf.Clamp(t, 0, wrong*1f/pointsMax);
		}
		totalPointsRing.fillAmount = Mathf.Clamp(t, 0, GameStatic.totalPoints*1f/GameStatic.totalPointsMax);
		partsRing.fillAmount = Mathf.Clamp(t, 0, GameStatic.partsLevel*1f/GameStatic.partsLevelMax);		
	}
	
	private IEnumerator unfillRings(float delay)
	{
		float t = 0;
		while(t < delay)
		{
			// Unlike fillRings, this delay is counted in scaled game time.
			t += Time.deltaTime;
			yield return null;
		}
		if(pointsRing != null)
		{
			pointsRing.fillAmount = 0;
		}
		if(wrongRing != null)
		{
			wrongRing.fillAmount = 0;
		}
		if(totalPointsRing != null)
		{
			totalPointsRing.fillAmount = 0;
		}
		if(partsRing != null)
		{
			partsRing.fillAmount = 0;
		}
	}
}
