/*
 * Fills a sponsor confirmation popup with two info lines, cost, fame, logo, card background and an
 * optional tint. It then attaches the caller's accept and cancel callbacks to the two buttons.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopupSponsorConfirmation : MonoBehaviour
{
	// Inspector Variable
	public UILabel costLabel;
	public UILabel fameLabel;
	public UILabel infoLabel1;
	public UILabel infoLabel2;
	
	public UIButton btnOk;
	public UIButton btnCancel;
	
	public UITextureSwitcher logoTexture;
	public UITextureSwitcher backgroundLogo;
	
	public UISprite overlaySprite;
	
	public void showLayout(string info1, string info2, int cost, string _textureLogo, 
		string _backgroundCard, List<int> _overlayColor, int fame, 
		EventDelegate.Callback _onAccept, EventDelegate.Callback _onCancel = null)
	{
		infoLabel1.text = info1;
		infoLabel2.text = info2;
		costLabel.text = UtilTextFormat.FormatNumber(cost);
		fameLabel.text = UtilTextFormat.FormatNumber(fame);
		
		logoTexture.loadTexture(_textureLogo);
		backgroundLogo.loadTexture(_backgroundCard);
		
		// The tint is applied only when at least three color components are given; otherwise the
		// sprite keeps its previous color.
		if (_overlayColor != null && _overlayColor.Count >= 3)
		{
			Color overlayColor = UtilColor.GetSponsorColor(_overlayColor);
			overlaySprite.color = overlayColor;
		}
		
		if (_onAccept != null)
		{
			// Handlers are added to whatever the button already holds; nothing here removes
			// earlier ones.
			EventDelegate.Add(btnOk.onClick, _onAccept);
		}
		
		if (_onCancel != null)
		{
			EventDelegate.Add(btnCancel.onClick, _onCancel);
		}
	}
}
