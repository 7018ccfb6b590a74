/*
 * Jersey drag item that tells its ClubItemLineup when a drag starts and where the jersey is
 * dropped.
 */
using UnityEngine;


public class JerseyDragDropItem : UIDragDropItem {
	public ClubItemLineup item;
    public Transform cloneParent;
	[HideInInspector]
	public bool dragEnabled = true;

	public JerseyDragDropItem(){
	}

    public override void StartDragging() {

        // When dragEnabled is false the drag never starts. The base drag runs while the item sits
        // under cloneParent, and then the original parent is restored.
        if (dragEnabled) {
            Transform currentParent = transform.parent;
            transform.parent = cloneParent;

            base.StartDragging();

            transform.parent = currentParent;
        }
    }
	
	protected override void OnDragDropStart() {
		
		base.OnDragDropStart();
		
		item.hideJersey ();
		item.onJerseyDrag ();
	}
	
	protected override void OnDragDropRelease(GameObject surface) {
		
		base.OnDragDropRelease(surface);

		JerseyDragDropContainer container = null;
		// Dropping on nothing, or on a surface without JerseyDragDropContainer, passes null to
		// onJerseyDrop.
		if (surface != null) {
			container = surface.GetComponent<JerseyDragDropContainer>();
		}

		item.onJerseyDrop (container);
	}
}
