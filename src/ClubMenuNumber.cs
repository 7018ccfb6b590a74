/*
 * Lets the player change their own shirt name and number and shows them on a 3D mannequin and a
 * jersey icon, next to a sortable list of club members. Awake attaches name and number meshes to
 * the mannequin and sets up input limits and validators. The first OnEnable dresses the model in
 * home colours and loads the stored shirt values, and refresh then rebuilds the list and the shirt
 * textures. Typed edits set change flags that Update commits once the field loses focus; each
 * commit checks the value, updates the footer's save/error notice and regenerates the textures.
 * setShirtNumberSelf sends the pending values and resets to stored data on success.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public class ClubMenuNumber : MonoBehaviour {
	/// <summary>
	/// Vertical spacing in pixels between cloned list rows.
	/// </summary>
	private const int ITEM_HEIGHT = 75;

	public ClubScreen screen;
	public MannequinModel modelPlayer;
	public GameObject extendBlock;

	public Transform itemContainer;
	public List<ClubItemNumber> itemList;
	public UILabel sortLabel;
	public UIButton profileButton;
	public UILabel nameLabel;
	public UILabel numberLabel;
	public UIInput nameInput;
	public UIInput numberInput;

	public ClubItemJersey shirtIconJersey;
	public UISprite successNameSprite;
	public UISprite successNumberSprite;

	//hidden variables
	[HideInInspector]
	public UILabel infoLabel;
	[HideInInspector]
	public UISprite infoBGSprite;
	//end

	UserSelf user;
	UtilSort.TYPE_SORT sortType;
	ClubAction action;
	bool isInit;

	/// <summary>
	/// Maps each pending texture request to the mesh that should receive its texture; entries are
	/// removed as textures arrive.
	/// </summary>
	Dictionary<UtilTextureLabel, SkinnedMeshRenderer> textureQueue;
	SkinnedMeshRenderer shirtNameMesh;
	SkinnedMeshRenderer shirtNumberMesh;

	string selectedMemberID;
	string selectedName;
	string selectedNumber;
	bool isNameChanged;
	bool isNumberChanged;
	bool isNumberValid;
	/// <summary>
	/// Remembers whether saving is allowed so that OnEnable can restore the footer's state.
	/// </summary>
	bool footerEnabled;
	UtilSort.TYPE_SORT[] sortAvailable;

	void Awake(){
		user = UserSelf.GetInstance();
		action = ClubAction.GetInstance();
		sortType = UtilSort.TYPE_SORT.SHIRT_NUMBER;
		sortAvailable = new UtilSort.TYPE_SORT[]{UtilSort.TYPE_SORT.SHIRT_NUMBER,
			UtilSort.TYPE_SORT.PLAYER_NAME, UtilSort.TYPE_SORT.REC_POS};

		textureQueue = new Dictionary<UtilTextureLabel, SkinnedMeshRenderer>();
		GameObject objShirtName = UtilGeneral.ShowPrefab("00 Prefab/3D Model/Shirt Name");
		GameObject objShirtNumber = UtilGeneral.ShowPrefab("00 Prefab/3D Model/Shirt Number");
		shirtNameMesh = modelPlayer.attachNewPart(objShirtName, modelPlayer.eqpAcc);
		shirtNumberMesh = modelPlayer.attachNewPart(objShirtNumber, modelPlayer.eqpAcc);
		modelPlayer.gameObject.SetActive(true);

		int playerNameLimit;
		// The shirt-name length limit comes from the PRO or amateur club config, depending on the
		// club type.
		if(UtilClub.GetClubType(user.clubData.clubID).Equals("PRO")){
			playerNameLimit = SystemConfig.GetInstance().config.confProClubs.shirtNameLimit;
		}else{
			playerNameLimit = SystemConfig.GetInstance().config.confAmtClubs.shirtNameLimit;
		}

		nameInput.characterLimit = playerNameLimit;
		nameInput.keyboardType = UIInput.KeyboardType.Default;
		nameInput.onValidate = validateName;
		EventDelegate.Set(nameInput.onSubmit, onNameInputChange);

		// Two digits at most; with validateNumber this allows 1 to 99.
		numberInput.characterLimit = 2;
		numberInput.keyboardType = UIInput.KeyboardType.NumberPad;
		numberInput.onValidate = validateNumber;
		EventDelegate.Set(numberInput.onSubmit, onNumberInputChange);

		nameLabel.text = Localization.Get("1101 Number - Shirt Name");
		numberLabel.text = Localization.Get("1101 Number - Shirt Number");
	}

	void OnEnable(){
		if(!isInit){
			modelPlayer.changeAvatar(user.avatar);

			Color colorShirt = UtilClub.GetJerseyColor(user.clubData.jerseyColors.home.shirts);
			modelPlayer.changeEquip("EQPA_match0001", "shirt");
			modelPlayer.eqpShirt.material.SetColor("_TintColorRAdd", colorShirt);

			Color colorShort = UtilClub.GetJerseyColor(user.clubData.jerseyColors.home.shorts);
			modelPlayer.changeEquip("EQPB_match0001", "shorts");
			modelPlayer.eqpShorts.material.SetColor("_TintColorRAdd", colorShort);

			modelPlayer.changeEquip("EQPC_match0001", "socks");
			modelPlayer.removeEquip("shoes");
			modelPlayer.removeEquip("head");
			modelPlayer.removeEquip("acc");
			modelPlayer.cycleAnimationCustom(2);

			// isInit is still false here, so adjustShirt returns early and only the data is reset;
			// refresh below builds the textures once isInit is set.
			revertShirt();
			isInit = true;
		}

		if(footerEnabled){
			screen.footer.enableAction();
		}else{
			screen.footer.disableAction();
		}
		extendBlock.gameObject.SetActive(true);
		modelPlayer.gameObject.SetActive(true);
		refresh();
	}

	void OnDisable(){
		// Footer content 1 is the save/error notice shown by adjustInfoText; it is hidden along
		// with the model while this menu is off.
		GameObject[] objectList = new GameObject[]{extendBlock.gameObject, modelPlayer.gameObject, screen.footer.getFooterContent(1)};
		foreach(GameObject obj in objectList){
			if(obj != null){
				obj.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Edits are committed when the field loses focus as well as on submit; the flags are cleared
	/// by the commit methods, so each edit is applied once.
	/// </summary>
	void Update(){
		if(isNameChanged && !nameInput.isSelected){
			onNameInputChange();
		}
		if(isNumberChanged && !numberInput.isSelected){
			onNumberInputChange();
		}
	}

	public void refresh(){
		adjustList();
		adjustShirt();
	}

	void adjustSort(){
		if(!isInit){
			return;
		}
		BaseClubData clubData = user.clubData;

		switch(sortType){
		case UtilSort.TYPE_SORT.PLAYER_NAME:
			sortLabel.text = Localization.Get("1101 Sort - Player Name");
			break;
		case UtilSort.TYPE_SORT.REC_POS:
			sortLabel.text = Localization.Get("1101 Sort - Rec Pos");
			break;
		case UtilSort.TYPE_SORT.SHIRT_NUMBER:
			sortLabel.text = Localization.Get("1101 Sort - Shirt Number");
			break;
		default:
			break; 
		}

		UtilSort.SortClubMember(clubData, sortType);
	}
	
	/// <summary>
	/// Rows are reused: existing rows are first unselected, extra rows are cloned from the first
	/// one, member data is written into the first numMembers rows, and any leftover rows are
	/// hidden.
	/// </summary>
	void adjustList(){
		if(!isInit){
			return;
		}
		adjustSort();
		profileButton.isEnabled = false;
		profileButton.GetComponent<UIButtonMulti>().UpdateColor(false, true);
		BaseClubData clubData = user.clubData;
		
		int i = 0;
		for(;i < itemList.Count; i++){
			// optionCanBeNone is turned on only briefly so that the toggle can be set to off; it
			// is turned off again right after.
			itemList[i].toggle.optionCanBeNone = true;
			itemList[i].toggle.value = false;
			itemList[i].toggle.optionCanBeNone = false;
		}
		ClubItemNumber item;
		// i starts at the current row count, so only missing rows are cloned; with 3 rows and 5
		// members, rows 3 and 4 are created at y = -225 and -300. itemList must hold at least one
		// row to clone from.
		for(;i < clubData.numMembers; i++){
			GameObject obj = UtilGeneral.ShowPrefab(itemList[0].gameObject, itemContainer, new Vector3(0f, -i * ITEM_HEIGHT, 0f));
			item = obj.GetComponent<ClubItemNumber>();
			itemList.Add(item);
		}

		BaseClubData.ClubJerseyColor colorHome = clubData.jerseyColors.home;
		for(i = 0;i < clubData.numMembers; i++){
			ClubItemNumber item2 = itemList[i];
			item2.gameObject.SetActive(true);
			string memberID = clubData.members[i];
			int shirtNumber = clubData.shirtNumbers[memberID];
			item2.setPlayerData(clubData.memberData[memberID], shirtNumber, colorHome);
			item2.refresh();
			// Keeps the previously selected member highlighted after a re-sort.
			if(memberID.Equals(selectedMemberID)){
				item2.toggle.value = true;
			}
		}

		for(;i < itemList.Count; i++){
			itemList[i].gameObject.SetActive(false);
		}
	}

	void adjustShirt(){
		if(!isInit){
			return ;
		}
		BaseClubData.ClubJerseyColor colorHome = user.clubData.jerseyColors.home;
		int noShirt;
		// The jersey icon changes only when selectedNumber parses as an integer.
		if(int.TryParse(selectedNumber, out noShirt)){
			shirtIconJersey.setJerseyData(colorHome.shirts, colorHome.number, noShirt);
			shirtIconJersey.refresh();
		}

		// Clearing drops earlier requests, so a late texture from them fails the ContainsKey check
		// in onTextureCreated and is ignored.
		textureQueue.Clear();
		UtilTextureLabel textureCreator;

		Color numberColor = UtilClub.GetJerseyColor(colorHome.number);
		textureCreator = UtilTextureLabel.CreateTextureLabel("00 Prefab/Texture Label/Texture Shirt Name", selectedName, numberColor, onTextureCreated);
		textureQueue.Add(textureCreator, shirtNameMesh);
		textureCreator = UtilTextureLabel.CreateTextureLabel("00 Prefab/Texture Label/Texture Shirt Number", selectedNumber, numberColor, onTextureCreated);
		textureQueue.Add(textureCreator, shirtNumberMesh);
	}

	void onTextureCreated(UtilTextureLabel creator, Texture texture){
		if(textureQueue.ContainsKey(creator)){
			textureQueue[creator].material.mainTexture = texture;
			textureQueue.Remove(creator);
		}
	}

	public void onItemSelect(){
		if(UIToggle.current.value){
			selectedMemberID = UIToggle.current.GetComponent<ClubItemNumber>().getPlayerData().userID;
			profileButton.isEnabled = true;
			profileButton.GetComponent<UIButtonMulti>().UpdateColor(true, true);
		}
	}

	/// <summary>
	/// Letters are accepted and turned into capitals (a lowercase letter minus 32 in ASCII); a
	/// space is accepted only when it is not at index 0 or 9 and does not follow another space. Any
	/// other character is rejected by returning '\0'.
	/// </summary>
	char validateName(string text, int charIndex, char addedChar){
		if(addedChar == ' '){
			switch(charIndex){
			case 0:
				break;
			case 9:
				break;
			default:
				if(text[charIndex - 1] != ' '){
					isNameChanged = true;
					return addedChar;
				} //double spaces not allowed
				break;
			}
		}else{
			if((addedChar >= 'A' && addedChar <= 'Z') || (addedChar >= 'a' && addedChar <= 'z')){
				if(addedChar >= 'a'){
					addedChar = (char)(addedChar - 32);
				}
				isNameChanged = true;
				return addedChar;
			}
		}
		return '\0';
	}

	char validateNumber(string text, int charIndex, char addedChar){
		if(addedChar >= '0' && addedChar <= '9'){
			// A leading zero is rejected, so "07" cannot be entered.
			if(charIndex == 0 && addedChar == '0'){
				//zero not allowed as a first
			}else{
				isNumberChanged = true;
				return addedChar;
			}
		}
		return '\0';
	}

	/// <summary>
	/// A trimmed name needs at least two characters and must differ from the current one to be
	/// applied; the input is cleared either way.
	/// </summary>
	void onNameInputChange(){
		string newName = nameInput.value.Trim();
		if(newName.Length > 1){
			if(!selectedName.Equals(newName)){
				selectedName = newName;
				adjustInfoText();
				adjustShirt();
			}
		}
		nameInput.value = string.Empty;
		nameLabel.text = Localization.Get("1101 Number - Shirt Name");
		isNameChanged = false;
	}

	void onNumberInputChange(){
		string newNumber = numberInput.value;
		if(newNumber.Length > 0){
			if(!selectedNumber.Equals(newNumber)){
				selectedNumber = newNumber;
				// Parsing cannot fail here, because the validator lets in only digits.
				int number = int.Parse(selectedNumber);
				isNumberValid = true;

				List<int> shirtNumberRange;
				if(UtilClub.GetClubType(user.clubData.clubID).Equals("PRO")){
					shirtNumberRange = SystemConfig.GetInstance().config.confProClubs.shirtNumbers;
				}else{
					shirtNumberRange = SystemConfig.GetInstance().config.confAmtClubs.shirtNumbers;
				}
				// Valid means within the configured inclusive range and not used by another
				// member; the player's own current number is allowed. With range [1, 99], 7 is
				// rejected if a teammate wears 7.
				isNumberValid = shirtNumberRange[0] <= number && number <= shirtNumberRange[1];
				if(isNumberValid){
					foreach(KeyValuePair<string, int> entry in user.clubData.shirtNumbers){
						if(!entry.Key.Equals(user.userID) && entry.Value == number){
							isNumberValid = false;
							break;
						}
					}
				}
				
				adjustInfoText();
				adjustShirt();
			}
		}
		numberInput.value = string.Empty;
		numberLabel.text = Localization.Get("1101 Number - Shirt Number");
		isNumberChanged = false;
	}

	void adjustInfoText(){
		screen.footer.getFooterContent(1).SetActive(true);
		UtilColor utilColor = UtilColor.GetInstance();
		
		if(isNumberValid){
			infoLabel.text = Localization.Get("1101 Number - Save");
			infoBGSprite.color = utilColor.colorNumberSave;
			footerEnabled = true;
			screen.footer.enableAction();
		}else{
			infoLabel.text = Localization.Get("1101 Number - Unavailable");
			infoBGSprite.color = utilColor.colorNumberError;
			footerEnabled = false;
			screen.footer.disableAction();
		}
	}

	/// <summary>
	/// Restores the shirt name and number from the stored user data and hides the save notice.
	/// </summary>
	public void revertShirt(){
		revertShirtData(true);
	}

	public void revertShirtData(bool refreshAsset){
		screen.footer.getFooterContent(1).SetActive(false);
		successNameSprite.gameObject.SetActive(false);
		successNumberSprite.gameObject.SetActive(false);
		
		// The stored name is shown in capitals, as typed names are.
		selectedName = user.nameShirt.ToUpper();
		selectedNumber = UtilTextFormat.FormatNumber(user.clubData.shirtNumbers[user.userID]);
		isNumberValid = true;
		footerEnabled = false;
		screen.footer.disableAction();
		// false is passed after a successful save, because the textures already show the saved
		// values.
		if(refreshAsset){
			adjustShirt();
		}
	}

	/// <summary>
	/// Moves to the next sort in sortAvailable, wrapping around: SHIRT_NUMBER, then PLAYER_NAME,
	/// then REC_POS, then back.
	/// </summary>
	public void sortItem(){
		int selectedIndex = UtilGeneral.GetArrayIndex<UtilSort.TYPE_SORT>(sortAvailable, sortType);
		int sortIndex = (selectedIndex + 1) % sortAvailable.Length;
		sortType = sortAvailable[sortIndex];
		adjustList();
	}

	public void viewPlayerDetail(){
		if(!string.IsNullOrEmpty(selectedMemberID)){
			UserDataGetter.GetInstance().viewOtherProfile(selectedMemberID);
		}
	}

	public void setShirtNumberSelf(){
		int noShirt = int.Parse(selectedNumber);
		string plname = selectedName;
		JObject ret = action.setShirtNumberSelf(noShirt, plname);
		string retError = (string)ret["error"];
		// "#0" is handled as success; any other code is shown as a localized error, and the
		// pending edits are kept.
		switch(retError){
		case "#0":
			revertShirtData(false);
			adjustList();
			break;
		default:
			GeneralPopup.ShowErrorLocalize("0000 Error - Title", retError, "0000 Confirmation - OK");
			break;
		}
	}
}
