using UnityEngine;

/// Sets custom render queues for renderer.materials array
[AddComponentMenu("Rendering/SetRenderQueue")]
public class SetRenderQueue : MonoBehaviour {
	/// <summary>
	/// Queue i is applied to material i. Extra entries on either side are ignored. 3000 is Unity's
	/// Transparent queue.
	/// </summary>
	[SerializeField]
	protected int[] m_queues = new int[]{3000};

	//Sets custom render queues for renderer.materials array
	void Start () {
		// renderer.materials creates per-renderer instances, so shared materials are unaffected.
		Material[] materials = renderer.materials;
		for(int i = 0; i < materials.Length && i < m_queues.Length; ++i)
			materials[i].renderQueue = m_queues[i];
	}
}
