/*
 * Pairs MenuToggle and ListContent by index; when a toggle changes, the content at the same index
 * is shown or hidden to match its value.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class FriendMenuNavigation : MonoBehaviour {
	#region PUBLIC_VAR
	public List<UIToggle> MenuToggle;
	public List<GameObject> ListContent;
    public FriendScreen friendScreen;
	#endregion
	#region INIT
	private void Awake(){

	}
	#endregion
	#region ELEMENT_ACTION
	public void onToggleChange(){
		UIToggle currToggle = UIToggle.current;
		int i = MenuToggle.IndexOf(currToggle);
		ListContent[i].SetActive(currToggle.value);
    }
	#endregion
}
