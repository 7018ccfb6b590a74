/*
 * Holds which home menu section is current and its quick link.
 */
using UnityEngine;

public class HomeScrollMenu : MonoBehaviour {

	public enum Menu {
		NONE,
		FAME,
		COMPETITION,
		MATCH,
		ACTIVITY,
		INVENTORY,
		OTHERS
	}

	public Menu currMenu;
	public HomeQuickLink quickLink;
}
