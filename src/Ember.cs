/*
 * Animates an ember by writing the material's "_Blend" value and scrolling "_Texture1" each frame
 * after play is called. After stop, the blend rises by 0.003 per frame until it reaches 1, and
 * then Update blocks again.
 */
using UnityEngine;

public class Ember : MonoBehaviour {
	
	private bool glowUp = false;
	private bool glowOff = false;
	private float glowValue = 1.0f;
	private Vector2 offset = new Vector2(0f, 0f);
	private bool block = true;
	
	public void play() {
		block = false;
	}
	
	public void stop() {
		glowOff = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(block) return;
		
		if(glowOff) {
			// The check comes before the increment, so the last value written is one step above 1.
			if(glowValue >= 1.0f) {
				block =true;
			}
			glowValue+= 0.003f;
			renderer.material.SetFloat("_Blend", glowValue);
			
			offset.x += 0.0001f;
			offset.y += 0.0001f;
			renderer.material.SetTextureOffset("_Texture1", offset);
			return;
		}
		
		// Since glowValue starts at 1.0, play first fades it down by 0.003 per frame to 0.3, which
		// takes about 233 frames. It then drops by 0.01 per frame to 0, climbs by 0.01 per frame
		// back to 0.3 and turns down again.
		if(glowValue >= 0.3f) {
			glowUp = false;
		}		
				
		if(glowValue <= 0.0f) {
			glowValue = 0;
			glowUp = true;

		}
		
		
		
		if(glowUp) {
			glowValue += 0.01f;
		} else {
			if(glowValue >0.3f) {
				glowValue -= 0.003f;
			} else {
				glowValue -= 0.01f;
			}
		}
		
			
		renderer.material.SetFloat("_Blend", glowValue);
		
		offset.x += 0.0001f;
		offset.y += 0.0001f;
		renderer.material.SetTextureOffset("_Texture1", offset);
	}
}
