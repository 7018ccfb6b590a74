/*
 * Shows a club's formation in a popup: name, logo and one jersey per lineup slot at the
 * formation's positions. showNPCFormation builds a setup for the configured default NPC and club,
 * then passes it to showFormation. showFormation stores the lineup and club data in fields that
 * the press handler reads later, so it must run before any jersey is pressed. Pressing a jersey
 * shows that member's tooltip, and releasing hides it.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendPopupFormation : MonoBehaviour {
	public UILabel clubNameLabel;	
	public UITextureSwitcher clubLogo;
	public ClubPopupTooltip tooltip;
	public List<ClubItemJersey> jerseyList;
	List<string> lineup;
	BaseClubData clubData;
	
	public void showNPCFormation(){
		BaseSystemConfig.ConfigFriends confFriends = SystemConfig.GetInstance().config.confFriends;
		SystemMatchNPC systemMatchNPC = SystemMatchNPC.GetInstance();
		// The NPC supplies only the userID. The formation and lineup come from the NPC club.
		BaseUserMatchNpc npcData = systemMatchNPC.getNPCDataById(confFriends.matchDefaultNPC);
		BaseClubMatch npcClub = systemMatchNPC.getNPCClubById(confFriends.matchDefaultClub);
		FriendGetter.FriendSetupDetail setupDetail = new FriendGetter.FriendSetupDetail();
		setupDetail.userID = npcData.userID;
		setupDetail.clubData = npcClub;
		setupDetail.matchSetup = new BaseFormationData();
		setupDetail.matchSetup.formation = npcClub.formation;
		setupDetail.matchSetup.lineup = npcClub.lineup;
		showFormation(setupDetail);
	}
	
	public void showFormation(FriendGetter.FriendSetupDetail setupDetail){
		gameObject.SetActive(true);
		
		string formation = setupDetail.matchSetup.formation;
		lineup = setupDetail.matchSetup.lineup;
		clubData = setupDetail.clubData;
		
		clubNameLabel.text = clubData.name;		
		clubLogo.loadTexture(UtilClub.GetClubLogo(clubData.clubID));
				
		// assign position to jersey
    	Vector3[] positions = UtilCompetition.GetFormationPosition(formation);
    	string[] roles = UtilCompetition.GetRoleStrings(formation);
		
		// lineup is read by the same index, so it needs at least as many entries as jerseyList. A
		// jersey beyond the position array keeps its previous place.
		for(int i=0; i<jerseyList.Count; i++){
			ClubItemJersey jersey = jerseyList[i];
			if(i < positions.Length){
				jersey.transform.localPosition = positions[i];	
			}
			string userID = lineup[i];
			if(!string.IsNullOrEmpty(userID)){
				// Slots 0 and 11 use the away colours, and every other slot uses the home colours.
				BaseClubData.ClubJerseyColor jerseyColor = i == 0 || i == 11 ? clubData.jerseyColors.away : clubData.jerseyColors.home;
				int num = clubData.shirtNumbers[userID];
				string role = roles[i];
				// Any injury state above -1 marks the jersey as injured.
				bool injured = clubData.memberData[userID].injury.state > -1;
				jersey.setJerseyData(jerseyColor.shirts, jerseyColor.number, num, role, injured);
				jersey.refresh();
			}else{
				jersey.hideJersey();	
			}	
			
			
			UIEventTrigger uiEventTrigger = jersey.GetComponent<UIEventTrigger>();
			if(uiEventTrigger == null){
				uiEventTrigger = jersey.gameObject.AddComponent<UIEventTrigger>();
			}
			// Set replaces the delegates rather than adding to them, so calling showFormation
			// again does not stack handlers.
			EventDelegate.Set(uiEventTrigger.onPress, onJerseyPress);
			EventDelegate.Set(uiEventTrigger.onRelease, onJerseyRelease);
		}
	}
	
	public void hide(){
		gameObject.SetActive(false);	
	}
	
	void onJerseyPress(){
		ClubItemJersey jersey = UIEventTrigger.current.GetComponent<ClubItemJersey>();
		// The pressed jersey's position in jerseyList is the lineup slot index that showFormation
		// used.
		int index = jerseyList.IndexOf(jersey);
		string userID = lineup[index];
		int num = clubData.shirtNumbers[userID];		
		BaseUserClub member = clubData.memberData[userID];
		tooltip.show(member, num);
	}
	
	void onJerseyRelease(){
		tooltip.hide();	
	}
}
