/*
 * Popup congratulating the player on a Facebook friend milestone and showing its reward.
 * initialize stores the callback and fills the text and reward; close hides the popup and
 * schedules the callback 0.1 seconds later.
 */
using UnityEngine;

public class FriendPopupFacebookReward : MonoBehaviour {
	#region PUBLIC_VAR
	public GoodsDetailMedium goodDetailsMedium;
	public UIButton btnOk;
	public UILabel textLabel;
	#endregion

	#region PRIVATE_VAR
	private EventDelegate.Callback onFinished;
	private string LABEL_FORMAT = "Congratulations! You finally have {0} Facebook friends on your list!\nTake this as your reward.";
	#endregion
	#region MAIN
	public void initialize(int friendNumber, BaseReward reward, EventDelegate.Callback _onFinished){
	    gameObject.SetActive(true);
		onFinished = _onFinished;
		textLabel.text = string.Format(LABEL_FORMAT, friendNumber);

		setReward(reward);
	}

	private void setReward(BaseReward reward){
		int quantity = 0;
		string rewardType = UtilReward.GetRewardType(reward);
		// Only the "gold" type sets the quantity and the goods display; any other type shows a
		// quantity of 0.
		switch(rewardType){
		case "gold":
			quantity = reward.gold;
			goodDetailsMedium.setGoods(GoodsDetailMedium.GOODS_TYPE.GOLD);
			goodDetailsMedium.refresh();
			goodDetailsMedium.disableAction();
			break;
		}
		goodDetailsMedium.setQuantity(UtilTextFormat.FormatNumber(quantity));
	}

	public void close(){
		gameObject.SetActive(false);
		Invoke("onFinishedFunction",0.1f);
	}

	private void onFinishedFunction(){
		// The callback is cleared after it runs, so it fires once per initialize.
		if(onFinished != null){
			onFinished();
			onFinished = null;
		}
	}
	#endregion
}
