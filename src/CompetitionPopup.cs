/*
 * Drives three popups for the competition selected on the screen: its rules, its competition
 * prizes and its individual prizes. Awake registers each popup's object with the base multi-popup
 * control. Each show method first passes its popup to show, then reads the competition data from
 * the screen and fills the header and rows. The rules popup builds its format list at run time
 * from template rows, stacking them down a running y value. Each created object goes into the
 * popup's excessBlock so that refreshContent can destroy it next time. The prize popups reuse a
 * fixed set of rows, showing or hiding them.
 */
using UnityEngine;
using System.Collections.Generic;

public class CompetitionPopup : BaseMultiPopupControl
{
	public CompetitionScreen screen;
	
	// Prize Popup Component
	public CompetitionPopupPrize popupPrizeCompetition;
	public CompetitionPopupPrize popupPrizeIndividual;
	
	// Rules Popup Component
	public CompetitionPopupRules popupRules;
	
	
	// ------------------------------------------------------------------------
	
	
	private void Awake()
	{
		registerPopup(popupPrizeCompetition.gameObject);
		registerPopup(popupPrizeIndividual.gameObject);
		registerPopup(popupRules.gameObject);
	}

	/// <summary>
	/// Maps a prize type to its position in the player tab order, which is also its row index in
	/// the individual prize popup.
	/// </summary>
	public int getTopIndex(string type)
	{
		return UtilGeneral.GetArrayIndex(CompMenuPlayer.TAB_CATEGORY, type);
	}
	
	/// <summary>
	/// Clones the template row under the container at y = currY and fills both labels. Callers add
	/// the returned object to excessBlock so that it is destroyed on the next refresh.
	/// </summary>
	private GameObject setRulesContent(string leftText, string rightText, Transform container, CompItemRules blockContent, int currY)
	{
		CompItemRules item = UtilGeneral.ShowPrefab(blockContent.gameObject, container, new Vector3(0f, currY)).GetComponent<CompItemRules>();
		item.titleLabel.text = leftText;
		item.contentLabel.text = rightText;
		item.gameObject.SetActive(true);
		
		return item.gameObject;
	}
	
	/// <summary>
	/// Works like setRulesContent, but for a single title label.
	/// </summary>
	private GameObject setRulesTitle(string text, Transform container, UILabel blockContent, int currY)
	{
		UILabel item = UtilGeneral.ShowPrefab(blockContent.gameObject, container, new Vector3(0f, currY)).GetComponent<UILabel>();
		item.text = text;
		item.gameObject.SetActive(true);
		return item.gameObject;
	}
	
	public void showCompetitionRules()
	{
		show(popupRules.gameObject);
		
		// BASE DATA
		BaseCompetitionData selectedComp = screen.getSelectedCompData();

		// Destroys the rows built by the previous call before any new ones are added.
		popupRules.refreshContent();
		popupRules.compNameLabel.text = selectedComp.name;
		popupRules.compLogoTexture.loadTexture(UtilCompetition.GetCompLogo(selectedComp.compID));
		
		// COMPETITION RULES
		int currY = -24;
		
		// The else branch runs only when baseRule holds exactly one entry, "CompRound GStage", and
		// it shows a league layout. Every other case, including an empty baseRule, lists each
		// round. A group stage among several rounds gets the cup format text, and no group stage
		// gets the final format text.
		if(selectedComp.baseRule.Count > 1 || !selectedComp.baseRule.ContainsKey("CompRound GStage"))
		{
			if(selectedComp.baseRule.ContainsKey("CompRound GStage"))
			{
				popupRules.excessBlock.Add(setRulesContent(Localization.Get("1201 Rules Title - Format"), Localization.Get("1201 Rules Desc - Cup Format"), popupRules.contentContainer, popupRules.rulesContentBlock, currY)); 
				currY -= 22;
				popupRules.excessBlock.Add(setRulesContent(Localization.Get("1201 Rules Title - Bench"), Localization.Get("1201 Rules Desc - Bench"), popupRules.contentContainer, popupRules.rulesContentBlock, currY)); 
				currY -= 22;
			}
			else
			{
				popupRules.excessBlock.Add(setRulesContent(Localization.Get("1201 Rules Title - Format"), Localization.Get("1201 Rules Desc - Final Format"), popupRules.contentContainer, popupRules.rulesContentBlock, currY)); 
				currY -= 22;
				popupRules.excessBlock.Add(setRulesContent(Localization.Get("1201 Rules Title - Bench"), Localization.Get("1201 Rules Desc - Bench"), popupRules.contentContainer, popupRules.rulesContentBlock, currY)); 
				currY -= 22;
			}
			
			// An extra gap of 18 goes before the per-round blocks. It is added back after the loop
			// so the height ends at the last row.
			currY -= 18;
			
			// Each round adds a 30-unit title, two 22-unit rows and a last row plus gap of 40,
			// which is 114 in all. round.Value is the participant count.
			foreach(KeyValuePair<string, int> round in selectedComp.baseRule)
			{
				popupRules.excessBlock.Add(setRulesTitle(Localization.Get(round.Key), popupRules.contentContainer, popupRules.rulesTitleBlock, currY));
				currY -= 30;

				if(round.Key.Equals("CompRound GStage"))
				{
					popupRules.excessBlock.Add(setRulesContent(Localization.Get("1201 Rules Title - Format"), Localization.Get("1201 Rules Desc - Group Format"), popupRules.contentContainer, popupRules.rulesContentBlock, currY)); 
				}
				else
				{
					popupRules.excessBlock.Add(setRulesContent(Localization.Get("1201 Rules Title - Format"), Localization.Get("1201 Rules Desc - Final Format"), popupRules.contentContainer, popupRules.rulesContentBlock, currY)); 
				}
				currY -= 22;
				popupRules.excessBlock.Add(setRulesContent(Localization.Get("1201 Rules Title - Participant"), string.Format(Localization.Get("1201 Rules Desc - Participant"), UtilTextFormat.FormatNumber(round.Value)), popupRules.contentContainer, popupRules.rulesContentBlock, currY)); 
				currY -= 22;
				
				if(round.Key.Equals("CompRound GStage"))
				{
					popupRules.excessBlock.Add(setRulesContent(Localization.Get("1201 Rules Title - Points"), Localization.Get("1201 Rules Desc - Points"), popupRules.contentContainer, popupRules.rulesContentBlock, currY)); 
				}
				else
				{
					popupRules.excessBlock.Add(setRulesContent(Localization.Get("1201 Rules Title - Win"), Localization.Get("1201 Rules Desc - Win"), popupRules.contentContainer, popupRules.rulesContentBlock, currY)); 
				}
				
				currY -= 40;
			}
			
			currY += 18;
		}
		else
		{
			string promo = Localization.Get("1201 Rules Desc - None");
			string reg = Localization.Get("1201 Rules Desc - None");
			// A promotion or relegation count of zero shows the none text instead of a number.
			if(selectedComp.promotionCount > 0)
				promo = UtilTextFormat.FormatNumber(selectedComp.promotionCount);
			if(selectedComp.relegationCount > 0)
				reg = UtilTextFormat.FormatNumber(selectedComp.relegationCount);
			
			popupRules.excessBlock.Add(setRulesContent(Localization.Get("1201 Rules Title - Format"), Localization.Get("1201 Rules Desc - League Format"), popupRules.contentContainer, popupRules.rulesContentBlock, currY)); 
			currY -= 22;
			// In this branch the single group stage entry supplies the participant count.
			popupRules.excessBlock.Add(setRulesContent(Localization.Get("1201 Rules Title - Participant"), string.Format(Localization.Get("1201 Rules Desc - Participant"), UtilTextFormat.FormatNumber(selectedComp.baseRule["CompRound GStage"])), popupRules.contentContainer, popupRules.rulesContentBlock, currY)); 
			currY -= 22;
			popupRules.excessBlock.Add(setRulesContent(Localization.Get("1201 Rules Title - Points"), Localization.Get("1201 Rules Desc - Points"), popupRules.contentContainer, popupRules.rulesContentBlock, currY)); 
			currY -= 22;
			popupRules.excessBlock.Add(setRulesContent(Localization.Get("1201 Rules Title - Bench"), Localization.Get("1201 Rules Desc - Bench"), popupRules.contentContainer, popupRules.rulesContentBlock, currY)); 
			currY -= 22;
			popupRules.excessBlock.Add(setRulesContent(Localization.Get("1201 Rules Title - Promotion"), promo, popupRules.contentContainer, popupRules.rulesContentBlock, currY)); 
			currY -= 22;
			popupRules.excessBlock.Add(setRulesContent(Localization.Get("1201 Rules Title - Relegation"), reg, popupRules.contentContainer, popupRules.rulesContentBlock, currY)); 
			currY -= 22;
		}

		// The scroll content is at least 266 tall. The league layout ends at -24 - 6 * 22 = -156,
		// so it stays at 266. Two rounds end at -24 - 44 - 18 - 228 + 18 = -296, which gives 296.
		popupRules.contentWidget.height = Mathf.Max(266, -currY);
		popupRules.contentScroll.ResetPosition();
		
		// CUP QUALIFICATION
		if(selectedComp.cupQualification.Count > 0)
		{
			int index = 0;
			// Up to three fixed blocks are filled in list order, and the blocks after the last
			// entry are hidden.
			for(; index < selectedComp.cupQualification.Count; index++)
			{
				BaseCompetitionData.CompetitionQualification cupQualification = selectedComp.cupQualification[index];
				GameObject contentBlock = popupRules.contentBlock[index];
				UILabel contentLabel = popupRules.contentLabel[index];
				UILabel titleLabel = popupRules.titleLabel[index];
				
				string targetText = string.Empty;
				// With no target competition, only the localized round is shown. Otherwise the
				// text is the competition, then the round if there is one, then " Next Season"
				// when targetNext is set.
				if(string.IsNullOrEmpty(cupQualification.targetComp))
				{
					targetText = Localization.Get(cupQualification.targetRound);
				}
				else
				{
					if(string.IsNullOrEmpty(cupQualification.targetRound))
						targetText = cupQualification.targetComp;
					else
						targetText = cupQualification.targetComp + " " + Localization.Get(cupQualification.targetRound);
					
					if(cupQualification.targetNext)
					{
						targetText += " Next Season";
					}
				}
				
				titleLabel.text = targetText;
				
				// A null rank means the winner qualifies. A range of 1 to 20 is shown as "All",
				// and any other range goes through GetRankRange.
				if(cupQualification.rank == null)
				{
					contentLabel.text = Localization.Get("1201 State - Winner");
				}
				else if(cupQualification.rank[0] == 1 && cupQualification.rank[1] == 20)
				{
					contentLabel.text = "All";
				}
				else
				{
					contentLabel.text = UtilTextFormat.GetRankRange(cupQualification.rank);
				}
				
				contentBlock.SetActive(true);
			}
			
			for(; index < 3; index ++)
			{
				popupRules.contentBlock[index].SetActive(false); 
			}
			
			popupRules.noneBlock.SetActive(false);
		}
		else
		{
			// With no qualifications, all three blocks are hidden and the none block is shown.
			for(int index = 0; index < 3; index ++)
			{
				popupRules.contentBlock[index].SetActive(false); 
			}
			
			popupRules.noneBlock.SetActive(true);
		}
	}
	
	public void showCompetitionPrize()
	{
		show(popupPrizeCompetition.gameObject);
		
		// BASE DATA
		BaseCompetitionData selectedComp = screen.getSelectedCompData();
		System.Collections.Generic.List<BaseCompetitionData.CompetitionPrizeList> prizeList = selectedComp.prizeList;
		popupPrizeCompetition.compNameLabel.text = selectedComp.name;
		popupPrizeCompetition.compLogoTexture.loadTexture(UtilCompetition.GetCompLogo(selectedComp.compID));
		
		// COMPETITION PRIZE
		int index = 0;
		
		// Rows are filled in list order, one per prize entry, so the list must not be longer than
		// the popup's rows.
		foreach(BaseCompetitionData.CompetitionPrizeList prize in prizeList)
		{
			CompItemPrize comp = popupPrizeCompetition.prizeList[index++];
			
			comp.gameObject.SetActive(true);
			comp.positionLabel.text = UtilTextFormat.GetRankRange(prize.rankRange);
			
			// Each reward column appears only when it has something to show: cash and gold above
			// zero, or a non-empty token array. Only the first token is shown, and its item ID
			// picks the icon sprite.
			if(prize.prize.cash > 0)
			{
				comp.reward1Container.SetActive(true);
				comp.reward1Label.text = UtilTextFormat.FormatNumber(prize.prize.cash);
			}
			else
				comp.reward1Container.SetActive(false);
			
			if(prize.prize.gold > 0)
			{
				comp.reward2Container.SetActive(true);
				comp.reward2Label.text = UtilTextFormat.FormatNumber(prize.prize.gold);
			}
			else
				comp.reward2Container.SetActive(false);
			
			if(prize.prize.tokens != null && prize.prize.tokens.Length > 0)
			{
				comp.reward3Container.SetActive(true);
				comp.reward3Label.text = UtilTextFormat.FormatNumber(prize.prize.tokens[0].amount);
				comp.reward3Sprite.spriteName = "general_icon_token_" + prize.prize.tokens[0].itemId;
			}
			else
				comp.reward3Container.SetActive(false);
		}
		
		// HIDE OTHERS
		for(; index < popupPrizeCompetition.prizeCount; index ++)
		{
			// Rows after the last prize, up to prizeCount, are hidden so that rows filled for
			// another competition are not left showing.
			popupPrizeCompetition.prizeList[index].gameObject.SetActive(false); 
		}
	}
	
	public void showIndividualPrize()
	{
		// Unlike the competition prizes, rows here are picked by category rather than filled in
		// order.
		show(popupPrizeIndividual.gameObject);
		
		// BASE DATA
		BaseCompetitionData selectedComp = screen.getSelectedCompData();
		System.Collections.Generic.List<BaseCompetitionData.CompetitionBestPlayer> bestList = selectedComp.bestPlayer;
		popupPrizeIndividual.compNameLabel.text = selectedComp.name;
		popupPrizeIndividual.compLogoTexture.loadTexture(UtilCompetition.GetCompLogo(selectedComp.compID));
		
		// INDIVIDUAL PRIZE
		for(int index = 0; index < popupPrizeIndividual.prizeCount; index ++)
		{
			popupPrizeIndividual.prizeList[index].gameObject.SetActive(false); 
		}
		
		foreach(BaseCompetitionData.CompetitionBestPlayer best in bestList)
		{
			// Rows are placed by category index, and an unknown type gives an index from
			// GetArrayIndex that may not match a row. Rows for categories without a prize stay
			// hidden.
			CompItemPrize comp = popupPrizeIndividual.prizeList[getTopIndex(best.type)];
			
			comp.gameObject.SetActive(true);
			comp.positionLabel.text = Localization.Get("1201 Top Title - " + best.type);
			
			if(best.prize.cash > 0)
			{
				comp.reward1Container.SetActive(true);
				comp.reward1Label.text = UtilTextFormat.FormatNumber(best.prize.cash);
			}
			else
				comp.reward1Container.SetActive(false);
			
			if(best.prize.gold > 0)
			{
				comp.reward2Container.SetActive(true);
				comp.reward2Label.text = UtilTextFormat.FormatNumber(best.prize.gold);
			}
			else
				comp.reward2Container.SetActive(false);
			
			if(best.prize.tokens != null && best.prize.tokens.Length > 0)
			{
				comp.reward3Container.SetActive(true);
				comp.reward3Label.text = UtilTextFormat.FormatNumber(best.prize.tokens[0].amount);
				comp.reward3Sprite.spriteName = "general_icon_token_" + best.prize.tokens[0].itemId;
			}
			else
				comp.reward3Container.SetActive(false);
			
			comp.gameObject.SetActive(true);
		}
	}
}
