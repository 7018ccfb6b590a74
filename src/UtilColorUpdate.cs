using UnityEngine;

/// <summary>
/// Forces its own widget to rebuild every frame, so colour changes made elsewhere show at once; it
/// needs a UIWidget on the same object.
/// </summary>
public class UtilColorUpdate : MonoBehaviour {
	UIWidget widget;

	void Start () {
		widget = GetComponent<UIWidget>();
	}
	
	// Update is called once per frame
	void Update () {
		widget.Invalidate( true );
	}
}
