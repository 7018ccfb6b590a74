/*
 * Fills an opponent card in the challenge menu: avatar, name, level and generation, condition, the
 * opponent's challenge type, and the energy cost taken from the challenge config. refresh sets the
 * club block to one of three states. The highlighted container with the opponent background is
 * used when the menu's isOpponentClub accepts the club ID. Otherwise the normal container is used
 * when the ID is non-empty, and no club block is shown when it is empty. Awake caches the config
 * and sets isInit, and OnEnable refreshes. If the card is already active, setOpponentData must be
 * followed by an explicit refresh.
 */
using UnityEngine;

public class ChallengeItemOpponent : MonoBehaviour
{
	BaseSystemConfig systemConfig;
	
	public ChallengeMenuMain menuMain;
	public Transform clubContainerPlus;
	public Transform clubContainerNormal;
	public UITextureSwitcher clubLogoTexturePlus;
	public UILabel clubNameLabelPlus;
    public UITextureSwitcher clubLogoTextureNormal;
    public UILabel clubNameLabelNormal;
    public UILabel typeLabel;
	public UILabel costEnergyLabel;
	public AvatarItem userAvatar;
	public UILabel nameLabel;
	public UILabel levelGenLabel;
	public UILabel conditionLabel;
	public UISprite bgSprite;
	
	BaseUserChallenge mOpponent;
	
	bool isInit;

	#region INITIALIZATION
	
	/// <summary>
	/// Wires references by child name: the avatar and both club blocks are direct children, and
	/// most labels sit under "Content".
	/// </summary>
	[ContextMenu("InitFind")]
	public void InitFind() {
		Transform contentChild	= transform.Find("Content");
		clubContainerPlus			= transform.Find("Block Club");
        clubContainerNormal         = transform.Find("Block Club Normal");
		clubLogoTexturePlus = clubContainerPlus.Find("Texture Logo Club").GetComponent<UITextureSwitcher>();
		clubNameLabelPlus = clubContainerPlus.Find("Label Club Name").GetComponent<UILabel>();
        clubLogoTextureNormal = clubContainerNormal.Find("Texture Logo Club").GetComponent<UITextureSwitcher>();
        clubNameLabelNormal = clubContainerNormal.Find("Label Club Name").GetComponent<UILabel>();
		userAvatar			= transform.Find("Avatar").GetComponent<AvatarItem>();
		nameLabel			= contentChild.Find("Label Player Name").GetComponent<UILabel>();
		typeLabel			= contentChild.Find("Label Challenge Type").GetComponent<UILabel>();
		costEnergyLabel		= contentChild.Find("Label Cost Energy").GetComponent<UILabel>();
		levelGenLabel		= contentChild.Find("Label Player Currency").GetComponent<UILabel>();
		conditionLabel		= contentChild.Find("Label Player Condition").GetComponent<UILabel>();
		bgSprite		= contentChild.Find("Block Footer").GetComponent<UISprite>();
	}
	
	[ContextMenu("Transfer to UtilLocalizer")]
	public void TransferUtilLocalizer() {
		clubNameLabelPlus.registerToUtilLocalizer(false);
        clubNameLabelNormal.registerToUtilLocalizer(false);
        typeLabel.registerToUtilLocalizer(false);
		costEnergyLabel.registerToUtilLocalizer(false);
		nameLabel.registerToUtilLocalizer(false);
		levelGenLabel.registerToUtilLocalizer(false);
		conditionLabel.registerToUtilLocalizer(false);
	}
	#endregion
	
	void Awake()
	{
		systemConfig = SystemConfig.GetInstance().config;
		isInit = true;
	}

	void OnEnable()
	{
		refresh();
	}

	public void setOpponentData(BaseUserChallenge opponent)
	{
		mOpponent = opponent;
	}
	
	public BaseUserChallenge getOpponentData()
	{
		return mOpponent;
	}
	
	public void refresh()
	{
		// Skips until Awake has cached the config and an opponent has been set, since both are
		// read below.
		if(!isInit || mOpponent == null) return;
		
		UtilColor msgCol = UtilColor.GetInstance();

		// The energy cost is the same configured value for every opponent, not something stored on
		// the opponent.
		int reqCost = systemConfig.confActivity.challenge.costEnergy;
        string shortName = mOpponent.getShortName();
		// clubDetails must be present on every opponent; a null or empty clubID means the opponent
		// has no club.
		string clubID = mOpponent.clubDetails.clubID;

		userAvatar.setAvatar(mOpponent.avatar);
		// The avatar data is assigned first and then redrawn with refresh.
		userAvatar.refresh();
		
		typeLabel.text = Localization.Get("0401 Type - Name " + mOpponent.challenge.setType);
		costEnergyLabel.text = UtilTextFormat.FormatNumber(reqCost);
        nameLabel.text = shortName;
		levelGenLabel.text = string.Format(Localization.Get("0000 General - Level Gen"), 
                     				       UtilTextFormat.FormatNumber(mOpponent.level), 
		                 				   UtilTextFormat.FormatNumber(mOpponent.generation));
		conditionLabel.text = string.Format(Localization.Get("0000 General - Condition"), 
				                               UtilTextFormat.FormatNumber(mOpponent.condition));

		if(menuMain.isOpponentClub(clubID))
        {
            clubContainerPlus.gameObject.SetActive(true);
            clubContainerNormal.gameObject.SetActive(false);
            clubNameLabelPlus.text = mOpponent.clubDetails.name;
            // The logo texture key is "logo_" plus the club ID, so ID "12" loads "logo_12".
            clubLogoTexturePlus.loadTexture("logo_" + clubID);
            bgSprite.color = msgCol.colorBGOpp;
		}
		else if(!string.IsNullOrEmpty(clubID))
        {
            clubContainerPlus.gameObject.SetActive(false);
            clubContainerNormal.gameObject.SetActive(true);
            clubNameLabelNormal.text = mOpponent.clubDetails.name;
            clubLogoTextureNormal.loadTexture("logo_" + clubID);
            bgSprite.color = msgCol.colorBGNormal;
        }
		else {
			// No club: both club blocks are hidden and the normal background is used.
			clubContainerPlus.gameObject.SetActive(false);
            clubContainerNormal.gameObject.SetActive(false);
            bgSprite.color = msgCol.colorBGNormal;
		}
	}
}
