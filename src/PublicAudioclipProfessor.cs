/*
 * Holds three Inspector-set arrays of professor audio clips, one per language suffix.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PublicAudioclipProfessor : MonoBehaviour 
{
	public  AudioClip[] audioClipPL;
	public  AudioClip[] audioClipEN;
	public  AudioClip[] audioClipCSB;

}
