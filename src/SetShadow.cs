/*
 * Start gives the renderer of each scene object named Shadow the material matShadow and each
 * object named Tex the material matTex, and keeps those objects in shadowList and texList.
 * ExecuteInEditMode lets this run in the editor too. Each list comes from two scans: one counts
 * the matches to size the array, and the next one fills it.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SetShadow : MonoBehaviour
{
	public GameObject[] shadowList;

	public GameObject[] texList;

	public Material matShadow;

	public Material matTex;

	private int idx;

	private int iloscShadow;

	private int iloscTex;

	/// <summary>
	/// Cleared after the first pass, so a repeated Start on this instance skips every scan.
	/// </summary>
	private bool one = true;

	private void Start()
	{
		if (this.one)
		{
			this.iloscShadow = 0;
			GameObject[] shadowCountScan = (GameObject[])Object.FindObjectsOfType(typeof(GameObject));
			for (int i = 0; i < shadowCountScan.Length; i++)
			{
				GameObject candidate = shadowCountScan[i];
				if (candidate.name == "Shadow")
				{
					this.iloscShadow++;
				}
			}
			// The fill relies on the next scan finding the same matches; three Shadow objects give
			// length 3, written at indices 0 to 2.
			this.shadowList = new GameObject[this.iloscShadow];
			this.idx = 0;
			GameObject[] shadowScan = (GameObject[])Object.FindObjectsOfType(typeof(GameObject));
			for (int j = 0; j < shadowScan.Length; j++)
			{
				GameObject candidate = shadowScan[j];
				if (candidate.name == "Shadow")
				{
					this.shadowList[this.idx] = candidate;
					this.idx++;
					candidate.renderer.material = this.matShadow;
				}
			}
			this.iloscTex = 0;
			GameObject[] texCountScan = (GameObject[])Object.FindObjectsOfType(typeof(GameObject));
			for (int k = 0; k < texCountScan.Length; k++)
			{
				GameObject candidate = texCountScan[k];
				if (candidate.name == "Tex")
				{
					this.iloscTex++;
				}
			}
			this.texList = new GameObject[this.iloscTex];
			this.idx = 0;
			GameObject[] texScan = (GameObject[])Object.FindObjectsOfType(typeof(GameObject));
			for (int l = 0; l < texScan.Length; l++)
			{
				GameObject candidate = texScan[l];
				if (candidate.name == "Tex")
				{
					this.texList[this.idx] = candidate;
					this.idx++;
					candidate.renderer.material = this.matTex;
				}
			}
			this.one = false;
		}
	}
}
