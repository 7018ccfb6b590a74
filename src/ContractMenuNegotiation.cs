/*
 * Shows the contract negotiation panel for either the player's own club or an offered club.
 * setClub or setOffer picks the source, and OnEnable fills every label from it, so the source must
 * be set before the object is activated. A negotiation round goes through ContractAction; the
 * panel is then redrawn, or the screen moves to a failure view if patience ran out. Signing
 * requests go through ClubRequestHandler, and their callbacks store the server data on the user
 * and open a contract summary popup that leads to the next screen. Patience of 30 and 60 mark the
 * limits of three situation levels, each with its own color and text.
 */
using UnityEngine;
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class ContractMenuNegotiation : MonoBehaviour
{
	public ContractScreen screen;

	private UserSelf user;
	private BaseSystemConfig systemConfig;

	/// <summary>
	/// The default is OWN_CLUB, the first enum member, so before any setter runs adjustInfo finds
	/// mUserClub null and returns without touching the labels.
	/// </summary>
	private SCREEN_TYPE mType;
	private BaseClubContractOffer mOffer;
	private BaseClubData mUserClub;

	public UITextureSwitcher clubLogoTexture;
	public UILabel clubNameLabel;
	public GameObject clubFameContainer;
	public UILabel clubFameLabel;
	public UILabel clubDetailLabel;
	public UILabel playerNameLabel;
	public UILabel descLabel;
	public UILabel negoTitleLabel;
	public UILabel situationLabel;
	public UISprite situationProgressSprite;
	public UILabel situationStatusLabel;
	public UILabel salaryLabel;
	public GameObject negoObject;
	public GameObject nonNegoObject;

	private UtilColor color;

	/// <summary>
	/// Patience below 30 is level 1, 30 to 59 is level 2, and 60 or more is level 3.
	/// </summary>
	private const int PATIENCE_LV1 = 30;
	private const int PATIENCE_LV2 = 60;

	private enum SCREEN_TYPE {
		OWN_CLUB,
		OFFER
	}

	public ContractMenuNegotiation() {	
	}

	private void Awake() {
		user = UserSelf.GetInstance ();

		color = UtilColor.GetInstance ();
		systemConfig = SystemConfig.GetInstance ().config;
	}

	void OnEnable() {
		adjustInfo ();
	}

	void OnDisable() {
		if(screen.guideFooter != null && screen.guideFooter.gameObject.activeSelf) {
			screen.guideFooter.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Collects every value into locals and writes all labels in one pass at the end. It returns
	/// early, leaving old text in place, when the chosen source is null. situationLabel is always
	/// emptied here; the colored level text goes to situationStatusLabel instead.
	/// </summary>
	private void adjustInfo() {
		bool isPro = false;
		int clubFame = 0;
		// Stays at 1, a full patience bar, when there is no negotiation record or the offer is
		// amateur.
		float progress = 1;
		string clubName = string.Empty;
		string clubDetail = string.Empty;
		string situation = string.Empty;
		string situationStatus = string.Empty;
		string situationStatusColor = string.Empty;
		string descLocalize = string.Empty;
		string clubLogo = string.Empty;
		string salary = string.Empty;

		if (mType == SCREEN_TYPE.OWN_CLUB) {
			if (mUserClub == null) {
				return;
			}

			isPro = true;
			clubFame = mUserClub.reputation;
			clubName = mUserClub.name;
			clubDetail = mUserClub.compFullname;
			clubLogo = UtilClub.GetClubLogo (mUserClub.clubID);
			descLocalize = Localization.Get ("1401 Contract - Content Renegotiation Open");
			clubFameContainer.SetActive (true);

			BaseUserSelf.UserNegotiation negoMatching = user.getNegotiation (mUserClub.clubID);
			if (negoMatching != null) {
				// Example: patience 45 with numPatience 100 gives a bar at 0.45 and level 2,
				// because 45 is at least 30 and below 60.
				progress = (float)negoMatching.patience / (float)systemConfig.confContracts.numPatience;
				int situationLv;
				if (negoMatching.patience < PATIENCE_LV1) {
					situationLv = 1;
					situationStatusColor = color.colorPatienceLv1;
				} else if (negoMatching.patience < PATIENCE_LV2) {
					situationLv = 2;
					situationStatusColor = color.colorPatienceLv2;
				} else {
					situationLv = 3;
					situationStatusColor = color.colorPatienceLv3;
				}

				situation = Localization.Get(string.Format("1401 Situation Lv {0}", situationLv));
				salary = UtilTextFormat.FormatNumber (negoMatching.current);
			} else {
				situationStatusColor = color.colorPatienceLv3;
				situation = Localization.Get (string.Format ("1401 Situation Lv {0}", 3));
				// With no record yet, the salary shown is the club reputation, the same value
				// doNegotiateSalary passes in as the starting salary.
				salary = UtilTextFormat.FormatNumber (mUserClub.reputation);
			}
		} else if (mType == SCREEN_TYPE.OFFER) {
			if (mOffer == null) {
				return;
			}
			
			// Any offer type other than these two leaves every local at its default, so the labels
			// go blank and the non-negotiation content is shown.
			switch(mOffer.type) {
			case "pro_clubid":
				BaseUserSelf.UserNegotiation negoMatching = user.getNegotiation(mOffer.clubID);

				isPro = true;
				clubFame = mOffer.reputation;
				clubName = mOffer.name;
				clubLogo = UtilClub.GetClubLogo (mOffer.clubID);
				descLocalize = Localization.Get ("1401 Contract - Content Pro");
				clubFameContainer.SetActive (true);
				if(string.IsNullOrEmpty(mOffer.state) == false) {
					clubDetail = string.Format(Localization.Get("1401 Offer - Label Position"), Localization.Get(mOffer.state), mOffer.compFullname);
				} else {
					clubDetail = mOffer.compFullname;
				}

				if (negoMatching != null) {
					progress = (float)negoMatching.patience / (float)systemConfig.confContracts.numPatience;
					int situationLv;
					if (negoMatching.patience < PATIENCE_LV1) {
						situationLv = 1;
						situationStatusColor = color.colorPatienceLv1;
					} else if (negoMatching.patience < PATIENCE_LV2) {
						situationLv = 2;
						situationStatusColor = color.colorPatienceLv2;
					} else {
						situationLv = 3;
						situationStatusColor = color.colorPatienceLv3;
					}

					situation = Localization.Get(string.Format("1401 Situation Lv {0}", situationLv));
					salary = UtilTextFormat.FormatNumber (negoMatching.current);
				} else {
					situationStatusColor = color.colorPatienceLv3;
					situation = Localization.Get (string.Format ("1401 Situation Lv {0}", 3));
					salary = UtilTextFormat.FormatNumber (mOffer.reputation);
				}
				break;
			
			// Amateur offers never read a negotiation record. They always show level 3 and the
			// reputation as salary, and isPro false switches to the non-negotiation content.
			case "amt_tier":
				isPro = false;
				clubFame = mOffer.reputation;
				clubName = mOffer.name;
				clubDetail = mOffer.compFullname;
				clubLogo = UtilClub.GetClubLogo (mOffer.clubID);
				descLocalize = Localization.Get ("1401 Contract - Content Amateur");
				clubFameContainer.SetActive (true);
				situationStatusColor = color.colorPatienceLv3;
				situation = Localization.Get (string.Format ("1401 Situation Lv {0}", 3));
				salary = UtilTextFormat.FormatNumber (mOffer.reputation);

				break;
			
			}

		}

		clubNameLabel.text = clubName;
		clubDetailLabel.text = clubDetail;
		descLabel.text = descLocalize;
		situationLabel.text = situationStatus;
		salaryLabel.text = salary;

		clubFameLabel.text = UtilTextFormat.FormatNumber(clubFame);
		playerNameLabel.text = string.Format(Localization.Get("1401 Contract - Label Dear Player"), user.nameFirst, user.nameLast);
		// The color value is joined in front of the text, so it must be a prefix the label can
		// read.
		situationStatusLabel.text = situationStatusColor + situation;
		clubLogoTexture.loadTexture (clubLogo);

		// adjust situation progress
		situationProgressSprite.fillAmount = progress;

		// adjust if pro club, show negotiation content, otherwise, non nego content
		if (isPro) {
			negoTitleLabel.text = Localization.Get("1401 Contract - Title Negotiation");
			negoObject.SetActive(true);
			nonNegoObject.SetActive(false);
		} else {
			negoTitleLabel.text = Localization.Get("1401 Contract - Title Non Negotiation");
			negoObject.SetActive(false); 
			nonNegoObject.SetActive(true);
		}
	}

	/// <summary>
	/// Both setters only store the source. Nothing redraws until the next OnEnable or negotiation
	/// round.
	/// </summary>
	public void setClub(BaseClubData clubData) {
		mType = SCREEN_TYPE.OWN_CLUB;
		mUserClub = clubData;
	}

	public void setOffer(BaseClubContractOffer offer) {
		mType = SCREEN_TYPE.OFFER;
		mOffer = offer;
	}

	/// <summary>
	/// An empty result makes both negotiation and raise-salary signing return without doing
	/// anything.
	/// </summary>
	public string getClubID() {
		switch (mType) {
		case SCREEN_TYPE.OWN_CLUB:
			return mUserClub.clubID;
		case SCREEN_TYPE.OFFER:
			return mOffer.clubID;
		default:
			return string.Empty;
		}
	}

	public void doNegotiateSalary() {
		string clubID = getClubID ();
		int totalRep = 0;

		if (string.IsNullOrEmpty (clubID)) {
			return;
		}

		if (mType == SCREEN_TYPE.OWN_CLUB) {
			// The reputation is passed as the starting salary, used only if ContractAction has to
			// create a new record.
			totalRep = mUserClub.reputation;
		} else {
			totalRep = mOffer.reputation;
		}
		JObject result = ContractAction.GetInstance ().doNegotiateSalary (clubID, totalRep);
		string error = (string)result ["error"];
		switch (error) {
		case "#0":
			// On "#0" ContractAction has already created or updated this record, so it is present
			// here.
			BaseUserSelf.UserNegotiation negoMatching = user.getNegotiation (clubID);
			switch (negoMatching.status) {
			case "failed":
				GeneralPopup.ShowErrorLocalize (
					"0000 Error - Title",
					"1401 Error - Nego Failed",
					"0000 Confirmation - OK"
				);
				showFailureSummary ();
				break;
			default:
				// adjustInfo runs first and empties situationLabel, and the lines below then fill
				// it with a random description for the level. Range with ints excludes the upper
				// bound, so level 1 picks 0–5, level 2 picks 0–4 and level 3 picks 0–6; for
				// example, the key "1401 Situation Lv 2 - 3".
				adjustInfo ();
				
				// update situation color and desc
				string situationStatusColor; 
				int situationLv;
				int situationDesc;
				
				if(negoMatching.patience < PATIENCE_LV1) {
					situationStatusColor = color.colorPatienceLv1;
					situationLv = 1;
					situationDesc = UnityEngine.Random.Range(0, 6);
				} else if(negoMatching.patience < PATIENCE_LV2) {
					situationStatusColor = color.colorPatienceLv2;
					situationLv = 2;
					situationDesc = UnityEngine.Random.Range(0, 5);
				} else {
					situationStatusColor = color.colorPatienceLv3;
					situationLv = 3;
					situationDesc = UnityEngine.Random.Range(0, 7);
				}
				
				string situationStatus = Localization.Get(string.Format("1401 Situation Lv {0} - {1}", situationLv, situationDesc));
				situationLabel.text = situationStatusColor + situationStatus;
				
				break;
			}
			break;
		default:
			// Any other code, such as "#1002", is shown as the raw code, not as a localized
			// message.
			GeneralPopup.ShowErrorPopup (
				Localization.Get ("0000 Error - Title"),
				error,
				Localization.Get ("0000 Confirmation - OK")
			);
			break;
		}
	}

	public void doSignContractRaiseSalary() {
		string clubID = getClubID ();
		if(string.IsNullOrEmpty(clubID)) {
			return;
		}

		// The callback replaces user.clubDetails with the server's "userclubdetails" and opens a
		// summary popup whose callback goes to the salary summary.
		ClubRequestHandler.DoSignContractRaiseSalary(clubID, new ActionRequest.RequestCallback(doSignContractRaiseSalaryCallback));
	}

	public void doSignContractRaiseSalaryCallback(string type, JObject result) {
		user.clubDetails = result ["userclubdetails"].ToObject<BaseUser.UserClubDetail> ();
		BaseUser.UserClubDetail clubDetail = user.clubDetails;
		
		// show contract signed popup
		GameObject signedPopup = UtilGeneral.ShowPrefab ("00 Prefab/Popups/Popup Contract Summary");
		ContractPopupResult signedPopupResult = signedPopup.GetComponent<ContractPopupResult>();
		signedPopupResult.showRaiseSalary(clubDetail.clubID, clubDetail.name, clubDetail.salary, new EventDelegate.Callback(screen.gotoSalarySummary));
	}

	public void doSignContractNewClub() {
		if(mOffer == null) {
			return;
		}

		ClubRequestHandler.DoSignContractNewClub(mOffer.type, mOffer.clubID, new ActionRequest.RequestCallback(doSignContractNewClubCallback));
	}

	private void doSignContractNewClubCallback(string type, JObject result) {
		JToken tokenError = null;
		// "#7011" is the not-enough-transfer-fee case. It clears the offer sync time so the offer
		// list refetches on its next enable, then returns to submenu level 1.
		if(result.TryGetValue("error", out tokenError) && (tokenError != null) && tokenError.ToString().Equals("#7011")) {
			// handle not enough transfer fee
			GeneralPopup.ShowErrorLocalize (
				"0000 Error - Title",
				"1401 Error - Contract Failed",
				"0000 Confirmation - OK"
			);
			screen.menuOffer.resetLastSync();

			// reset to home hub submenu
			screen.submenuManager.gotoSubMenuLevel(1);
			screen.submenuMain.adjustSubMenuIndicator();
		} else {
			// Any response without "#7011" is handled as a signing: char data, contracts and club
			// data are synced before "jointype" is read.
			user.syncDataWithJSON ("chardata", result ["userchardata"]);
			user.syncDataWithJSON ("contract", result ["usercontracts"]);

			// update club data and reputation
			ClubDataGetter.GetInstance().syncMultipleClubsDataWithJSON(result["arrclubsdata"]);

			string targetName = (string)result ["targetname"];
			string joinType = (string)result ["jointype"];
			// "contract" builds the popup from user.contract and goes to the indirect summary.
			// "direct" builds it from user.clubDetails and chains newspaper then home. Any other
			// value stops after the sync.
			switch (joinType) {
			case "contract":
				BaseUserSelf.UserContract contract = user.contract;

				// show signed popup
				GameObject signedPopup = UtilGeneral.ShowPrefab ("00 Prefab/Popups/Popup Contract Summary");
				ContractPopupResult signedPopupResult = signedPopup.GetComponent<ContractPopupResult>();
				signedPopupResult.showIndirect (contract.clubID, targetName, contract.salary, contract.transfer, new EventDelegate.Callback (screen.gotoIndirectSummary));
				break;
			case "direct":
				BaseUser.UserClubDetail clubDetail = user.clubDetails;

				// reset last sync so offers didn't match
				screen.menuOffer.resetLastSync();
				
				// show signed popup
				GameObject signedPopup2 = UtilGeneral.ShowPrefab ("00 Prefab/Popups/Popup Contract Summary");
				ContractPopupResult signedPopupResult2 = signedPopup2.GetComponent<ContractPopupResult>();
				signedPopupResult2.showDirect (clubDetail.clubID, clubDetail.name, clubDetail.salary, new EventDelegate.Callback (showNewspaper));
				
				HomeHubGetter.GetInstance ().reset ();

				// add funnel analytics
				UtilAnalytics.TrackFunnelActionNewUser ("JoinClub");

				// welcometo pro
				UtilAchievement.UpdateAchievement (ConfigAchievement.Achievements.WELCOME_TO_PRO_LIFE);
				break;
			}
		}
	}

	/// <summary>
	/// The newspaper's hide callback is gotoHome, so closing it resets the scene stack to home and
	/// opens the club screen.
	/// </summary>
	public void showNewspaper() {
		GameObject newspaperObject = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Newspaper/Popup Newspaper Transfer News");
		NewspaperPopup newspaper = newspaperObject.GetComponent<NewspaperPopup> ();
		newspaper.setData (UtilTime.GetCurrentTimestamp(), NewspaperPopup.NewsType.JoinClub);
		newspaper.addHide (new EventDelegate.Callback(gotoHome));
	}

	public void gotoHome() {
		SceneManager sceneManager = SceneManager.GetInstance();
		sceneManager.resetToSceneHome();
		sceneManager.gotoScene("1101 Club Screen", false);
	}

	/// <summary>
	/// A failed negotiation with the own club opens the failure view. For an offer, it goes back to
	/// the offer list, which leaves out offers whose negotiation failed.
	/// </summary>
	private void showFailureSummary() {
		if(mType == SCREEN_TYPE.OWN_CLUB) {
			screen.gotoNegotiationFailed();
		} else {
			screen.doOffer();
		}
	}
}
