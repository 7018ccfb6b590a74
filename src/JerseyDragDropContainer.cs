/*
 * Empty marker component; JerseyDragDropItem treats its presence as a drop target.
 */
using UnityEngine;


public class JerseyDragDropContainer : MonoBehaviour {
	public JerseyDragDropContainer() {
	}
}
