/*
 * Drives a confirmation popup that has two alternative layouts, a single accept button or accept
 * plus cancel. Each activate method shows one container, hides the other, fills its title and info
 * labels and attaches the given callbacks. InitFind and TransferUtilLocalizer are editor
 * context-menu helpers: the first fills the label and button fields by child name, and the second
 * registers those labels with UtilLocalizer.
 */
using UnityEngine;

public class GeneralPopupConfirmation : MonoBehaviour {
	
	public GameObject containerAccept;
	public GameObject containerAcceptCancel;
    
    public UILabel title1Label;
	public UILabel info1Label;
	
	public UILabel accept1Label;
	public UIButton accept1Button;

    public UILabel title2Label;
	public UILabel info2Label;
	
	public UILabel accept2Label;
	public UILabel cancel2Label;
	
	public UIButton accept2Button;
	public UIButton cancel2Button;
    
    [ContextMenu("InitFind")]
    public void InitFind() {
        accept1Button = containerAccept.transform.Find("Button OK").GetComponent<UIButton>();
        title1Label = containerAccept.transform.Find("Block Background").Find("Label Title").GetComponent<UILabel>();
        info1Label = containerAccept.transform.Find("Label Info").GetComponent<UILabel>();
        accept1Label = accept1Button.transform.Find("Label Title").GetComponent<UILabel>();
        
        accept2Button = containerAcceptCancel.transform.Find("Button OK").GetComponent<UIButton>();
        cancel2Button = containerAcceptCancel.transform.Find("Button Cancel").GetComponent<UIButton>();
        title2Label = containerAcceptCancel.transform.Find("Block Background").Find("Label Title").GetComponent<UILabel>();
        info2Label = containerAcceptCancel.transform.Find("Label Info").GetComponent<UILabel>();
        accept2Label = accept2Button.transform.Find("Label Title").GetComponent<UILabel>();
        cancel2Label = cancel2Button.transform.Find("Label Title").GetComponent<UILabel>();
    }
    
    [ContextMenu("Transfer to UtilLocalizer")]
    public void TransferUtilLocalizer() {
        // Passes false for each of the seven labels and only uses the fields, so InitFind or
        // inspector wiring must come first.
        title1Label.registerToUtilLocalizer(false);
        info1Label.registerToUtilLocalizer(false);
        accept1Label.registerToUtilLocalizer(false);
        
        title2Label.registerToUtilLocalizer(false);
        info2Label.registerToUtilLocalizer(false);
        accept2Label.registerToUtilLocalizer(false);
        cancel2Label.registerToUtilLocalizer(false);
    }
	
	public void activateLayoutAccept(string _title, string _info, EventDelegate.Callback _onAccept) {
		containerAcceptCancel.SetActive(false);
		containerAccept.SetActive(true);

        title1Label.text = _title;
        info1Label.text = _info;
		
		if (_onAccept != null) {
			// Add appends to onClick, so handlers from earlier calls on the same popup stay
			// attached and run too; a null callback adds nothing.
			EventDelegate.Add(accept1Button.onClick, _onAccept);
		}
	}
	
	/// <summary>
	/// Changes only the single-button layout; the two-button layout has its own setter below.
	/// </summary>
	public void setLayoutAcceptBtnText(string _text) {
		accept1Label.text = _text;
	}
	
	public void activateLayoutAcceptCancel(string _title, string _info, EventDelegate.Callback _onAccept, EventDelegate.Callback _onCancel = null) {
		containerAccept.SetActive(false);
		containerAcceptCancel.SetActive(true);

        title2Label.text = _title;
        info2Label.text = _info;
		
		if (_onAccept != null) {
			EventDelegate.Add(accept2Button.onClick, _onAccept);
		}
		// Cancel is optional; without it the cancel button keeps whatever handlers it already has.
		if (_onCancel != null) {
			EventDelegate.Add(cancel2Button.onClick, _onCancel);
		}
	}
	
	public void setLayoutAcceptCancelBtnText(string _textAccept, string _textCancel) {
		accept2Label.text = _textAccept;
		cancel2Label.text = _textCancel;
	}
}
