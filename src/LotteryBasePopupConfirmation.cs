/*
 * Hosts the confirm-use popup; showConfirmUseMachine shows it and then hands it the chosen
 * machine.
 */
using UnityEngine;

public class LotteryBasePopupConfirmation : BaseMultiPopupControl
{
	public LotteryScreen screen;
	public LotteryConfirmUseMachine popupConfirmUse;
	
	private void Awake ()
	{
		registerPopup(popupConfirmUse.gameObject);
	}

	public void showConfirmUseMachine (BaseSystemLottery machineData)
	{
		show(popupConfirmUse.gameObject);
		popupConfirmUse.setData(machineData);
	}
}
