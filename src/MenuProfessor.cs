/*
 * Drives a popup window that shows one status object at a time: disconnected, error, no camera,
 * update or working. Each Show method called with true runs ShowWindow, which cancels any pending
 * hide and plays the show clip, then activates its own object and deactivates the others. Called
 * with false, it runs HideAllProfessors instead. Hiding plays the hide clip only while the window
 * is visible, and the WaitForAnimation coroutine deactivates every status object once the legacy
 * Animation has stopped.
 */
using UnityEngine;
using System.Collections;

public class MenuProfessor : MonoBehaviour {
	
	
	public GameObject disconnected;
	public GameObject error;
	public GameObject noCamera;
	public GameObject upDate;
	public GameObject working;
	public GameObject cameraMesh;
	
	public GameObject[] professorWorkingHelikopter;
	public GameObject[] professorWorkingLezakowanie;
	public GameObject[] professorWorkingKarty;
	
	public AnimationClip showWindow;
	public AnimationClip hideWindow;
	public Animator animatorWorking;
	
	/// <summary>
	/// ShowWindow sets this and only WaitForAnimation clears it, so it stays true while the hide
	/// clip plays.
	/// </summary>
	public bool windowIsVisible = false;
	
	System.Random random = new System.Random();
	
	void Update (){
		
	}
	
	public void HideAllProfessors(){
		if(windowIsVisible == true)
			{	
			
			animation.clip = hideWindow;
			animation.Play(hideWindow.name);
		}
		// Started even when no clip was played; if nothing is playing, the coroutine runs to its
		// end straight away.
		StartCoroutine(WaitForAnimation());
	}
	
	IEnumerator WaitForAnimation (){
		// Waits out the hide clip, so the objects disappear after the window has closed rather
		// than before.
		while(animation.isPlaying){
			yield return null;
		}
		if(working.activeInHierarchy == true){
			// Clears the working pose that ShowProfessorWorking chose.
			animatorWorking.SetInteger("animation",0);
		}
		
		windowIsVisible = false;
		
		disconnected.SetActive(false);
		error.SetActive(false);
		noCamera.SetActive(false);
		upDate.SetActive(false);
		working.SetActive(false);
	}
	
	public void ShowWindow(){
		// Stopping coroutines cancels a pending WaitForAnimation, which would otherwise deactivate
		// the status object that is about to be shown.
		StopAllCoroutines();
		windowIsVisible = true;
		
		animation.clip = showWindow;
		animation.Play();
	}
	
	public void ShowProfessorDisconnected(bool show){
		if(show == true){
			ShowWindow();
			disconnected.SetActive(true);
			error.SetActive(false);
			noCamera.SetActive(false);
			upDate.SetActive(false);
			working.SetActive(false);
		}
		else{
			HideAllProfessors();
		}
	}
	
	public void ShowProfessorError(bool show){
		if(show == true){
			ShowWindow();
			error.SetActive(true);
			disconnected.SetActive(false);
			noCamera.SetActive(false);
			upDate.SetActive(false);
			working.SetActive(false);	
		}
		else{
			HideAllProfessors();
		}
	}
	
	public void ShowProfessorNoCamera(bool show){
		if(show ==true){
			ShowWindow();
			noCamera.SetActive(true);
			disconnected.SetActive(false);
			error.SetActive(false);
			upDate.SetActive(false);
			working.SetActive(false);	
		}
		else{
			HideAllProfessors();
		}
	}
	
	public void ShowProfessorIdle(bool show){
		if(show ==true){
			ShowWindow();
			// Idle reuses the noCamera object and also hides cameraMesh.
			noCamera.SetActive(true);
			disconnected.SetActive(false);
			error.SetActive(false);
			upDate.SetActive(false);
			working.SetActive(false);
			cameraMesh.SetActive(false);	
		}
		else{
			HideAllProfessors();
		}
	}
	
	public void ShowProfessorUpDate(bool show){
		if(show ==true){
			ShowWindow();	
			upDate.SetActive(true);
			disconnected.SetActive(false);
			error.SetActive(false);
			noCamera.SetActive(false);
			working.SetActive(false);	
		}
		else{
			HideAllProfessors();
		}
	}
	
	public void ShowProfessorWorking(bool show){
		if(show ==true){
			ShowWindow();
			disconnected.SetActive(false);
			error.SetActive(false);
			noCamera.SetActive(false);
			upDate.SetActive(false);
			working.SetActive(true);
			// Next(1, 4) excludes its upper bound, so it gives 1, 2 or 3. Each value picks one
			// prop set and the matching animator value; for example, 2 shows the Lezakowanie
			// objects and sets "animation" to 2.
			int random2=random.Next(1, 4);
			
			if(random2 == 1){
				
				// working was just activated, so this depends only on its parents being active; if
				// they are not, the animator value is left unset.
				if(working.activeInHierarchy == true){
					animatorWorking.SetInteger("animation",1);
				}
				
				foreach( GameObject professorWorkingHelikopter2 in professorWorkingHelikopter){
					professorWorkingHelikopter2.SetActive(true);
				}
				foreach( GameObject professorWorkingLezakowanie2 in professorWorkingLezakowanie){
					professorWorkingLezakowanie2.SetActive(false);
				}
				foreach( GameObject professorWorkingKarty2 in professorWorkingKarty){
					professorWorkingKarty2.SetActive(false);
				}
			}
			
			if(random2 == 2){
				
				if(working.activeInHierarchy == true){
					animatorWorking.SetInteger("animation",2);
				}
				foreach( GameObject professorWorkingHelikopter2 in professorWorkingHelikopter){
					professorWorkingHelikopter2.SetActive(false);
				}
				foreach( GameObject professorWorkingLezakowanie2 in professorWorkingLezakowanie){
					professorWorkingLezakowanie2.SetActive(true);
				}
				foreach( GameObject professorWorkingKarty2 in professorWorkingKarty){
					professorWorkingKarty2.SetActive(false);
				}
			}
			
			if(random2 == 3){
				
				if(working.activeInHierarchy == true){
					animatorWorking.SetInteger("animation",3);
				}
				
				foreach( GameObject professorWorkingHelikopter2 in professorWorkingHelikopter){
					professorWorkingHelikopter2.SetActive(false);
				}
				foreach( GameObject professorWorkingLezakowanie2 in professorWorkingLezakowanie){
					professorWorkingLezakowanie2.SetActive(false);
				}
				foreach( GameObject professorWorkingKarty2 in professorWorkingKarty){
					professorWorkingKarty2.SetActive(true);
				}
			}
		}
		else{
			HideAllProfessors();
		}
	}
	
}
