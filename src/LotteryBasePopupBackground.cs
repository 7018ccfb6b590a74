/*
 * Hosts the machine animation popup and the result popup under one multi-popup control. The
 * animation popup is shown first, and the result popup replaces it when LotteryAnimationProgress
 * calls showResult.
 */
using UnityEngine;

public class LotteryBasePopupBackground : BaseMultiPopupControl
{
	public LotteryScreen screen;
	public LotteryAnimationProgress popupAnimation;
	public LotteryPopupResult popupResult;
	
	private void Awake ()
	{
		registerPopup(popupAnimation.gameObject);
		registerPopup(popupResult.gameObject);
	}

	public void showMachineAnimation (BaseSystemLottery machineData, int useCount)
	{
		show(popupAnimation.gameObject);
		popupAnimation.initialize(machineData, useCount);
	}

	public void showResult ()
	{
		show(popupResult.gameObject);
	}
}
