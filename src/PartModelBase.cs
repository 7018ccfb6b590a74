/*
 * Holds a prefab's skinned renderer and copies its mesh and material onto an existing character
 * renderer, then destroys its own object. A non-null customMaterial takes the place of the prefab
 * material.
 */
using UnityEngine;

public class PartModelBase : MonoBehaviour 
{
	public SkinnedMeshRenderer meshRenderer;

	public void switchPart(SkinnedMeshRenderer basePart)
	{
		switchPart(basePart, null);
	}

	public void switchPart(SkinnedMeshRenderer basePart, Material customMaterial)
	{
		basePart.sharedMesh = meshRenderer.sharedMesh;
		basePart.material = customMaterial != null ? customMaterial : meshRenderer.material;
		
		Destroy(gameObject);
	}
	
	[ContextMenu("Assign Default")]
	public void assignDefault()
	{
		meshRenderer = this.GetComponentInChildren<SkinnedMeshRenderer>();
	}
}
