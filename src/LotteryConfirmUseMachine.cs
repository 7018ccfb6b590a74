/*
 * Shows the confirm popup for a chosen lottery machine, with a downloaded or category background
 * image. It offers either one use button or, for card machines, single and five-use buttons with
 * their costs. doUseMachine and doUseMachineFive pass the use count to the background popup's
 * animation and then hide this confirmation.
 */
using UnityEngine;

public class LotteryConfirmUseMachine : MonoBehaviour
{
	public LotteryScreen screen;
	public UITextureSwitcher texturePopup;
	public GameObject buttonStandard;
	public GameObject buttonMultiple;
	public UILabel labelCostOne;
	public UILabel labelCostFive;
	public UISprite spriteCostOne;
	public UISprite spriteCostFive;
	public UIButton buttonFive;
	private BaseSystemLottery machineData;
	private Coroutine loadImageRoutine;

	private void OnEnable ()
	{
		// Highlights the first footer currency while the popup is open; OnDisable removes the
		// highlight.
		screen.footer.getFooterCurrency(0).setFocus(true);
	}
	
	private void OnDisable ()
	{
		screen.footer.getFooterCurrency(0).setFocus(false);
		// Stops a texture download that is still running when the popup closes.
		if(loadImageRoutine != null)
		{
			StopCoroutine(loadImageRoutine);
			loadImageRoutine = null;
		}
	}

	public void setData (BaseSystemLottery _machineData)
	{
		machineData = _machineData;
		if(!string.IsNullOrEmpty(machineData.texName))
		{
			UITexture _texture = texturePopup.GetComponent<UITexture>();
			// Clears the old image before the download starts, so the previous machine's picture
			// is not shown while it loads.
			_texture.mainTexture = null;
			texturePopup.loadTexture (string.Empty);
			loadImageRoutine = StartCoroutine(DiskAssetsManager.LoadDownloadTexture(_texture,machineData.texName));
		}
		else
		{
			switch (machineData.category) {
			case "cards":
				texturePopup.loadTexture ("cards_background");
				break;
			case "equipments":
				texturePopup.loadTexture ("equipment_background");
				break;
			case "consumables":
				texturePopup.loadTexture ("consumable_background");
				break;
			}
		}
		// Only card machines offer a five-use draw; an unknown category changes neither button
		// set.
		switch (machineData.category) {
			case "cards":
			setMultiSportslab ();
				break;
			case "equipments":
			case "consumables":
			setSingleSportslab ();
				break;
		}
	}
	public void setSingleSportslab()
	{
		buttonStandard.SetActive(true);
		buttonMultiple.SetActive(false);		
	}
	public void setMultiSportslab()
	{
		buttonStandard.SetActive(false);
		buttonMultiple.SetActive(true);
		labelCostOne.text = UtilTextFormat.FormatNumber(machineData.costQty);
		// Example: costQty 300 shows 300 on one button and 1500 on the other.
		labelCostFive.text = UtilTextFormat.FormatNumber(machineData.costQty * 5);
		if(machineData.costType.Equals("gold"))
		{
			spriteCostOne.spriteName ="home_icon_gold_01";
			spriteCostFive.spriteName ="home_icon_gold_01";
		}
		else
		{
			spriteCostOne.spriteName ="icon_token_TOK0003";
			spriteCostFive.spriteName ="icon_token_TOK0003";
		}

		UserSelf userSelf = UserSelf.GetInstance();
		// Stays false for any cost type other than gold or token, which leaves the five-use button
		// disabled; the single-use cost is not checked here.
		bool isTokenEnough = false;
		switch (machineData.costType) {
		case "gold":
			isTokenEnough = userSelf.gold >= machineData.costQty * 5;
			break;
			
		case "token":
			isTokenEnough = userSelf.getTokenAmount(machineData.costID) >= machineData.costQty * 5;
			break;
		}
		buttonFive.isEnabled = isTokenEnough;
	}
	public void doUseMachine ()
	{
		screen.popupControlBackground.showMachineAnimation(machineData,1);
		screen.popupControlConfirmation.hide();
	}
	public void doUseMachineFive ()
	{
		screen.popupControlBackground.showMachineAnimation(machineData,5);
		screen.popupControlConfirmation.hide();
	}
}
