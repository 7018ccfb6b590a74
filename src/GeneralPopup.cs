/*
 * Static helpers that open the system popup through MainLoader.ShowSystemPopup. The Localize
 * variants first turn the title, message and button keys into text with Localization.Get, and the
 * shorter overloads pass a null callback.
 */
using UnityEngine;


public class GeneralPopup {
	
	public static void ShowErrorLocalize (string title, string errorInfo, string errorButtonInfo) {
		ShowErrorLocalize(title, errorInfo, errorButtonInfo, null);
	}
	
	public static void ShowErrorLocalize (string title, string errorInfo, string errorButtonInfo, EventDelegate.Callback callback) {
		ShowErrorPopup(Localization.Get(title), Localization.Get(errorInfo), Localization.Get(errorButtonInfo), callback);
	}
	
	public static void ShowErrorPopup (string title, string errorInfo, string errorButtonInfo) {
		ShowErrorPopup(title, errorInfo, errorButtonInfo, null);
	}
	
	public static void ShowErrorPopup (string title, string errorInfo, string errorButtonInfo, EventDelegate.Callback callback) {
		MainLoader.ShowSystemPopup(title, errorInfo, errorButtonInfo, callback);
	}
}
