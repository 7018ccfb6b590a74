/*
 * Drives a match's cutscenes: it fills 2D overlay labels and textures from match data, casts
 * lineup players into the roles of 3D sequences, and pauses a running sequence to show a card
 * cutscene. setUp must run first. It stores the controller, match data and end callback, and hooks
 * the finish handlers of the 2D, 3D and card sequencers. setShirtTexture must run before any 3D
 * scene. playScene tries the 2D table, then the 3D table, and calls the stored callback itself
 * when neither plays. currentCutscene and cardCutscene are the shared state: startCardSequence
 * pauses the first and plays the second, and endCardSequence resumes the first.
 */
using UnityEngine;
using System.Collections.Generic;

using WellFired;

using Newtonsoft.Json;

public class MatchScene : MonoBehaviour{
	/// <summary>
	/// Called by sequenceEnd when a 2D or 3D sequence finishes, and by playScene when no scene
	/// could be played.
	/// </summary>
	private EventDelegate.Callback sceneCallback;
	/// <summary>
	/// Set by playIntroScene and called by introSequenceEnd, whether the intro ends on its own or
	/// through skipIntro.
	/// </summary>
	private EventDelegate.Callback introCallback;

	public TextAsset cutscene2dList;
	public TextAsset cutscene2dData;

	public TextAsset cutscene3dList;
	public TextAsset cutscene3dConvert;
	public TextAsset cutscene3dBase;

	public UITextureSwitcherControl logoTexture;

	public GameObject root3D;
	public MatchScenePlayer[] object3D;
	public USSequencer[] sequence3DList;
	public GameObject[] offObject3D;
	public GameObject sequenceContainer3D;

	public GameObject root2D;
	public GameObject[] object2D;
	public USSequencer[] sequence2DList;
	public GameObject[] offObject2D;
	public GameObject sequenceContainer2D;

	public GameObject containerCard;
	public GameObject[] objectCard;
	public Transform[] cardHolder;

	public USSequencer[] sequenceCard;
	public GameObject sequenceContainerCard;

	/// <summary>
	/// Suffix letters for the card slots inside one row, so a row can hold at most six cards and
	/// InitFind works with no more than six objectCard entries.
	/// </summary>
	private string[] codeString = new string[]{"a","b","c","d","e","f"};

	[ContextMenu("InitFind")]
	public void InitFind(){
		// Row i of objectCard owns i+1 slots stored one after another from offset
		// GetTriangularValue(i), so the array is sized by that value for the row count;
		// cardDetails later uses the same layout.
		cardHolder = new Transform[UtilGeneral.GetTriangularValue(objectCard.Length)];
		
		for(int i=0;i<objectCard.Length;i++){
			int tri = UtilGeneral.GetTriangularValue(i);
			for(int j=0;j<=i;j++){
				// For i = 2 this looks up "Animation Card 3a", "3b" and "3c" under the third card
				// object; a missing child leaves a null slot.
				cardHolder[tri+j] = objectCard[i].transform.Find("Animation Card "+(i+1)+codeString[j]);
			}
		}
	}

	public USSequencer sequenceIntro;
	public UIButton buttonSkipIntro;
	public Camera camera3d;

	/// <summary>
	/// Hides both scene roots and all three sequence containers; the play methods later switch on
	/// only what each scene needs.
	/// </summary>
	public void prepareCutscene(){
		root2D.SetActive(false);
		root3D.SetActive(false);

		sequenceContainer2D.SetActive(false);
		sequenceContainer3D.SetActive(false);
		sequenceContainerCard.SetActive(false);
	}

	private MatchData data;
	private MatchController control;

	private SystemCard systemCard;

	private USSequencer currentCutscene;
	private USSequencer cardCutscene;
	/// <summary>
	/// Needs cardHolder already filled (InitFind), because one card view is created per slot here
	/// and cardDetails shares its indexing.
	/// </summary>
	public void setUp(MatchController controller, MatchData mData, EventDelegate.Callback callback) {
		control = controller;
		data = mData;
		sceneCallback = callback;

		// Parses the 2D and 3D cutscene tables once per match, together with data.sceneRandomCode;
		// playScene and both scene handlers look scenes up in this object.
		cutsceneData = new CutsceneData(
			cutscene3dList.text,
			cutscene3dBase.text,
			cutscene3dConvert.text,
			cutscene2dList.text,
			cutscene2dData.text,
			data.sceneRandomCode
		);

		Texture home = logoTexture.loadReplacementTexture(UtilClub.GetClubLogo(data.clubHome.clubId));
		Texture away = logoTexture.loadReplacementTexture(UtilClub.GetClubLogo(data.clubAway.clubId));

		//Update Players
		CutsceneModel mod = new CutsceneModel(home,away);
		// One shared model carrying both club logos is handed to every 3D player.
		foreach(MatchScenePlayer play in object3D){
			play.setModel(mod);
			play.prepareShirt();
		}

		// A finished 2D or 3D sequence hides everything and reports back through sceneCallback.
		foreach(USSequencer seq in sequence3DList){
			seq.PlaybackFinished = sequenceEnd;
		}

		foreach(USSequencer seq in sequence2DList){
			seq.PlaybackFinished = sequenceEnd;
		}

		// A finished card sequence resumes the paused main sequence instead of ending the scene.
		foreach(USSequencer seq in sequenceCard){
			seq.PlaybackFinished = endCardSequence;
		}

		systemCard = SystemCard.GetInstance();
		cardDetails = new SkillCardDetailMatch[cardHolder.Length];
		// Card views are built at half scale under each slot; the card setup later fills only the
		// slots of the row it shows.
		for(int i=0;i<cardHolder.Length;i++){
			cardDetails[i] = UtilGeneral.ShowPrefab("00 Prefab/Item/Block Item Card Match",cardHolder[i]).GetComponent<SkillCardDetailMatch>();
			cardDetails[i].transform.localScale = new Vector3(0.5f,0.5f,1);
		}
	}

	private UnityEngine.Texture[] shirtNumberHome;
	private UnityEngine.Texture[] shirtNumberAway;
	private UnityEngine.Texture[] shirtNameHome;
	private UnityEngine.Texture[] shirtNameAway;

	/// <summary>
	/// Expects four arrays in the order home numbers, away numbers, home names, away names, each
	/// indexed by lineup position as set3DPlayerVisual reads them.
	/// </summary>
	public void setShirtTexture(UnityEngine.Texture[][] textureData){
		shirtNumberHome = textureData[0];
		shirtNumberAway = textureData[1];
		shirtNameHome = textureData[2];
		shirtNameAway = textureData[3];
	}

	/// <summary>
	/// Test setup that uses fixed logos and routes finish events to the given delegate. It builds a
	/// stub match with two identical visuals per side and a no-op sceneCallback, and returns the
	/// three raw JSON tables for the caller to pick scenes from.
	/// </summary>
	public void setUpDebug(USSequencer.PlaybackDelegate onSequenceFinished, out List<BaseCutsceneData.Data2D> scene2DData, out List<BaseCutsceneData.BaseData3D> scene3DBase,out List<BaseCutsceneData.ConvertData3D> scene3DConvert) {
		Texture home = logoTexture.loadReplacementTexture("logo_TTR0001");
		Texture away = logoTexture.loadReplacementTexture("logo_TTR0002");

		//Update Players
		CutsceneModel mod = new CutsceneModel(home,away);
		foreach(MatchScenePlayer play in object3D){
			play.setModel(mod);
			play.prepareShirt();
		}

		for (int i = 0; i < sequence3DList.Length; i++) {
			sequence3DList[i].PlaybackFinished = onSequenceFinished;
		}
		for (int i = 0; i < sequence2DList.Length; i++) {
			sequence2DList[i].PlaybackFinished = onSequenceFinished;
		}

		data = new MatchData("","");
		data.homeVisual = new List<BaseMatchData.MatchPlayerVisual> ();
		data.awayVisual = new List<BaseMatchData.MatchPlayerVisual> ();

		BaseMatchData.MatchPlayerVisual vis = new BaseMatchData.MatchPlayerVisual ();
		data.homeVisual.Add (vis);
		data.homeVisual.Add (vis);
		data.awayVisual.Add (vis);
		data.awayVisual.Add (vis);

		sceneCallback = delegate {
		};
		scene2DData = JsonConvert.DeserializeObject<List<BaseCutsceneData.Data2D>>(cutscene2dData.text);
		scene3DBase = JsonConvert.DeserializeObject<List<BaseCutsceneData.BaseData3D>>(cutscene3dBase.text);
		scene3DConvert = JsonConvert.DeserializeObject<List<BaseCutsceneData.ConvertData3D>>(cutscene3dConvert.text);

	}

	/// <summary>
	/// Debug counterpart of the card and colour setup in setUp and handle3dScene; card views are
	/// created only if none exist yet.
	/// </summary>
	public void customizeDebug(string[] clubID,Color[] colorData,string[] cardList){
		systemCard = SystemCard.GetInstance();
		if(cardDetails == null){
			cardDetails = new SkillCardDetailMatch[cardHolder.Length];
			for(int i=0;i<cardHolder.Length;i++){
				cardDetails[i] = UtilGeneral.ShowPrefab("00 Prefab/Item/Block Item Card Match",cardHolder[i]).GetComponent<SkillCardDetailMatch>();
				cardDetails[i].transform.localScale = new Vector3(0.5f,0.5f,1);
			}
		}

		foreach(USSequencer seq in sequenceCard){
			seq.PlaybackFinished = endCardSequence;
		}

		// colorData order is home shirt, home shorts, away shirt, away shorts, so it needs four
		// entries.
		data.colorShirtHome = colorData [0];
		data.colorShortHome = colorData [1];
		data.colorShirtAway = colorData [2];
		data.colorShortAway = colorData [3];

		Texture home = logoTexture.loadReplacementTexture(UtilClub.GetClubLogo(clubID[0]));
		Texture away = logoTexture.loadReplacementTexture(UtilClub.GetClubLogo(clubID[1]));

		//Update Players
		CutsceneModel mod = new CutsceneModel(home,away);
		foreach(MatchScenePlayer play in object3D){
			play.setModel(mod);
		}

		// n cards pick sequenceCard[n-1] and show only objectCard[n-1]. For 3 cards, the three
		// slots of row 2 are filled, starting at GetTriangularValue(2). objectCard must have at
		// least six entries for the loop below.
		if(cardList.Length > 0){
			int vIdx = cardList.Length;
			int aIdx = vIdx-1;

			cardCutscene = sequenceCard[aIdx];

			for(int i=0;i<6;i++){
				if(i == aIdx){
					objectCard [i].SetActive (true);
				}else{
					objectCard [i].SetActive (false);
				}
			}

			int u = UtilGeneral.GetTriangularValue(aIdx);
			for(int i=0;i<cardList.Length;i++){
				BaseSystemCard card = systemCard.getCardById (cardList [i]);
				int idx = u+i;

				cardDetails [idx].setCard (card);
				cardDetails [idx].refresh ();
			}
		}else{
			// With no cards, startCardSequence does nothing for this scene.
			cardCutscene = null;
		}
	}

	/// <summary>
	/// Sets the sequence that startCardSequence pauses and endCardSequence resumes.
	/// </summary>
	public void customizeCutscene(USSequencer seq){
		currentCutscene = seq;
	}

	public void randomizeAvatar(){
		foreach(MatchScenePlayer play in object3D){
			BaseMatchData.MatchPlayerVisual vis = new BaseMatchData.MatchPlayerVisual();
			// Random.Range with integers excludes the upper bound, so head and skin colour fall in
			// 0–3, hair in 0–4 and hair colour in 0–11.
			vis.head = Random.Range(0,4);
			vis.skincolor = Random.Range(0,4);
			vis.hair = Random.Range(0,5);
			vis.haircolor = Random.Range(0,12);

			play.setVisual(vis);
		}
	}

	/// <summary>
	/// Looks in the home lineup first and reads the name at the same position in the parallel name
	/// list; an id found in neither lineup gives an empty string.
	/// </summary>
	public string getName(string userId){
		int idx = data.lineupHome.IndexOf(userId);
		if(idx >= 0){
			return data.matchNameHome [idx];
		}

		idx = data.lineupAway.IndexOf(userId);
		if(idx >= 0){
			return data.matchNameAway [idx];
		}

		return string.Empty;
	}

	/// <summary>
	/// playerIndex picks the 3D figure and pIdx the lineup position on the chosen side; the last
	/// argument is true only for positions 0 and 11. Shirt textures come from setShirtTexture,
	/// which must have run.
	/// </summary>
	public void set3DPlayerVisual(int playerIndex,int pIdx,bool isHome){
		if(isHome){
			object3D[playerIndex].setPlayer(
				data,
				data.homeVisual[pIdx],
				shirtNumberHome[pIdx],shirtNameHome[pIdx],true,
				(pIdx==0 || pIdx==11)
			);
		}else{
			object3D[playerIndex].setPlayer(
				data,
				data.awayVisual[pIdx],
				shirtNumberAway[pIdx],shirtNameAway[pIdx],false,
				(pIdx==0 || pIdx==11)
			);
		}
	}

	/// <summary>
	/// Both roots are hidden before the callback, so the caller may start the next scene from
	/// inside it. The containers are switched off before the callback too, so anything the
	/// callback enables there stays on.
	/// </summary>
	public void sequenceEnd(USSequencer sequence){
		Debug.Log("SEQUENCE ENDED: "+sequence.name);
		turnOff2DScene();
		turnOff3DScene();

		sequenceContainer2D.SetActive(false);
		sequenceContainer3D.SetActive(false);
		sequenceContainerCard.SetActive(false);

		sceneCallback ();
	}

	/// <summary>
	/// Mirrors sequenceEnd, but also hides the skip button and reports to the intro callback
	/// instead of sceneCallback.
	/// </summary>
	public void introSequenceEnd(USSequencer sequence){
		Debug.Log("INTRO SEQUENCE ENDED");
		turnOff2DScene();
		turnOff3DScene();
		buttonSkipIntro.gameObject.SetActive (false);

		sequenceContainer2D.SetActive(false);
		sequenceContainer3D.SetActive(false);
		sequenceContainerCard.SetActive(false);

		introCallback ();
	}

	public void turnOff2DScene(){
		root2D.SetActive(false);
	}

	public void turnOff3DScene(){
		root3D.SetActive(false);
	}

	/// <summary>
	/// Does nothing unless handle3dScene or customizeDebug left a card sequence pending;
	/// currentCutscene must be set, since it is paused here.
	/// </summary>
	public void startCardSequence(){
		if(cardCutscene != null){
			root2D.SetActive(true);
			containerCard.SetActive(true);
			currentCutscene.Pause();

			sequenceContainerCard.SetActive(true);

			// playCutscene rewinds to 0, so the card sequence always starts from the beginning.
			playCutscene(cardCutscene);
		}
	}

	public void endCardSequence(USSequencer sequence){
		containerCard.SetActive(false);
		// Clearing it means a second signal during the same main sequence does not replay the
		// cards.
		cardCutscene = null;
		// Play is called directly rather than through playCutscene, so the main sequence continues
		// from the paused point instead of restarting.
		currentCutscene.Play ();
	}

	/// <summary>
	/// The finish handler is attached here rather than in setUp, so the intro ends through
	/// introSequenceEnd and not sequenceEnd.
	/// </summary>
	public void playIntroScene(EventDelegate.Callback onFinished){
		introCallback = onFinished;

		sequenceIntro.PlaybackFinished = introSequenceEnd;
		root3D.SetActive(true);
		root2D.SetActive(true);

		buttonSkipIntro.gameObject.SetActive (true);

		// Without a round name the label shows only the competition name; otherwise both go into
		// the localized format.
		string round = UtilCompetition.GetCompRound(data.compDetail);
		if(string.IsNullOrEmpty(round)){
			round = data.compDetail.compFullname;
		}else{
			round = string.Format(Localization.Get("1012 Intro - Comp Display"), data.compDetail.compFullname, round);
		}

		// Each path is resolved under root2D by get2DTransform, with '|' separating child names.
		apply2dData(COMPONENT_TEXTURE, "Graphics Match Intro|Graphic Competition Logo", UtilCompetition.GetCompLogo(data.compDetail.compId));
		apply2dData(COMPONENT_LABEL, "Graphics Match Intro|Block Match Status|Label Club Away", round);

		apply2dData(COMPONENT_LABEL, "Graphics Match Intro|Block Club Home|Label Club Home", data.clubHome.clubName);
		apply2dData(COMPONENT_TEXTURE, "Graphics Match Intro|Block Club Home|Graphic Emblem Home", "logo_"+data.clubHome.clubId);

		apply2dData(COMPONENT_LABEL, "Graphics Match Intro|Block Club Away|Label Club Away", data.clubAway.clubName);
		apply2dData(COMPONENT_TEXTURE, "Graphics Match Intro|Block Club Away|Graphic Emblem Away", "logo_"+data.clubAway.clubId);

		apply2dData(COMPONENT_LABEL, "Graphics Match Intro|Block Club Formation Home|Label Club Home", data.clubHome.clubName);
		apply2dData(COMPONENT_TEXTURE, "Graphics Match Intro|Block Club Formation Home|Graphic Emblem Home", "logo_"+data.clubHome.clubId);

		apply2dData(COMPONENT_LABEL, "Graphics Match Intro|Block Club Formation Away|Label Club Away", data.clubAway.clubName);
		apply2dData(COMPONENT_TEXTURE, "Graphics Match Intro|Block Club Formation Away|Graphic Emblem Away", "logo_"+data.clubAway.clubId);

		Vector3[] HomeCoor = UtilCompetition.GetFormationPositionIntro(data.clubHome.formation);
		Vector3[] AwayCoor = UtilCompetition.GetFormationPositionIntro(data.clubAway.formation);

		// Lineup positions 0–10 are starters, placed at the formation's intro coordinates;
		// together with the loop below, each side's lists in data need at least 16 entries.
		for(int i=1;i<=11;i++){
			string container = "Graphics Match Intro|Formation Home Main Shirt|Avatar Intro Match "+i;
			apply2dData(COMPONENT_LABEL, container+"|Label Title", data.shirtNumberHome[i-1] + " " + data.matchNameHome[i-1]);

			Transform trans = get2DTransform(container);
			trans.localPosition = HomeCoor[i-1];
			trans.GetComponent<AvatarItem>().setAvatar(
				data.homeVisual[i - 1].head,
				data.homeVisual[i - 1].hair,
				data.homeVisual[i - 1].skincolor,
				data.homeVisual[i - 1].haircolor);

			container = "Graphics Match Intro|Formation Away Main Shirt|Avatar Intro Match "+i;
			apply2dData(COMPONENT_LABEL, container+"|Label Title", data.shirtNumberAway[i-1] + " " + data.matchNameAway[i-1]);

			trans = get2DTransform(container);
			trans.localPosition = AwayCoor[i-1];
			trans.GetComponent<AvatarItem>().setAvatar(
				data.awayVisual[i - 1].head,
				data.awayVisual[i - 1].hair,
				data.awayVisual[i - 1].skincolor,
				data.awayVisual[i - 1].haircolor);
		}

		// Positions 11–15 are substitutes and keep the positions they already have in the prefab;
		// only label and avatar change.
		for (int i = 12; i <= 16; i++) {
			string container = "Graphics Match Intro|Formation Home Subsitute Shirt|Avatar Intro Match "+i;
			apply2dData(COMPONENT_LABEL, container+"|Label Title", data.shirtNumberHome[i-1] + " " + data.matchNameHome[i-1]);

			Transform trans = get2DTransform(container);
			trans.GetComponent<AvatarItem>().setAvatar(
				data.homeVisual[i - 1].head,
				data.homeVisual[i - 1].hair,
				data.homeVisual[i - 1].skincolor,
				data.homeVisual[i - 1].haircolor);

			container = "Graphics Match Intro|Formation Away Subsitute Shirt|Avatar Intro Match "+i;
			apply2dData(COMPONENT_LABEL, container+"|Label Title", data.shirtNumberAway[i-1] + " " + data.matchNameAway[i-1]);

			trans = get2DTransform(container);
			trans.GetComponent<AvatarItem>().setAvatar(
				data.awayVisual[i - 1].head,
				data.awayVisual[i - 1].hair,
				data.awayVisual[i - 1].skincolor,
				data.awayVisual[i - 1].haircolor);
		}

		// Recording the intro as current is what lets skipIntro recognise it.
		currentCutscene = sequenceIntro;
		sequenceContainer3D.SetActive(true);
		playCutscene(currentCutscene);
	}

	/// <summary>
	/// Acts only while the intro is the current sequence, and ends it through the same
	/// introSequenceEnd path as a natural finish.
	/// </summary>
	public void skipIntro(){
		if (currentCutscene == sequenceIntro) {
			currentCutscene.Stop ();
			// Sets the 3D camera's viewport to full width and to the band from 15% to 85% of the
			// screen height.
			camera3d.rect = new Rect (0, 0.15f, 1, 0.7f);
			introSequenceEnd(currentCutscene);
		}
	}

	/// <summary>
	/// Tries the 2D table first; a 2D scene marked as a sub-scene returns false, so a 3D scene can
	/// then start on top of it. When neither handler plays anything, sceneCallback runs at once so
	/// the match flow is not left waiting.
	/// </summary>
	public void playScene(int sceneCode,System.String[] sceneData){
		if(cutsceneData.is2DScene(sceneCode) && handle2dScene(sceneCode,sceneData)){
			return;
		}

		if(cutsceneData.is3DScene(sceneCode) && handle3dScene(sceneCode,sceneData)){
			return;
		}

		sceneCallback ();
	}

	/// <summary>
	/// Walks the path one segment at a time from root2D: for "A|B" it finds A under root2D, then B
	/// under A. A missing segment gives null, and the next step or the caller then fails.
	/// </summary>
	private Transform get2DTransform(string treeString){
		Transform retval = root2D.transform;
		string[] treeSplit = treeString.Split(new char[]{'|'});
		for(int i=0,found=treeSplit.Length;i<found;i++){
			retval = retval.Find(treeSplit[i]);
		}
		return retval;
	}

	public const string COMPONENT_TEXTURE = "texture";
	public const string COMPONENT_SPRITE = "sprite";
	public const string COMPONENT_LABEL = "label";

	/// <summary>
	/// type must be one of the three COMPONENT constants, and any other value changes nothing; the
	/// target needs the matching component.
	/// </summary>
	private void apply2dData(string type,string treeString,string content){
		Transform trans = get2DTransform(treeString);

		switch(type){
		case COMPONENT_TEXTURE:
			trans.GetComponent<UITextureSwitcher>().loadTexture(content);
			break;

		case COMPONENT_SPRITE:
			trans.GetComponent<UISprite>().spriteName = content;
			break;

		case COMPONENT_LABEL:
			trans.GetComponent<UILabel>().text = content;
			break;
		}
	}

	/// <summary>
	/// Returns true only when a 2D scene was found and is not a sub-scene. A sequenceIndex of -1
	/// means the scene only changes labels and textures without starting a sequence.
	/// </summary>
	public bool handle2dScene(int sceneCode,string[] sceneData){
		BaseCutsceneData.Data2D scene2DData = null;
		cutsceneData.getData2D(sceneCode, sceneData, data, out scene2DData);
		Debug.Log("Handle 2D Scene ["+sceneCode+"]");
		if (scene2DData != null) {
			root2D.SetActive (true);
			// Each modification's content may be a '#' token, resolved against sceneData before it
			// is written.
			foreach(BaseCutsceneData.DataModify modifyData in scene2DData.dataModify){
				Debug.Log(modifyData.treeString);
				string content = getModifiedContent(modifyData.dataContent,modifyData,sceneData);
				apply2dData(modifyData.componentType,modifyData.treeString,content);
			}

			if(scene2DData.sequenceIndex != -1){
				currentCutscene = sequence2DList[scene2DData.sequenceIndex];
				sequenceContainer2D.SetActive(true);
				playCutscene(currentCutscene);
			}

			return !scene2DData.subScene;
		}
		return false;
	}

	/// <summary>
	/// Content must be non-empty, since its first character is read. Tokens read
	/// sceneData[mData.indexData] as a player id or as "HOME"/"AWAY". An unknown token, or content
	/// without '#', is returned unchanged.
	/// </summary>
	private string getModifiedContent(string content,BaseCutsceneData.DataModify mData,string[] sceneData){
		if(content.Substring(0, 1).Equals("#")){
			string useId;

			int home;
			int away;

			string homeAway;
			string teamId;

			switch(content){
			case "#playerName":
				useId = sceneData[mData.indexData];
				if(data.lineupHome.Contains(useId)){
					home = data.lineupHome.IndexOf(useId);
					return string.Format(Localization.Get("1012 Scene - Player Name"), UtilTextFormat.FormatNumber(data.shirtNumberHome[home]), data.matchNameHome[home]);
				}else if(data.lineupAway.Contains(useId)){
					away = data.lineupAway.IndexOf(useId);
					return string.Format(Localization.Get("1012 Scene - Player Name"), UtilTextFormat.FormatNumber(data.shirtNumberAway[away]), data.matchNameAway[away]);
				}
				return string.Empty;

			case "#playerClubLogo":
				useId = sceneData[mData.indexData];
				if(data.lineupHome.Contains(useId)){
					return UtilClub.GetClubLogo(data.clubHome.clubId);
				}else if(data.lineupAway.Contains(useId)){
					return UtilClub.GetClubLogo(data.clubAway.clubId);
				}
				return string.Empty;

			case "#playerNumber":
				useId = sceneData[mData.indexData];
				if(data.lineupHome.Contains(useId)){
					return UtilTextFormat.FormatNumber(data.shirtNumberHome[data.lineupHome.IndexOf(useId)]);
				}else if(data.lineupAway.Contains(useId)){
					return UtilTextFormat.FormatNumber(data.shirtNumberAway[data.lineupAway.IndexOf(useId)]);
				}
				return string.Empty;

			case "#score":
				homeAway = sceneData[mData.indexData];
				if(homeAway.Equals("HOME")){
					return UtilTextFormat.FormatNumber(getScore(0));
				}else if(homeAway.Equals("AWAY")){
					return UtilTextFormat.FormatNumber(getScore(1));
				}
				return string.Empty;

			// Score minus one: with a home score of 2, "HOME" gives the text for 1.
			case "#scoreMinus":
				homeAway = sceneData[mData.indexData];
				if(homeAway.Equals("HOME")){
					return UtilTextFormat.FormatNumber(getScore(0)-1);
				}else if(homeAway.Equals("AWAY")){
					return UtilTextFormat.FormatNumber(getScore(1)-1);
				}
				return string.Empty;

			// The opposing side's score, so "HOME" reads the away score.
			case "#scoreOpp":
				homeAway = sceneData[mData.indexData];
				if(homeAway.Equals("HOME")){
					return UtilTextFormat.FormatNumber(getScore(1));
				}else if(homeAway.Equals("AWAY")){
					return UtilTextFormat.FormatNumber(getScore(0));
				}
				return string.Empty;

			case "#scoreHome":
				return UtilTextFormat.FormatNumber(getScore(0));

			case "#scoreAway":
				return UtilTextFormat.FormatNumber(getScore(1));

			// Accepts either a side keyword or a player id, checking the keywords first.
			case "#clubName":
				teamId = sceneData[mData.indexData];
				if(teamId.Equals("HOME")){
					return data.clubHome.clubName;
				}else if(teamId.Equals("AWAY")){
					return data.clubAway.clubName;
				}else if(data.lineupHome.Contains(teamId)){
					return data.clubHome.clubName;
				}else if(data.lineupAway.Contains(teamId)){
					return data.clubAway.clubName;
				}
				return string.Empty;

			case "#clubLogo":
				teamId = sceneData[mData.indexData];
				if(teamId.Equals("HOME")){
					return UtilClub.GetClubLogo(data.clubHome.clubId);
				}else if(teamId.Equals("AWAY")){
					return UtilClub.GetClubLogo(data.clubAway.clubId);
				}else if(data.lineupHome.Contains(teamId)){
					return UtilClub.GetClubLogo(data.clubHome.clubId);
				}else if(data.lineupAway.Contains(teamId)){
					return UtilClub.GetClubLogo(data.clubAway.clubId);
				}
				return string.Empty;
			}
		}
		return content;
	}

	/// <summary>
	/// Index 0 is home and 1 is away in the controller's score array.
	/// </summary>
	private int getScore(int clubIndex){
		return control.getScore() [clubIndex];
	}

	private SkillCardDetailMatch[] cardDetails;
	private CutsceneData cutsceneData;

	/// <summary>
	/// Returns true only when a 3D sequence starts. getConvertData3D gives the side index, with -1
	/// meaning no match, and the convert entry names the base sequence whose player list is cast.
	/// </summary>
	public bool handle3dScene(int sceneCode,string[] sceneData){
		BaseCutsceneData.ConvertData3D convertData = null;
		BaseCutsceneData.BaseData3D baseData = null;

		int sideIndex = cutsceneData.getConvertData3D(sceneCode, sceneData, data, out convertData);

		if(convertData != null){
			baseData = cutsceneData.getSequenceData3D(convertData.sequenceIndex);
		}

		Debug.Log("Handle 3D Scene ["+sceneCode+"] | SIDE: "+sideIndex);

		if( sideIndex != -1 && convertData != null && baseData != null ) {
			root2D.SetActive(true);
			root3D.SetActive(true);

			// homeBool starts true for side 0. When the convert entry has a user data index, the
			// base player whose code matches the core role decides: playerSide 1 flips the side.
			bool homeBool = sideIndex == 0;
			if(convertData.userDataIndex != -1){
				string coreUser = convertData.getCoreRole ();

				foreach(BaseCutsceneData.PlayerData player in baseData.playerList){
					if(player.playerCode.Equals(coreUser)){
						if(player.playerSide == 1){
							homeBool = !homeBool;
						}
						break;
					}
				}
			}
		
			// Marks lineup positions already cast, so role picks do not reuse a position on a
			// side; 16 covers starters and substitutes.
			bool[] usableHome = new bool[16];
			bool[] usableAway = new bool[16];
			for (int i = 0; i < 16; i++) {
				usableHome [i] = true;
				usableAway [i] = true;
			}

			int sequenceIndex = baseData.sequenceIndex;
			List<string> sentCards = new List<string>();

			foreach(BaseCutsceneData.PlayerData player in baseData.playerList){
				string code = player.playerCode;
				string userId = string.Empty;

				// == binds tighter than ^, so this is homeBool == (playerSide == 0). With homeBool
				// true, side 0 plays for home and side 1 for away; a false homeBool swaps them.
				bool homePlayer = !(homeBool ^ player.playerSide == 0);
				int pIdx = -1;
				bool actorRole = false;

				// Loops at most twice. Actor and SELF codes look up one specific user, and only a
				// SELF missing from that side's lineup falls back to casting any "ST" player. An
				// actor that is not found leaves pIdx at -1 and exits.
				while (pIdx==-1) {
					if (code == "ACTOR_1" || code == "ACTOR_2" || code == "ACTOR_3" || code == "SELF") {
						//Get User ID from actor or SELF
						if (code != "SELF") {
							int actorIndex = convertData.getSceneDataIndex (code);
							userId = sceneData [actorIndex];
						}else{
							userId = data.userId;
						}
						if (homePlayer) {
							pIdx = data.lineupHome.IndexOf (userId);
							if (pIdx != -1) {
								usableHome [pIdx] = false;
							}
						} else {
							pIdx = data.lineupAway.IndexOf (userId);
							if (pIdx != -1) {
								usableAway [pIdx] = false;
							}
						}
						if(pIdx == -1 && code == "SELF"){
							code = "ST";
						}else{
							actorRole = true;
							break;
						}
					}else{
						if (homePlayer) {
							// Role codes are passed in lower case; the chosen position is marked
							// used and its user id is read from the lineup.
							pIdx = cutsceneData.getAvailablePlayer (data, code.ToLower (), usableHome, true);
							usableHome [pIdx] = false;
							userId = data.lineupHome [pIdx];
						} else {
							pIdx = cutsceneData.getAvailablePlayer (data, code.ToLower (), usableAway, false);
							usableAway [pIdx] = false;
							userId = data.lineupAway [pIdx];
						}
					}
				}

				// An unfound user logs the id and both lineups and returns false, so playScene
				// calls sceneCallback; the roots stay active and earlier players keep their
				// visuals.
				if(pIdx==-1){
					string ERR = "User ID NOT FOUND: "+userId;
					ERR += "\n"+JsonConvert.SerializeObject(data.lineupHome);
					ERR += "\n"+JsonConvert.SerializeObject(data.lineupAway);
					UtilError.LogMatch(UtilError.ERROR_MATCH_PROCESS,new System.Exception(ERR));
					return false;
				}

				//Card cutscene is triggered only for the user's own player
				if(actorRole && data.userId.Equals(userId) && baseData.stats.ContainsKey(code)){
					string[] cardsAll = null;
					List<string> statRequired = baseData.stats[code];
					if(homePlayer){
						cardsAll = data.homeVisual[pIdx].cards;
					}else{
						cardsAll = data.awayVisual[pIdx].cards;
					}

					// A card is added once if any one of the role's required stats is above zero
					// on it.
					foreach(string cardId in cardsAll){
						BaseStats cardStats = systemCard.getCardById(cardId).stats;
						foreach(string statType in statRequired){
							if(cardStats[statType] > 0){
								sentCards.Add(cardId);
								break;
							}
						}
					}
				}

				Debug.Log("Set Visual ["+pIdx+"]["+homePlayer+"]["+code+"]");
				set3DPlayerVisual(player.playerIndex,pIdx,homePlayer);
			}


			// Same row selection as customizeDebug: n matching cards pick sequenceCard[n-1],
			// objectCard[n-1] and the n slots from GetTriangularValue(n-1). The cards play only
			// when startCardSequence is called during the 3D sequence.
			if(sentCards.Count > 0){
				int vIdx = sentCards.Count;
				int aIdx = vIdx-1;

				cardCutscene = sequenceCard[aIdx];

				for(int i=0;i<6;i++){
					if(i == aIdx){
						objectCard [i].SetActive (true);
					}else{
						objectCard [i].SetActive (false);
					}
				}

				int u = UtilGeneral.GetTriangularValue(aIdx);
				for(int i=0;i<sentCards.Count;i++){
					BaseSystemCard card = systemCard.getCardById(sentCards[i]);
					int idx = u+i;

					cardDetails [idx].setCard (card);
					cardDetails [idx].refresh ();
				}
			}


			currentCutscene = sequence3DList[sequenceIndex];
			sequenceContainer3D.SetActive(true);
			playCutscene(currentCutscene);
			return true;
		}

		return false;
	}

	/// <summary>
	/// Rewinding first makes a sequencer reused from an earlier scene start from its beginning.
	/// </summary>
	private void playCutscene(USSequencer sequence){
		sequence.SetPlaybackTime (0);
		sequence.Play ();
	}

	/// <summary>
	/// Switches off every grandchild of root2D, two levels down, except those listed in
	/// offObject2D; the direct children and deeper objects stay as they are.
	/// </summary>
	public void disable2DObject(){
		List<GameObject> exceptList = new List<GameObject> (offObject2D);
		for(int i=0;i<root2D.transform.childCount;i++){
			Transform initChild = root2D.transform.GetChild (i);
			for(int j=0;j<initChild.childCount;j++){
				GameObject target = initChild.GetChild (j).gameObject;
				if(!exceptList.Contains(target)){
					target.SetActive (false);
				}
			}
		}
	}
}
