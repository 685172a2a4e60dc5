/*
 * At Awake assigns m_queues[i] as render queue of material i, up to the shorter array.
 */
using UnityEngine;

[AddComponentMenu("Rendering/SetRenderQueue")]
public class SetRenderQueue : MonoBehaviour
{
	[SerializeField]
	protected int[] m_queues = new int[]{3000};

	protected void Awake()
	{
		Material[] materials = renderer.materials;
		for( int i = 0; i < materials.Length && i < m_queues.Length; ++i )
		{
			materials[i].renderQueue = m_queues[i];
		}
	}

}
