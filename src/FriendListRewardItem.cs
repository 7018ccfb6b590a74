/*
 * Shows one friend-count reward with its gold amount, and marks it completed once the player's
 * maxFbCount reaches its friend count.
 */
using UnityEngine;

public class FriendListRewardItem : MonoBehaviour
{
	public UILabel rewardLabel;
	public UILabel completionRewardLabel;
	public UILabel milestonesRewardLabel;
	string MILESTONE_FORMAT = "{0} Friends" ;
	string GOLD_FORMAT = "{0} Gold" ;

	public void SetData (int friendLimit, BaseReward rewarddata)
	{
		int maxFriend = UserSelf.GetInstance().userFriends.maxFbCount;
		// Example: maxFbCount 10 with friendLimit 5 shows the completion label and hides the
		// milestone label.
		if(maxFriend >= friendLimit)
		{
			completionRewardLabel.gameObject.SetActive(true);
			milestonesRewardLabel.gameObject.SetActive(false );
		}
		else
		{
			completionRewardLabel.gameObject.SetActive(false);
			milestonesRewardLabel.gameObject.SetActive(true );
		}

		milestonesRewardLabel.text = string.Format(MILESTONE_FORMAT, friendLimit);
		rewardLabel.text = string.Format(GOLD_FORMAT, rewarddata.gold);
	}
}
