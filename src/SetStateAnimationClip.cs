/*
 * Holds inspector fields for a clip, an object, a time and a frame; Update is empty.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SetStateAnimationClip : MonoBehaviour
{
	public bool ON;

	public AnimationClip clip;

	public GameObject go;

	public float time;

	public int frame;

	private void Update()
	{
	}
}
