/*
 * Shows a vehicle with as many parts enabled as GameStatic.partsLevel, each snapped to its
 * assembled pose, and can drive the menu animation by real time.
 */
using UnityEngine;
using System.Collections;

public class VehiclePartUnlocker : MonoBehaviour 
{
	public GameObject[] parts;
	public GameObject[] items;
	public GameObject walizka_pudelko;
	public AnimationClip[] clips;
	public bool ignoreTimeScale;

	void Start()
	{
		StartCoroutine(setup());
	}
	
	private IEnumerator setup()
	{
		// Setup waits three frames before touching the animations.
		yield return null;
		yield return null;
		yield return null;
		animation.Play("Menu_vehicle");
		walizka_pudelko.SetActive(false);
		
		for(int i=0; i<GameStatic.partsLevel; ++i)
		{
			// The loop is capped by parts.Length, so a partsLevel larger than the array is
			// ignored.
			if(i < parts.Length)
			{
				parts[i].SetActive(true);
				
				// Part 10 is enabled but not snapped to the end of its Assembly clip.
				if(i != 10)
				{
					parts[i].animation.Play("Assembly");
					// Sampling at normalizedTime 1 and then stopping applies the final assembled
					// pose without playing the clip.
					parts[i].animation["Assembly"].normalizedTime = 1;
					parts[i].animation.Sample();
					parts[i].animation.Stop();
				}
			}
		}
		
		if(ignoreTimeScale)
		{
			StartCoroutine(ForceAnimation1());
		}
	}
	
	private IEnumerator ForceAnimation1()
	{
		float startTime = Time.realtimeSinceStartup;
		float deltaTime = 0;
		animation.Play("Menu_vehicle");
		while(true)
		{
			deltaTime = Time.realtimeSinceStartup - startTime;
			startTime = Time.realtimeSinceStartup;
			// The clip time is advanced by real elapsed time and sampled by hand, so the animation
			// moves even when Time.timeScale is 0; the loop runs until the coroutine is stopped.
			animation["Menu_vehicle"].time += deltaTime;
			animation.Sample();
			yield return null;
		}
	}
	
	private IEnumerator ForceAnimation2()
	{
		float startTime = Time.realtimeSinceStartup;
		float deltaTime = 0;
		animation.Play("Menu_walizka");
		while(true)
		{
			deltaTime = Time.realtimeSinceStartup - startTime;
			startTime = Time.realtimeSinceStartup;
			animation["Menu_walizka"].time += deltaTime;
			animation.Sample();
			yield return null;
		}
	}
	

}
