using UnityEngine;

/// <summary>
/// Each frame, reads the animator's Curve and Hide_Show values. From them it pushes the professor
/// id, starts at most one show or hide sequence each time Curve reaches 1, toggles renderers, and
/// writes a random idle index.
/// </summary>
public class AvatarCtrl : MonoBehaviour 
{
	public Animator  animator;																//pod tym kryje sie porzdany animator, jezeli nie bedzie ustawiony, to skrypt sam go znajdzie
	public bool randomOn;																	//wlaczenie random
	/// <summary>
	/// Read only in Start from the animator's MaxRandom. Later changes in the animator are not
	/// seen, and it stays 0 if there is no animator.
	/// </summary>
	int maxRandom;
	public int profesor;																	//Id animatora konkretnego profesora
	
	/// <summary>
	/// Set when a sequence starts. Cleared on every frame where Curve is not exactly 1, so each
	/// stay at 1 can start only one sequence.
	/// </summary>
	bool oneShot;																			//bool do sekwencji pokazywania/chowania profesora
	public USSequencer sequenceIfShow;														//sekwencja wlaczajaca sie jesli postac sie pokaze (musi to byc sekwencja z hide_show i curve) bez tego nie nastepuje wylaczanie obiektow
	public USSequencer sequenceIfHide;														//to samo co wyzej, tylko jesli postac sie ciuchnie 
	
	float curve;																			//wartosc z animatora (zmeinia sie z 0-1, loopuje sie)
	float hide_show;																		//wartosc z animatora (zmeinia sie z 0-1-0-(-1)-0, loopuje sie)
	public GameObject[] objectsToHideParents;												//tablica obiektow, z ktorej najwazniejszy jest parent nadzedny, musza to byc obiekty, a nie smesh redenderery, podczas chowania obiektu z animatora, wczesniej ukrwane obiekty beda nadal ukryte
	public  Renderer[] objectsToHide;														//tablica obiektow, ktore sa chowane na stale, musza to byc smesh redenderery
	public GameObject[] objectsToShowParents;												//tablica obiektow, z ktorej najwazniejszy jest parent nadzedny, musza to byc obiekty, a nie smesh redenderery, podczas wczenia obiektu z animatora
	public Renderer[] objectsToShow;														//tablica obiektow, ktore sa wlaczane na stale, musza to byc smesh redenderery
	
	int idCustomAnimation;																	//Id animacji z animatora
	string customAnimation = "CustomAnimation";												//nazawa zmiennej w animatorze
	string randomName = "Random";															//nazawa zmiennej w animatorze od random
	string maxRandomName = "MaxRandom";														//nzawa zmiennej w animatorze od maxRandom
	string idProfesor = "Profesor";															//nzawa zmiennej w animatorze od idProfesor
	
	
	
	void Start()
	{		
		if(!animator)																		//jezeli nie bedzie sie aktywny, teon skrypt sam go znajdzie
		{
			animator		= GetComponent<Animator>();										
			if(animator) maxRandom		= animator.GetInteger(maxRandomName);
		}
		
		if(animator) maxRandom		= animator.GetInteger(maxRandomName);					//znajdowanie maxow (maxRandomName) do random
	}
	
	
	// Update is called once per frame
	void Update () 
	{
		if(!animator) return;
		
		// A Profesor value of 0 counts as unset. The inspector value is pushed, and the warning
		// fires if it is still 0 after that.
		if(animator.GetInteger(idProfesor) == 0 && animator)								//ustawienie id profesora, jezeli nie bedzie ustawiony, to wywali warninga
		{
			animator.SetInteger(idProfesor, profesor);
			if(animator.GetInteger(idProfesor) == 0) Debug.LogWarning("Ustaw id profaesora!! (jest w animatorze)");
		}
		
		curve = animator.GetFloat("Curve");
		hide_show = animator.GetFloat("Hide_Show");											//znajdowanie wartosci z animatora
	
		// Exact float comparison, so only frames where the animator reports exactly 1 count. A
		// value like 0.999 does nothing.
		if(curve == 1)																		//przygotowanie skryptu do chowania sie profesora (chodzi o blue print -> z idle do curry: koncowka exposed)
		{
			// CustomAnimation is set back to 0 before the sequence plays, so the next frame at
			// Curve 1 does not enter this block again.
			if(animator.GetInteger(customAnimation) == 2 || animator.GetInteger(customAnimation) == 3)
			{
				animator.SetInteger(customAnimation, 0);
				
				if (hide_show == 1 && oneShot == false)										//jezeli profesor jest pokazywany
				{
					oneShot = true;
					
					if(sequenceIfShow) sequenceIfShow.Play();
				}
				
				if (hide_show == -1 && oneShot == false)									//jezeli profesor jest chodzony
				{
					oneShot = true;
					if(sequenceIfHide)sequenceIfHide.Play();
				}
			}
		}
		else oneShot = false;
		
		
		
		if(curve == 1)																		//w curve = 1 jest chowanie obiektow
		{
			// Runs on every frame where both values are 1, not once.
			if (hide_show ==  1) objectsShowd();											//jezeli hide_show = 1 to profesor bedzie widoczny
			// Skipped on the frame a hide sequence was started above, because oneShot is already
			// true by then.
			if (hide_show == -1 && oneShot == false) objectsHide();							//jezeli hide_show = -1 to profesor bedzie ukryty, bool to pozwala na jedno wykonanie na raz
		}
		
		// A new value is picked every frame. The int Range excludes the max: MaxRandom 4 gives 0
		// to 3, and MaxRandom 0 always gives 0.
		if(randomOn && animator) animator.SetInteger(randomName,  random(0, maxRandom));	//jezeli random jest wlaczony wczytuje w animatorze zmienna do zmiennej random
	}

	public int random(int minRand, int maxRand)												//funckja random, wymaga podania maximum i minimum
	{
		int rand = Random.Range(minRand, maxRand);											
		return rand;
	}
	
	/// <summary>
	/// First re-enables every renderer under this object. After that, only the children of the
	/// listed parents are hidden.
	/// </summary>
	public void objectsHide()																//funkcja do chowania sie
	{
		foreach(Renderer r in GetComponentsInChildren(typeof(Renderer)))					//na poczatku wlacza wszystkie renderery
		{
			r.enabled = true;
		}
		
		foreach(GameObject g in objectsToHideParents)										//chowa w pentli foreach obiekty (3 possy)
		{
			foreach(Renderer r in g.GetComponentsInChildren(typeof(Renderer)))
			{
				// GetComponentsInChildren also returns the parent's own renderer. This check
				// leaves that renderer untouched.
				if(r != g.renderer) r.enabled= false;
			} 
		}
	}
	
	/// <summary>
	/// Applied in this order: objectsToHide off, parents' children on, objectsToShow on. A renderer
	/// in both lists ends up enabled.
	/// </summary>
	public void objectsShowd()																//funkcja do pokazywania sie
	{
		foreach(Renderer r in objectsToHide)												//chowa ukryte obiekty
		{
			r.enabled = false;
		}
		
		foreach(GameObject g in objectsToShowParents)										//pokzauje w pentli foreach obiekty (3 possy)
		{
			foreach(Renderer r in g.GetComponentsInChildren(typeof(Renderer)))
			{
				if(r != g.renderer) r.enabled= true;
			} 
		}
		
		foreach(Renderer r in objectsToShow)												//pokazuje wlaczane obiekty
		{
			r.enabled = true;
		}
	}
	
		
	void SetCustomAnimation(int idCustomAnimation)											//funkjca do ustawiania animji w animatorze
	{
		if(animator) animator.SetInteger(customAnimation, idCustomAnimation);
	}
		
}
