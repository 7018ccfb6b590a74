/*
 * Tabbed options popup. Its three pages are registered with the base class in Awake, and turning
 * on a toggle in listToggles shows the page at that toggle's index.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupOptionsMain : BaseMultiPopupControl
{	
	public GameObject menuOption;
	public GameObject menuAbout;
	public GameObject menuCredits;
	public List<UIToggle> listToggles;

	public void onToggleChange () {
		UIToggle toggle = UIToggle.current;
		if (!toggle.value) {
			return;
		}

		// Indices 0, 1 and 2 map to Options, About and Credits. A toggle not in the list gives -1,
		// and that index or any higher one does nothing.
		int index = listToggles.IndexOf(toggle);
		switch (index) {
			case 0: show(menuOption); break;
			case 1: show(menuAbout); break;
			case 2: show(menuCredits); break;
		}
	}

	public void close() {
		Destroy(gameObject);
	}

	void Awake () {
		registerPopup(menuOption);
		registerPopup(menuAbout);
		registerPopup(menuCredits);
	}
}
