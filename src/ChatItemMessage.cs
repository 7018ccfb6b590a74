/*
 * Renders one chat message row from a ChatData record. setData only stores the record. The labels,
 * club logo and friend markers are filled by refresh, which runs on OnEnable or when called
 * directly and does nothing while no data is set.
 */
using UnityEngine;

public class ChatItemMessage : MonoBehaviour
{
	public UILabel messageLabel;
	public UILabel genLabel;
	public UILabel nameLabel;
	public UILabel timeLabel;
	public UITextureSwitcher clubLogoTexture;
	
	public GameObject friendBlock;
	public GameObject fbFriendBlock;
	
	CompactMenuChat.ChatData mChatData;
	
	void OnEnable()
	{
		refresh();
	}
	
	/// <summary>
	/// Does not redraw, so if the row is already enabled, refresh must be called after this.
	/// </summary>
	public void setData(CompactMenuChat.ChatData data){
		mChatData = data;
	}
	
	public void refresh()
	{
		if(mChatData == null)
			return;
			
		UserSelf user = UserSelf.GetInstance();
		
		// Friend and Facebook-friend status are both matched by the sender's name, not by an id.
		bool isFriend = user.isFriendByName(mChatData.name);
		bool isFbFriend = user.isFbFriendByName(mChatData.name);
		
		// A clubID of "-" marks a sender without a club and selects the "logo_FreeAgent" texture
		// instead of a club logo.
		string logoName = (!mChatData.clubID.Equals("-"))? UtilClub.GetClubLogo(mChatData.clubID) : "logo_FreeAgent";
		
		messageLabel.text = mChatData.message;
		genLabel.text = string.Format(Localization.Get("0000 General - Generation"), mChatData.generation);
		nameLabel.text = mChatData.name;
		timeLabel.text = UtilTime.GetFormattedLocalTime(mChatData.date,UtilTime.TimeFormat.HOURMINUTE);
		clubLogoTexture.loadTexture(logoName);
		friendBlock.SetActive(isFriend);
		fbFriendBlock.SetActive(isFbFriend);
	}	
}
