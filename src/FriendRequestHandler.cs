/*
 * Wraps friend and friendly-match server actions as static calls. Each method fills a small
 * private payload class with its arguments and hands it, with a fixed action name, to the
 * ActionRequest singleton. Results reach the caller only through the supplied RequestCallback: no
 * method returns data or keeps state between calls. SaveFriendlySetup is the exception; it queues
 * its action with addAction and takes no callback.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json.Linq;

public class FriendRequestHandler
{
	/// <summary>
	/// Shared by send, accept, reject, cancel and remove. Those five methods differ only in the
	/// action name, so each one sets target_user_id and nothing else.
	/// </summary>
	private class FriendRequestData : ActionRequest.ActData
	{
		public string target_user_id;
	}
	private class FacebookSelfRequestData : ActionRequest.ActData
	{
		public string fbid;
	}

	private class SearchFriendRequestData : ActionRequest.ActData
	{
		public string namefirst;
		public string namelast;
	}

	/// <summary>
	/// Carries the player's own fbid alongside the list of Facebook ids, unlike
	/// FacebookSelfRequestData, which carries the fbid alone for unlinking.
	/// </summary>
	private class FacebookFriendRequestData : ActionRequest.ActData
	{
		public List<string> facebook_id_list;
		public string fbid;
	}

	private class SaveSetupRequestData : ActionRequest.ActData
	{
		public BaseFormationData setup;
	}

	/// <summary>
	/// Combines the target id with a formation; SaveSetupRequestData carries a formation without
	/// any target.
	/// </summary>
	private class DoFriendlyRequestData : ActionRequest.ActData
	{
		public string targetid;
		public BaseFormationData setup;
	}

	private class GetSetupDetailRequestData : ActionRequest.ActData
	{
		public string targetid;
	}

	public static void SendFriendRequest (string friendUserId, ActionRequest.RequestCallback cback)
	{
		FriendRequestData reqData = new FriendRequestData();
		reqData.target_user_id = friendUserId;
		ActionRequest.GetInstance().requestData("friend.sendfriendrequest", reqData, cback);
	}
	
	public static void AcceptFriendRequest (string friendUserId, ActionRequest.RequestCallback cback)
	{
		FriendRequestData reqData = new FriendRequestData();
		reqData.target_user_id = friendUserId;
		ActionRequest.GetInstance().requestData("friend.acceptfriendrequest", reqData, cback);
	}
	
	public static void RejectFriendRequest (string friendUserId, ActionRequest.RequestCallback cback)
	{
		FriendRequestData reqData = new FriendRequestData();
		reqData.target_user_id = friendUserId;
		ActionRequest.GetInstance().requestData("friend.rejectfriendrequest", reqData, cback);
	}
	
	public static void CancelFriendRequest (string friendUserId, ActionRequest.RequestCallback cback)
	{
		FriendRequestData reqData = new FriendRequestData();
		reqData.target_user_id = friendUserId;
		ActionRequest.GetInstance().requestData("friend.cancelfriendrequest", reqData, cback);
	}
	
	public static void RemoveFriendRequest (string friendUserId, ActionRequest.RequestCallback cback)
	{
		FriendRequestData reqData = new FriendRequestData();
		reqData.target_user_id = friendUserId;
		ActionRequest.GetInstance().requestData("friend.removefriend", reqData, cback);
	}
	
	public static void SearchFriendRequest (string nameFirst, string nameLast, ActionRequest.RequestCallback cback)
	{
		SearchFriendRequestData reqData = new SearchFriendRequestData();
		// Both name parts are passed through unchanged, so an empty first or last name reaches the
		// request as is.
		reqData.namefirst = nameFirst;
		reqData.namelast = nameLast;
		ActionRequest.GetInstance().requestData("friend.searchname", reqData, cback);
	}
	
	public static void GetFriendData (ActionRequest.RequestCallback cback)
	{
		// Sends null as the payload instead of an ActData, whereas CheckFriendlyMatch and
		// ClaimFriendlyMatch pass an empty ActData, so the two forms should not be swapped without
		// checking requestData.
		ActionRequest.GetInstance().requestData("friend.getfrienddata", null, cback);
	}
	
	public static void GetBaseFriendData (ActionRequest.RequestCallback cback)
	{
		ActionRequest.GetInstance().requestData("friend.getbasefrienddata", null, cback);
	}

	public static void SetFacebookFriendRequest (string fbid, List<string> fbid_list, ActionRequest.RequestCallback cback)
	{
		FacebookFriendRequestData reqData = new FacebookFriendRequestData();
		reqData.fbid = fbid;
		// The caller's list is stored by reference, not copied, so later changes to that list are
		// visible through reqData.
		reqData.facebook_id_list = fbid_list;
		ActionRequest.GetInstance().requestData("friend.setupfacebookfriendsdata", reqData, cback);
	}

	public static void UnlinkFacebookRequest (string fbid, ActionRequest.RequestCallback cback)
	{
		FacebookSelfRequestData reqData = new FacebookSelfRequestData();
		
		reqData.fbid = fbid;
		
		ActionRequest.GetInstance().requestData("friend.unlinkfb", reqData, cback);
	}

	//freindly matches
	public static void SaveFriendlySetup (BaseFormationData matchSetup)
	{
		// Unlike the rest of this class, this goes through addAction with no callback, so the
		// caller learns nothing of the result here.
		SaveSetupRequestData reqData = new SaveSetupRequestData();
		reqData.setup = matchSetup;
		ActionRequest.GetInstance().addAction("friend.savefriendlysetup", reqData);
	}
	
	public static void DoFriendlyMatch (string targetID, BaseFormationData matchSetup, ActionRequest.RequestCallback cback)
	{
		DoFriendlyRequestData reqData = new DoFriendlyRequestData();
		reqData.targetid = targetID;
		reqData.setup = matchSetup;
		ActionRequest.GetInstance().requestData("friend.dofriendlymatch", reqData, cback);
	}
	
	public static void CheckFriendlyMatch (ActionRequest.RequestCallback cback)
	{
		// An empty ActData is sent rather than null, so the request still carries whatever the
		// base class defines.
		ActionRequest.GetInstance().requestData("friend.checkfriendlymatch", new ActionRequest.ActData(), cback);
	}
	
	public static void ClaimFriendlyMatch (ActionRequest.RequestCallback cback)
	{
		ActionRequest.GetInstance().requestData("friend.claimfriendlymatch", new ActionRequest.ActData(), cback);
	}
	
	public static void GetSetupDetail (string targetID, ActionRequest.RequestCallback cback)
	{
		GetSetupDetailRequestData reqData = new GetSetupDetailRequestData();
		reqData.targetid = targetID;
		// The setup for targetID arrives only through cback; nothing is stored here.
		ActionRequest.GetInstance().requestData("friend.getsetupdetail", reqData, cback);
	}
}
