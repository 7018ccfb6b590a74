/*
 * Debug component that survives scene loads and turns number-key presses into log reports about
 * loaded objects. Keys 1 and 2 scan every UISprite, either for atlases with no replacement set or
 * for active uses of one named atlas. Key 3 uses reflection over every MonoBehaviour to report
 * public instance fields that hold null or an empty EventDelegate list, naming each object by its
 * parent chain.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

public class DebugAssetChecker : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Keeps the checker alive across scene changes so the hotkeys work in any scene.
		DontDestroyOnLoad (this.gameObject);
	}
	
	// Update is called once per frame
	void Update () {

		if (Input.GetKeyDown (KeyCode.Alpha1)) {
			Debug.Log("Iterate UI Sprites");
			// FindObjectsOfTypeAll also returns inactive objects and loaded assets, so prefab
			// sprites are scanned too.
			Object[] objects = Resources.FindObjectsOfTypeAll(typeof(UISprite));
			foreach (UISprite UISprite in objects) {
				UIAtlas atlas = UISprite.atlas;
				if(atlas != null && !atlas.replacement) {
					Debug.Log("Not Found : " + atlas.gameObject.name + " , parent : " + (atlas.transform.parent != null ? atlas.transform.parent.name : string.Empty));
				}
			}
		}

		if (Input.GetKeyDown (KeyCode.Alpha2)) {
			Debug.Log("Iterate UI Sprites");
			string atlasname = "Reference 0801 Skill Card";
			Object[] objects = Resources.FindObjectsOfTypeAll(typeof(UISprite));
			foreach (UISprite UISprite in objects) {
				UIAtlas atlas = UISprite.atlas;
				// Only sprites active in the hierarchy are reported, so hidden or prefab sprites
				// that use this atlas are left out.
				if (UISprite.gameObject.activeInHierarchy && atlas != null && atlas.name == atlasname) {
					string parentName = string.Empty;
					string parent2Name = string.Empty;
					if (UISprite.transform.parent != null) {
						GameObject parent = UISprite.transform.parent.gameObject;
						parentName = parent.name;
						if (parent.transform.parent != null) {
							GameObject parent2 = parent.transform.parent.gameObject;
							parent2Name = parent2.name;
						}
					}
					Debug.Log (UISprite.gameObject.name + " , parent1 : " + parentName + " , parent2 : " + parent2Name);
				}
			}
		}

		if (Input.GetKeyDown (KeyCode.Alpha3)) {
			checkNullAssignedScripts();
		}
	}

	private void checkNullAssignedScripts () {
		// Skip list keyed by script type name: a null value skips the whole script, and an array
		// skips only the field names it lists.
		Dictionary<string,string[]> NamesNoCheck = new Dictionary<string,string[]>();
		NamesNoCheck ["UtilBack"] = null;

		Debug.Log ("Iterating All Monobehaviours");
		
		int problemFound = 0;
		Object[] mbs = Resources.FindObjectsOfTypeAll(typeof(MonoBehaviour));
		foreach (MonoBehaviour mb in mbs)
		{	
			string scriptName =  mb.GetType().Name;
			Dictionary<string, int> NameNoCheckDict = null;

			if(NamesNoCheck.ContainsKey(scriptName)) {
				if(NamesNoCheck[scriptName] == null) {
					continue;
				} else {
					NameNoCheckDict = new Dictionary<string, int>();
					string[] nameNoCheck = NamesNoCheck[scriptName];
					for (int i = 0; i < nameNoCheck.Length; i++) {
						NameNoCheckDict[nameNoCheck[i]] = 1;
					}
				}
			}

			// GetFields with no flags returns public fields only, both static and instance, so
			// statics are filtered out next.
			FieldInfo[] fieldinfos = mb.GetType().GetFields();
			foreach (FieldInfo fInfo in fieldinfos)
			{	
				if(fInfo.IsStatic) {
					continue;
				}
				if (NameNoCheckDict != null && NameNoCheckDict.ContainsKey(fInfo.Name)) {
					continue;
				}
				
				bool isnull = false;
				object obj = fInfo.GetValue(mb);
				try {
					// A null reference makes Equals throw, and the catch counts that as null;
					// destroyed or unassigned Unity objects also compare equal to null through
					// Unity's overridden equality.
					isnull = obj.Equals(null);
				} catch (System.Exception) {
					isnull = true;
				}
				
				if(!isnull && fInfo.FieldType == typeof(List<EventDelegate>)) {
					// An EventDelegate list that exists but holds no entries is also reported as
					// unassigned.
					isnull = !((obj as List<EventDelegate>).Count > 0);
				}
				
				if(isnull) {
					Debug.Log("Null Assign = " + fInfo.Name + " in " + scriptName + ". Object = " + getObjectHierarchy(mb.transform));
					problemFound++;
				}
			}
		}
		Debug.Log ("Iteration Complete. " + problemFound + " problems found.");
	}

	private string getObjectHierarchy (Transform t) {
		// Builds the name from child to root, so Button under Panel under Root gives
		// Button:Panel:Root.
		string name = t.name;
		if (t.parent != null) {
			name = name + ":" + getObjectHierarchy (t.parent);
		}
		return name;
	}
}
