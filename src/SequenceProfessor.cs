/*
 * Holds Inspector references to a professor's enter and exit sequences and its Animator.
 */
using UnityEngine;

public class SequenceProfessor : MonoBehaviour
{
    public USSequencer sequenceEnter;
    public USSequencer sequenceExit;
    public Animator animator;
}
