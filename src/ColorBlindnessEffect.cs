using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Shaders/Color Blindness")]
public class ColorBlindnessEffect : ImageEffectBase {

	private bool Onn = false;

	public void On(){
		Onn = true;
	}

	public void Off(){
		Onn = false;
	}

	/// <summary>
	/// When this is off the source is copied to destination unchanged.
	/// </summary>
	void OnRenderImage (RenderTexture source, RenderTexture destination) {
		if (Onn) {
			ImageEffects.BlitWithMaterial(material, source, destination);
		} else {
			Graphics.Blit(source, destination);
		}
	}
}
