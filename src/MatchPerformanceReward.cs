/*
 * Fills a post-match reward popup from a MatchData and a MatchResult. In the editor, InitFind
 * wires most of the label and sprite fields by walking a fixed child hierarchy, and
 * TransferUtilLocalizer registers the text labels. At runtime, Awake spawns a particle effect. The
 * caller then invokes either setData, for the full cash, experience and fame breakdown, or
 * setDataIntro, for an intro match that shows the same performance counts with zeroed or "None"
 * rewards. Both methods append the caller's onClose to the accept button's tween, so the callback
 * runs once the closing tween finishes.
 */
using UnityEngine;

public class MatchPerformanceReward: MonoBehaviour {
	/// <summary>
	/// The perf* widgets show the raw match counts from MatchResult (goals, assists, tackles,
	/// saves, rating, clean sheet, MoM); the cash* labels below show the bonus paid for each of
	/// those categories.
	/// </summary>
	public UILabel perfGoalLabel;
	public UILabel perfAssistLabel;
	public UILabel perfTackleLabel;
	public UILabel perfSaveLabel;
	public UILabel perfRatingLabel;
	public UISprite perfCSheetSprite;
	public UISprite perfMomSprite;
	public UILabel cashGoalLabel;
	public UILabel cashAssistLabel;
	public UILabel cashTackleLabel;
	public UILabel cashSaveLabel;
	public UILabel cashRatingLabel;
	public UILabel cashCSheetLabel;
	public UILabel cashMomLabel;
	public UILabel cashRewardLabel;
	/// <summary>
	/// Totals for the whole match; both setData and setDataIntro overwrite them on every call.
	/// </summary>
	public UILabel expRewardLabel;
	public UILabel fameRewardLabel;
	public UILabel deliveryTimeLabel;
	public UILabel expirationTimeLabel;
	public UILabel prizeCaseTitleLabel;
	public UILabel prizeDetailTitleLabel;
	public UILabel performanceRewardTitleLabel;
	/// <summary>
	/// setData shows matchRewardContainer and hides introMatchContainer; setDataIntro does the
	/// reverse.
	/// </summary>
	public GameObject matchRewardContainer;
	public GameObject introMatchContainer;
	public UILabel introDetailTitleLabel;
	/// <summary>
	/// Each setData or setDataIntro call adds its onClose to this tween's onFinished list.
	/// </summary>
	public UIPlayTween closePopupTween;
	
	/// <summary>
	/// InitFind points this at the "Content 2" node. Only setDataIntro hides it, and setData never
	/// turns it back on.
	/// </summary>
	public GameObject contentReward;
	
	
	/// <summary>
	/// Runs from the Inspector's context menu. Each Find in the chain returns null if a node is
	/// renamed or moved, and the next call then throws. Fields not assigned here (the totals, time
	/// and title labels, both containers and introDetailTitleLabel) must be set in the Inspector.
	/// </summary>
	[ContextMenu("InitFind")]
	public void InitFind() {
		Transform performanceTransform = transform.Find("Content Performance Rewards").Find("Content").Find ("Content 1").Find("Block My Performance").Find("Container Label");
		
		perfGoalLabel = performanceTransform.Find("Content 1 - Goals").GetComponent<UILabel>();
		perfAssistLabel = performanceTransform.Find("Content 2 - Assist").GetComponent<UILabel>();
		perfTackleLabel = performanceTransform.Find("Content 3 - Tackles").GetComponent<UILabel>();
		perfSaveLabel = performanceTransform.Find("Content 4 - Saves").GetComponent<UILabel>();
		perfRatingLabel = performanceTransform.Find("Content 5 - Rating").GetComponent<UILabel>();
		perfCSheetSprite = performanceTransform.Find("Content 6 - Clean Sheet").GetComponent<UISprite>();
		perfMomSprite = performanceTransform.Find("Content 7 - MoM").GetComponent<UISprite>();
		
		// The cash labels sit in a sibling container of "Block My Performance", under the same
		// "Content 1" node.
		Transform containerCash = transform.Find("Content Performance Rewards").Find("Content").Find ("Content 1").Find("Container Label Cash Reward");
		cashGoalLabel = containerCash.Find("Label Content 1 - Goals").GetComponent<UILabel>();
		cashAssistLabel = containerCash.Find("Label Content 2 - Assist").GetComponent<UILabel>();
		cashTackleLabel = containerCash.Find("Label Content 3 - Tackles").GetComponent<UILabel>();
		cashSaveLabel = containerCash.Find("Label Content 4 - Saves").GetComponent<UILabel>();
		cashRatingLabel = containerCash.Find("Label Content 5 - Rating").GetComponent<UILabel>();
		cashCSheetLabel = containerCash.Find("Label Content 6 - Clean Sheet").GetComponent<UILabel>();
		cashMomLabel = containerCash.Find("Label Content 7 - MoM").GetComponent<UILabel>();
		
		Transform content2Transform = transform.Find("Content Performance Rewards").Find("Content").Find ("Content 2");
		
		// The accept button hangs directly under "Content Performance Rewards", not under
		// "Content".
		closePopupTween = transform.Find("Content Performance Rewards").Find("Button Accept").GetComponent<UIPlayTween>();
		
		contentReward = content2Transform.gameObject;
	}
	
	/// <summary>
	/// Registers 16 labels. The sprites, expirationTimeLabel and the title labels are not passed
	/// here.
	/// </summary>
	[ContextMenu("Transfer to UtilLocalizer")]
	public void TransferUtilLocalizer() {
		perfGoalLabel.registerToUtilLocalizer(false);
		perfAssistLabel.registerToUtilLocalizer(false);
		perfTackleLabel.registerToUtilLocalizer(false);
		perfSaveLabel.registerToUtilLocalizer(false);
		perfRatingLabel.registerToUtilLocalizer(false);
		
		cashGoalLabel.registerToUtilLocalizer(false);
		cashAssistLabel.registerToUtilLocalizer(false);
		cashTackleLabel.registerToUtilLocalizer(false);
		cashSaveLabel.registerToUtilLocalizer(false);
		cashRatingLabel.registerToUtilLocalizer(false);
		cashCSheetLabel.registerToUtilLocalizer(false);
		cashMomLabel.registerToUtilLocalizer(false);
		
		cashRewardLabel.registerToUtilLocalizer(false);
		expRewardLabel.registerToUtilLocalizer(false);
		fameRewardLabel.registerToUtilLocalizer(false);
		deliveryTimeLabel.registerToUtilLocalizer(false);
	}
	
	/// <summary>
	/// Spawns the popup particle prefab under this transform, once per instance.
	/// </summary>
	void Awake(){
		UtilGeneral.ShowPrefabParticle3D("00 Prefab/Vfx_Particles/Vfx_popupreward_particle",transform);
	}
	
	/// <summary>
	/// Precondition: every wired field is non-null.
	/// </summary>
	public void setData(MatchData data, MatchResult matchResult, EventDelegate.Callback onClose) {
		introMatchContainer.SetActive(false);
		matchRewardContainer.SetActive(true);
		// Counts are cast to long for the integer FormatNumber overload. Rating uses the object
		// overload with the "n1" format string.
		perfGoalLabel.text = UtilTextFormat.FormatNumber((long)matchResult.goalCount);
		perfAssistLabel.text = UtilTextFormat.FormatNumber((long)matchResult.assistCount);
		perfTackleLabel.text = UtilTextFormat.FormatNumber((long)matchResult.tackleCount);
		perfSaveLabel.text = UtilTextFormat.FormatNumber((long)matchResult.saveCount);
		perfRatingLabel.text = UtilTextFormat.FormatNumber((object)matchResult.rating, "n1");
		// The gradient colours come from UtilCompetition, which receives both the rating and the
		// match data.
		perfRatingLabel.gradientTop = UtilCompetition.GetRatingColorGrTop(matchResult.rating, data);
		perfRatingLabel.gradientBottom = UtilCompetition.GetRatingColorGrBtm(matchResult.rating, data);
		// A true flag shows the ticked checklist sprite; a false flag shows the empty box.
		perfCSheetSprite.spriteName = matchResult.cleanSheet ? "general_icon_cheklist_true_01" : "general_icon_checklist_empty";
		perfMomSprite.spriteName = matchResult.mom ? "general_icon_cheklist_true_01" : "general_icon_checklist_empty";
		
		// A positive amount is shown as a formatted number. Zero or a negative amount shows the
		// localized "None" text, so cashGoal 0 reads as None, not "0".
		cashGoalLabel.text = matchResult.cashGoal > 0 ? UtilTextFormat.FormatNumber((long)matchResult.cashGoal) : Localization.Get("0000 General - None");
		cashAssistLabel.text = matchResult.cashAssist > 0 ? UtilTextFormat.FormatNumber((long)matchResult.cashAssist) : Localization.Get("0000 General - None");
		cashTackleLabel.text = matchResult.cashTackle > 0 ? UtilTextFormat.FormatNumber((long)matchResult.cashTackle) : Localization.Get("0000 General - None");
		cashSaveLabel.text = matchResult.cashSave > 0 ? UtilTextFormat.FormatNumber((long)matchResult.cashSave) : Localization.Get("0000 General - None");
		cashRatingLabel.text = matchResult.cashRating > 0 ? UtilTextFormat.FormatNumber((long)matchResult.cashRating) : Localization.Get("0000 General - None");
		cashCSheetLabel.text = matchResult.cashCSheet > 0 ? UtilTextFormat.FormatNumber((long)matchResult.cashCSheet) : Localization.Get("0000 General - None");
		cashMomLabel.text = matchResult.cashMom > 0 ? UtilTextFormat.FormatNumber((long)matchResult.cashMom) : Localization.Get("0000 General - None");
		
		cashRewardLabel.text = matchResult.cashTotal > 0 ? UtilTextFormat.FormatNumber((long)matchResult.cashTotal) : Localization.Get("0000 General - None");
		expRewardLabel.text = matchResult.expTotal > 0 ? UtilTextFormat.FormatNumber((long)matchResult.expTotal) : Localization.Get("0000 General - None");
		fameRewardLabel.text = matchResult.fameTotal > 0 ? UtilTextFormat.FormatNumber((long)matchResult.fameTotal) : Localization.Get("0000 General - None");
		
		// Both time labels insert a full local timestamp into a localized template.
		deliveryTimeLabel.text = string.Format(Localization.Get("1012 Performance - Gift Reward Info"), UtilTime.GetFormattedLocalTime(data.rewardTime, UtilTime.TimeFormat.TIMESTAMP_FULL));
		// The expiry is rewardTime plus three times UtilTime.ONE_DAY_SECS, in int arithmetic, so
		// it shares rewardTime's units.
		int expireTime = data.rewardTime + 3 * UtilTime.ONE_DAY_SECS;
		expirationTimeLabel.text = string.Format(Localization.Get("1012 Performance - Expiration Gift Info"), UtilTime.GetFormattedLocalTime(expireTime, UtilTime.TimeFormat.TIMESTAMP_FULL));
		
		// The titles are rewritten here because setDataIntro replaces them with intro variants.
		prizeCaseTitleLabel.text = Localization.Get("1014 Overview - Prize Title");
		prizeDetailTitleLabel.text = Localization.Get("1012 Performance - Prize Details Title");
		performanceRewardTitleLabel.text = Localization.Get("1014 Overview - Performance Bonus");

		EventDelegate.Add(closePopupTween.onFinished,onClose);
	}
	
	/// <summary>
	/// Same performance block as setData, except that the MoM sprite is always shown ticked,
	/// whatever matchResult.mom holds.
	/// </summary>
	public void setDataIntro(MatchData data, MatchResult matchResult, EventDelegate.Callback onClose) {
		introMatchContainer.SetActive(true);
		matchRewardContainer.SetActive(false);
		
		perfGoalLabel.text = UtilTextFormat.FormatNumber((long)matchResult.goalCount);
		perfAssistLabel.text = UtilTextFormat.FormatNumber((long)matchResult.assistCount);
		perfTackleLabel.text = UtilTextFormat.FormatNumber((long)matchResult.tackleCount);
		perfSaveLabel.text = UtilTextFormat.FormatNumber((long)matchResult.saveCount);
		perfRatingLabel.text = UtilTextFormat.FormatNumber((object)matchResult.rating, "n1");
		perfRatingLabel.gradientTop = UtilCompetition.GetRatingColorGrTop(matchResult.rating, data);
		perfRatingLabel.gradientBottom = UtilCompetition.GetRatingColorGrBtm(matchResult.rating, data);
		perfCSheetSprite.spriteName = matchResult.cleanSheet ? "general_icon_cheklist_true_01" : "general_icon_checklist_empty";
		perfMomSprite.spriteName = "general_icon_cheklist_true_01" ;
		
		// A category the player scored in shows a formatted zero; one they did not shows "None".
		// For example, goalCount 2 gives a zero amount and goalCount 0 gives None.
		cashGoalLabel.text = matchResult.goalCount > 0 ? UtilTextFormat.FormatNumber(0L) : Localization.Get("0000 General - None");
		cashAssistLabel.text = matchResult.assistCount > 0 ? UtilTextFormat.FormatNumber(0L) : Localization.Get("0000 General - None");
		cashTackleLabel.text = matchResult.tackleCount > 0 ? UtilTextFormat.FormatNumber(0L) : Localization.Get("0000 General - None");
		cashSaveLabel.text = matchResult.saveCount > 0 ? UtilTextFormat.FormatNumber(0L) : Localization.Get("0000 General - None");
		
		cashCSheetLabel.text = matchResult.cleanSheet ? UtilTextFormat.FormatNumber(0L) : Localization.Get("0000 General - None");
		// Rating and MoM always show a formatted zero, with no condition.
		cashRatingLabel.text =  UtilTextFormat.FormatNumber(0L);
		cashMomLabel.text = UtilTextFormat.FormatNumber(0L);
		
		// There is no reward here, so the totals and both time labels read "None" and the reward
		// block is hidden.
		cashRewardLabel.text = Localization.Get("0000 General - None");
		expRewardLabel.text = Localization.Get("0000 General - None");
		fameRewardLabel.text = Localization.Get("0000 General - None");
		
		contentReward.SetActive(false);
		
		deliveryTimeLabel.text = Localization.Get("0000 General - None");
		expirationTimeLabel.text = Localization.Get("0000 General - None");
		
		
		prizeCaseTitleLabel.text = Localization.Get("1014 Overview - Prize Title Intro");
		prizeDetailTitleLabel.text = Localization.Get("1012 Performance - Prize Details Title Intro");
		performanceRewardTitleLabel.text = Localization.Get("1014 Overview - Your Performance");
		// introDetailTitleLabel is written only in this method.
		introDetailTitleLabel.text = Localization.Get("1014 Overview - Your Performance Detail");
		
		
		EventDelegate.Add(closePopupTween.onFinished,onClose);
	}
}
