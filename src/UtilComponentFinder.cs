/*
 * Editor helper for the selected script type. When searchComponents is called, it logs every child
 * carrying that type, inactive ones included, between warning banners. Each log entry is linked to
 * its object so it can be selected from the console.
 */
using UnityEngine;

public class UtilComponentFinder : MonoBehaviour {

	public enum ScriptTypes {
		UILocalize,
	}

	public ScriptTypes scriptType = ScriptTypes.UILocalize;

	//------------------------------------------------------------
	// Editor custom functions

	public void searchComponents() {
		switch( scriptType ) {
		case ScriptTypes.UILocalize:
			searchUILocalize();
			break;
		default:
			Debug.LogError("Unknown Type");
			break;
		}
	}

	//------------------------------------------------------------
	// Search UILocalize

	private void searchUILocalize() {
		Debug.LogWarning("==== Searching : UILocalize ====");
		UILocalize[] data = transform.GetComponentsInChildren<UILocalize>(true);
		foreach(UILocalize d in data) {
			Debug.Log( d.name, d );
		}
		Debug.LogWarning("==== Search Ended ====");
	}

}
