/*
 * Equipment swap that copies mesh and material, shows or hides the caller's extra object according
 * to showExt, and then destroys itself.
 */
using UnityEngine;

public class PartModelEquip : PartModelBase
{
	public bool showExt;

	public virtual void switchEquip(SkinnedMeshRenderer basePart,ref GameObject extPart)
	{
		basePart.sharedMesh = meshRenderer.sharedMesh;
		basePart.material = meshRenderer.material;
		
		if ( extPart != null )
		{
			extPart.SetActive(showExt);
		}
		
		Destroy(gameObject);
	}
}
