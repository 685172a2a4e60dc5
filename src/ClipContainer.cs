using UnityEngine;

/// <summary>
/// Single animation clip container. Keeps animation holder, clip, first value, etc.
/// </summary>
public class ClipContainer
{
	/// <summary>
	/// Animation clip
	/// </summary>
	public AnimationClip clip;
	/// <summary>
	/// Animation holder
	/// </summary>
	public GameObject parent;
	/// <summary>
	/// Animatable path
	/// </summary>
	public string path;
	/// <summary>
	/// Game object animatable widget.
	/// </summary>
	public UIWidget sprite; // Obiekt sprite, ktory animujemy.
	/// <summary>
	/// Animated variable name
	/// </summary>
	public string valueName;
	/// <summary>
	/// First value of animatable variable.
	/// </summary>
	public float firstVal;
	/// <summary>
	/// If this container is changed.
	/// </summary>
	public bool changed;
}
