/*
 * Moves an object through a list of target transforms along the timeline, optionally returning to
 * where it began. FireEvent records the start parent and local pose and splits Duration into equal
 * steps, one per target plus one for the return. When a step begins, ProcessEvent reparents the
 * object to that target's parent, then moves it in two halves through an offset control point.
 * EndEvent snaps to the last target or restores the start. UndoEvent restores the recorded pose
 * unless offUndoEvent is set.
 */
using UnityEngine;
using System.Collections.Generic;


[USequencerEvent("EXPngin/Move Animator")]
[USequencerFriendlyName("EXP Move Animator")]
public class EXPMoveAnimator : USEventBase
{

	public List<Transform> targets = new List<Transform>();

	public float end;
	public Transform moveObject;
	private Vector3 startPositionLoc;
	private Vector3 startRotationLoc;
	public bool returnToStartPosition = false;
	public bool offUndoEvent;
	//EXP Марки подцепляются в модель :::
	private Vector3 prevPos;
	private Vector3 prevRot;
	private Vector3 cpPos;
	private Vector3 cpRot;
	public Vector3 interTargetOffset = Vector3.zero;

	Quaternion startRotationLocQ;
	Quaternion prevRotQ;
	Quaternion cpRotQ;

	Transform startParent;
	
	private float stepTime;
	/// <summary>
	/// Step whose start pose is already captured; -1 forces a capture on the first ProcessEvent
	/// after FireEvent.
	/// </summary>
	int lastStep = -1;
	
	
	//Время анимации  = Deletion - Time
	//Таким способом синхронизируем время проигрывания анимации
	
	public GameObject SynchronizeWithObject;
	public bool SynchronizeEndObject = false;
	public bool SynchronizeMyEnd =false;
	public float synchronizeOfset = 0;

	public string _ = "===============================================================================";
	#region Start, Update

	public void Start()
	{
		if (AffectedObject.transform && !moveObject)
		{
			moveObject = AffectedObject.transform;

			// Duration is reset to 1.5 only when moveObject is taken from AffectedObject.
			Duration = 1.5f;
			if(GlDeb.warningSequencer)
				Debug.Log("<color=yellow>Find Game Object! :: <b>" + moveObject.name + "</b> :: in Sequence: " + Sequence.name + " and set Duration: " + Duration+ " </color>");
		}
	}

	public void Update()
    {
        
        // Computed before the sync below changes Firetime, so it uses the previous Firetime.
        end = Firetime + Duration;
        
        if (SynchronizeWithObject != null)
        {
            if (SynchronizeWithObject.GetComponent("USEventBase"))
            {
                if (SynchronizeWithObject.GetComponent<USEventBase>() != GetComponent("USEventBase"))
                {
                    USEventBase ument = SynchronizeWithObject.GetComponent<USEventBase>();

                    if (SynchronizeEndObject == true)
                    {
                        if (SynchronizeMyEnd)
                        {
                            Firetime = ((ument.Firetime + ument.Duration) + synchronizeOfset) - Duration;
                        }
                        else
                        {
                            Firetime = ((ument.Firetime + ument.Duration) + synchronizeOfset);

                        }
                    }
                    else
                    {
                        if (SynchronizeMyEnd)
                        {
                            Firetime = ((ument.Firetime) + synchronizeOfset) - Duration;
                        }
                        else
                        {
                            Firetime = ((ument.Firetime) + synchronizeOfset);
                        }
                    }

                }
            }
        }
        
        
        
    }

	#endregion

	#region EventFuncions
	public override void FireEvent()
	{
		if (moveObject == null || targets.Count == 0)
			return;

		//EXP Марки подцепляются в модель :::
		startPositionLoc = moveObject.localPosition;
		startRotationLocQ = moveObject.localRotation;
		startParent = moveObject.parent;
		lastStep = -1;

		// Duration 3 with two targets plus the return gives 1 s per step.
		stepTime = Duration / (targets.Count + (returnToStartPosition ? 1 : 0));
	}

	public override void ProcessEvent(float deltaTime)
	{
		if (moveObject == null)
			return;

		// With 1 s steps and 1.25 s elapsed: step 1 and t 0.25, so the first half runs at fraction
		// 0.5.
		int currentStep = Mathf.FloorToInt(deltaTime / stepTime);
		float t = deltaTime - (currentStep * stepTime);
		bool firstPart = (t < stepTime / 2);

		//перемещаем объект
		if (currentStep < targets.Count)
		{
			//устанавливаем целевую точку
			if (lastStep != currentStep)
			{
				lastStep = currentStep;
				//EXP Марки подцепляются в модель :::
				for (Transform tr = targets[currentStep].parent; tr != null && tr != targets[currentStep].root; tr = tr.parent)
				{
					if (tr.GetComponent<Marker>())
					{
						foreach (UIForwardEventsToRoot comp in moveObject.GetComponentsInChildren(typeof(UIForwardEventsToRoot)))
						{
							comp.SetTarget( tr.gameObject );
						}
					break;}

				}
				
				// Reparenting keeps the world pose, so the local pose read next is this step's
				// start in the target's parent space.
				moveObject.parent = targets[currentStep].parent;

				prevPos = moveObject.localPosition;
				prevRotQ = moveObject.localRotation;
				// Control point halfway to the target, shifted by interTargetOffset so the path
				// bends instead of running straight.
				cpPos = Vector3.Lerp(prevPos, targets[currentStep].localPosition, 0.5f) + interTargetOffset;
				cpRotQ = Quaternion.Lerp(prevRotQ, targets[currentStep].localRotation, 0.5f);
			};

			//EXP Марки подцепляются в модель :::
			if (firstPart)
			{
				// The fraction is doubled so each half of the step spans the full 0 to 1 range.
				moveObject.localPosition = Vector3.Lerp(prevPos, cpPos, (t / stepTime) * 2);
				moveObject.localRotation = Quaternion.Lerp(prevRotQ, cpRotQ, (t / stepTime) * 2);
			}
			else
			{
				moveObject.localPosition = Vector3.Lerp(cpPos, targets[currentStep].localPosition, ((t / stepTime) - 0.5f)*2);
				moveObject.localRotation = Quaternion.Lerp(cpRotQ, targets[currentStep].localRotation, ((t / stepTime) - 0.5f) * 2);
			}
		}
		else if (currentStep == targets.Count)
		{
			//устанавливаем целевую точку


			if (lastStep != currentStep)
			{
				// The step after the last target moves back to the recorded start pose under
				// startParent; later times change nothing.
				lastStep = currentStep;
				moveObject.parent = startParent;
				prevPos = moveObject.localPosition;
				prevRotQ = moveObject.localRotation;
				cpPos = Vector3.Lerp(prevPos, startPositionLoc, 0.5f) + interTargetOffset;
				cpRotQ = Quaternion.Lerp(prevRotQ, startRotationLocQ, 0.5f);
			};

			//EXP Марки подцепляются в модель :::
			if (firstPart)
			{
				moveObject.localPosition = Vector3.Lerp(prevPos, cpPos, (t / stepTime) * 2);
				moveObject.localRotation = Quaternion.Lerp(prevRotQ, cpRotQ, (t / stepTime) * 2);
			}
			else
			{
				moveObject.localPosition = Vector3.Lerp(cpPos, startPositionLoc, ((t / stepTime) - 0.5f)*2);
				moveObject.localRotation = Quaternion.Lerp(cpRotQ, startRotationLocQ, ((t / stepTime) - 0.5f) * 2);
			}
		}
	}

	public override void UndoEvent()
    {
        if (moveObject == null)
            return;

        // With offUndoEvent set the object stays where it is, which also affects EndEvent's return
        // branch.
        if (offUndoEvent == true)
            return;

		moveObject.parent = startParent;
		moveObject.localPosition = startPositionLoc;
		moveObject.localRotation = startRotationLocQ;
	}

	public override void StopEvent()
	{
		UndoEvent();
	}

	public override void EndEvent()
	{
		if (moveObject == null)
			return;
		if (returnToStartPosition)
		{
			UndoEvent();
		}
		else if (targets.Count > 0)
		{
			// Without a return, ends exactly at the last target's local pose under its parent.
			moveObject.parent = targets[targets.Count - 1].parent;
			moveObject.localPosition = targets[targets.Count - 1].localPosition;
			moveObject.localRotation = targets[targets.Count - 1].localRotation;
		}
	}
	#endregion
}
