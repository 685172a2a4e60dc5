/*
 * Serializable data holders for the editor: chemical display info, texts with optional voice
 * clips, sound effects by type, colour, renderer and animation groups, and an animation mode enum.
 * TextInfo.ToString is the only logic here.
 */
using UnityEngine;

public enum AnimationMode {NORMAL, CONTROLLED};

/// <summary>
/// Miscellaneous classes for editor
/// </summary>
[System.Serializable]
public class ChemicalInfo
{
	public Chemicals chemical;
	public Color color;
	public string showName;
}


#region TextInfo Class
[System.Serializable]
public class TextInfo
{
	public string text;
	public float[] checkPoints;
	public AudioClip	voiceClip;
	//--------------------
	
	public string ToString()
	{
		// PK gets the written text even when a clip is set; other languages get the clip name, and
		// a null clip falls back to the text.
		if(voiceClip!=null &&GameStatic.language!=Lang.PK)
			return voiceClip.name;
		else
		return text;
	}
	
}
#endregion

#region SFXInfo Class
[System.Serializable]
public class SFXInfo
{
	public SFXType type;
	public AudioClip	sfxClip;
	//--------------------
}
#endregion

#region
[System.Serializable]
public class ColorGroup
{
	public Chemicals chemical;
	public GameObject[] objectsParents;
	public Renderer[] objects;
}
#endregion
#region
[System.Serializable]
public class AnimationGroup {
	public bool getListAnimations;
	public Animation animation;
	public AnimationClip animationClip;
	public float animationProgress;
	public AnimationClip[] AnimationClips;
	}
#endregion

#region
[System.Serializable]
public class RendererGroup
{
	public GameObject[] renderersParents;
	public Renderer[] renderers;
	public float setValue;
	public string valueName = "_Blend";
}
#endregion
