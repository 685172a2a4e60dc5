/*
 * Fires actions from an Animator's current state. Each frame, Update checks every AnimEvent
 * against the layer-0 state. When that state carries the event's tag and its normalized time has
 * reached fireTime, it runs the action chosen by eventTypes: showing or hiding renderer groups,
 * playing a USSequencer, setting the "CustomAnimation" integer, sending a message through
 * FireMethod, or weighting layer 1. All events share the once flags, which are set but never
 * cleared here, so each guarded action kind fires a single time per component.
 */
using UnityEngine;

[System.Serializable]
public class AnimEvent
{
	public string animationTag;
	public float fireTime;
	/// <summary>
	/// Copy of the inspector fireTime taken in Init, which Reset puts back whenever the tagged
	/// state is not current.
	/// </summary>
	private float defaultFireTime;
	public EventTypes eventTypes;
	public string MethodCall = "NULL";
	public Transform targetMessage;
	public USSequencer sequence;
	public int setCustomAnimation;
	
	public float DefaultFireTime
	{
		get
		{
			return defaultFireTime;
		}
	}
	
	/// <summary>
	/// Must run before the first Update, as Awake does; otherwise Reset would set fireTime to zero.
	/// </summary>
	public void Init()
	{
		defaultFireTime = fireTime;
	}
	
	public void Reset()
	{
		fireTime = defaultFireTime;
	}
}

[System.Serializable]
public class AnimatorEvents:MonoBehaviour
{
	public float randomAnimation1;
	public float randomAnimation2;
	public AnimEvent[] Events;
	
	
	AnimatorStateInfo stateInfo;
	Animator animator;
	
	int layer = 0;
	
	 // Used for Wait Sequence.
	bool once1 = false;
	bool once2 = false;
	bool once3 = false;
	bool once4 = false;

	// Used for Hide Objects
	public GameObject[] objectsToHideParents;
	public Renderer[] objectsToHide;
	
	// Used for Show Objects
	public GameObject[] objectsToShowParents;
	public Renderer[] objectsToShow;
	
	
	void Awake()
	{
		foreach(AnimEvent e in Events)
			e.Init();

		animator = GetComponent<Animator>();
	}


	// Update is called once per frame
	void Update ()
	{
	
		foreach(AnimEvent e in Events)
		{	
			stateInfo = animator.GetCurrentAnimatorStateInfo(layer);
			
			// On a looping state normalizedTime keeps growing past 1, so once fireTime is crossed
			// it stays crossed for every later loop.
			if(stateInfo.IsTag(e.animationTag))
			{
				if(stateInfo.normalizedTime >= e.fireTime)
				{
					if(e.eventTypes == EventTypes.ShowSetAndSequence){
						objectsShowd();
						
						// SetCustomAnimation below also checks once1, so after this branch fires,
						// plain SetCustomAnimation events no longer set the parameter.
						if(once1 == false){
							once1 = true;
							if(e.sequence)
								e.sequence.Play();
							if(e.targetMessage != null && e.targetMessage.GetComponent<Animator>() != null){
									Animator targetAnimator = e.targetMessage.GetComponent<Animator>();
									targetAnimator.SetInteger("CustomAnimation",2);
							}
							animator.SetInteger("CustomAnimation",e.setCustomAnimation);
						}
					}
					if (e.eventTypes == EventTypes.MethodCall && once2 == false){
						once2 = true;
						FireMethod(e);
					}
					
					if(e.eventTypes == EventTypes.FireSequence && once3 == false){
						once3 = true;
						if(e.sequence)
							e.sequence.Play();
					}
					
					// Hide and show run on every frame while the state and time condition holds,
					// not just once.
					if(e.eventTypes == EventTypes.ObjectsHide){
						objectsHide();
					}
					
					if(e.eventTypes == EventTypes.ObjectsShow){
						objectsShowd();
					}
					
					if(e.eventTypes == EventTypes.SetCustomAnimation && once1 == false){
						animator.SetInteger("CustomAnimation",e.setCustomAnimation);
						
					}
					
					if(e.eventTypes == EventTypes.Weight){
						animator.SetLayerWeight(1,1);
					}
				}
			}
			
			else
				e.Reset();
			
		}
		
		/// Animator Paramters
		if(animator){
			animator.SetFloat("Random 1",randomAnimation1);
			animator.SetFloat("Random 2",randomAnimation2);
		}

	}
	
	void FireMethod (AnimEvent animEvent)
	{
		// With no target, the message goes to the first Experiment found, and the target is
		// cleared again afterwards, so each call searches anew.
		if(animEvent.targetMessage == null)
		{
			Experiment exp = FindObjectOfType(typeof(Experiment)) as Experiment;
			if(exp != null)
			{
				animEvent.targetMessage = exp.transform;
				animEvent.targetMessage.SendMessage(animEvent.MethodCall);
				animEvent.targetMessage = null;
			}
			else
			{
				Debug.LogError("targetMessage EMPTY...");
			}
		}
		else
		{
			animEvent.targetMessage.SendMessage(animEvent.MethodCall);
		}
	}
	
	public void objectsHide()
	{	
		
		// Every child renderer is enabled first, so only children of the listed parents end up
		// hidden; each parent's own renderer keeps its state.
		foreach(Renderer r in GetComponentsInChildren(typeof(Renderer)))
		 	r.enabled = true;

		foreach(GameObject parent in objectsToHideParents)
		{
			foreach(Renderer c in parent.GetComponentsInChildren(typeof(Renderer)))
			{
				if(c != parent.renderer)
					c.enabled = false;
			}
		}
		
	}
	
	public void objectsShowd()
	{
		foreach(Renderer c in objectsToHide)
		{
			c.enabled = false;
		}
		
		foreach(GameObject parent in objectsToShowParents)
		{
			foreach(Renderer c in parent.GetComponentsInChildren(typeof(Renderer)))
			{
				if(c != parent.renderer)
					c.enabled = true;
			}
		}
		
		// This runs last, so a renderer listed in both objectsToHide and objectsToShow ends up
		// enabled.
		foreach(Renderer c in objectsToShow)
		{
			
			c.enabled = true;
			
		}
	}

}
