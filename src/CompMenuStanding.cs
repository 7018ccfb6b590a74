/*
 * Builds the league table of the selected competition, one row per club, and marks the champion
 * and the promoted and relegated places. refresh runs on enable: it sets the competition prizes on
 * the screen, clones rows from the first one as needed, and checks whether every club has played
 * matchTotal matches. If so, it takes the final places straight from rank. If not, it works out
 * which places can no longer change. It then fills each row at its club's rank, colours the user's
 * own club, hides spare rows, and maps row buttons to club IDs for showClub.
 */
using UnityEngine;
using System.Collections.Generic;

public class CompMenuStanding : MonoBehaviour
{
	public CompetitionScreen screen;
	public Transform standingContainer;
	public List<CompItemLeague> standingBlock;
	
	/// <summary>
	/// Maps each row button to its club ID. Each refresh rebuilds it, and showClub reads it.
	/// </summary>
	private Dictionary<UIButton, string> clubButton;
	
	// ======================================================================================== //
	// INITIALIZATION
	
	private void OnEnable()
	{
		this.GetComponent<SubMenuItem>().subMenuName = screen.compName;
		refresh();
	}
	
	//----------------------------------------------//
	// UI COMPONENT
	
	private void refresh()
	{
		screen.setCompPrize();
		
		// CLONE ITEM IF NECESSARY
		BaseCompetitionData selectedComp = screen.getSelectedCompData();
		int index = standingBlock.Count;
		// standingBlock[0] is the template. Rows are added until there is one per club and are
		// never removed.
		for(; index < selectedComp.clubStanding.Count; index++)
		{
			CompItemLeague newItem;
			newItem = UtilGeneral.ShowPrefab(standingBlock[0].gameObject, standingContainer).GetComponent<CompItemLeague>();
			standingBlock.Add(newItem);
		}
		
		// CHECK IF SUDDEN DEATH
		bool isSuddenDeath = true;
		// The flag stays true only if every club has played at least matchTotal matches, and also
		// when there are no clubs.
		foreach(KeyValuePair<string, BaseCompetitionData.GroupStanding> groupStanding in selectedComp.clubStanding)
		{
			if(groupStanding.Value.matchCount < selectedComp.matchTotal)
			{
				isSuddenDeath = false;
				break;
			}
		}
		
		// CHECK PROMOTION RELEGATION STATUS
		int clubCount = selectedComp.clubStanding.Count;
		bool isChampion = true;
		// Both arrays are indexed by zero-based rank, with 0 as the top club.
		bool[] isPromotion = new bool[clubCount];
		bool[] isRelegation = new bool[clubCount];
		
		if(isSuddenDeath)
		{
			// With every match played, the top promotionCount places and the bottom
			// relegationCount places are marked outright. For example, 8 clubs and 2 relegations
			// mark indices 7 and 6.
			for(index = 0; index < selectedComp.promotionCount; index ++)
			{
				isPromotion[index] = true;
			}
			
			for(index = 0; index < selectedComp.relegationCount; index ++)
			{
				isRelegation[clubCount - (1 + index)] = true;
			}
		}
		else
		{
			int[] maxPossiblePoint = new int[clubCount];
			int[] currentPoint = new int[clubCount];
			int bestRivalMaxPoint = 0;
			
			foreach(KeyValuePair<string, BaseCompetitionData.GroupStanding> groupStanding in selectedComp.clubStanding)
			{
				int rank = groupStanding.Value.rank;
				// Each remaining match is worth at most 3 points, so 18 points after 8 of 10
				// matches gives a maximum of 24.
				maxPossiblePoint[rank] = groupStanding.Value.point + ((selectedComp.matchTotal - groupStanding.Value.matchCount) * 3);
				currentPoint[rank] = groupStanding.Value.point;
				
				// Rank 0 is excluded so bestRivalMaxPoint is the best total any other club can still
				// reach.
				if(rank > 0 && maxPossiblePoint[rank] > bestRivalMaxPoint)
					bestRivalMaxPoint = maxPossiblePoint[rank];
			}
			
			// The leader is champion only when its current points are strictly above that value,
			// for example 25 against a best rival maximum of 24.
			isChampion = (currentPoint[0] > bestRivalMaxPoint);
			
			// A promotion place is settled when its current points beat the promotionCount-th best
			// maximum among all other clubs. With promotionCount 2 and other maxima of 30, 25 and
			// 20, the threshold is 25, so 26 points settles the place. The loop stops at the first
			// unsettled place, so no place below it gets marked.
			for(index = 0; index < selectedComp.promotionCount; index ++)
			{
				List<int> pointsToCompare = new List<int>();
				for(int i = 0; i < clubCount; i++)
				{
					if(i == index)
						continue;
					
					pointsToCompare.Add(maxPossiblePoint[i]);
				}
				
				pointsToCompare.Sort();
				pointsToCompare.Reverse();
				
				bool promotionSettled = (currentPoint[index] > pointsToCompare[selectedComp.promotionCount - 1]);
				if(promotionSettled)
				{
					isPromotion[index] = true;
				}
				else
				{
					break;
				}
			}
			
			// Relegation is checked from the bottom up. A place is settled when its maximum is
			// below the relegationCount-th lowest current total among the other clubs. With 6
			// clubs, relegationCount 2 and other totals of 20, 18, 15, 12 and 9, the threshold is
			// index 3, which is 12. A bottom club that can reach at most 11 is therefore
			// relegated. The first unsettled place stops the loop.
			for(index = 0; index < selectedComp.relegationCount; index ++)
			{
				int relegationIndex = clubCount - (index + 1);
				
				List<int> pointsToCompare = new List<int>();
				for(int i = 0; i < clubCount; i++)
				{
					if(i == relegationIndex)
						continue;
					
					pointsToCompare.Add(currentPoint[i]);
				}
				
				pointsToCompare.Sort();
				pointsToCompare.Reverse();
				
				bool relegationSettled = (maxPossiblePoint[relegationIndex] < pointsToCompare[pointsToCompare.Count - selectedComp.relegationCount]);
				if(relegationSettled)
				{
					isRelegation[relegationIndex] = true;
				}
				else
				{
					break;
				}
			}
		}
		
		clubButton = new Dictionary<UIButton, string>();
		// Used below to colour the user's own club name.
		string ownerClubID = UserSelf.GetInstance().clubDetails.clubID;
		
		// SET ITEM INFO
		foreach(KeyValuePair<string, BaseCompetitionData.GroupStanding> groupStanding in selectedComp.clubStanding)
		{
			// UPDATE ITEM
			index = groupStanding.Value.rank;
			
			// Rows are placed by the club's rank, not by dictionary order. rank must therefore be
			// a zero-based index below the row count.
			CompItemLeague currentItem = standingBlock[index];
			currentItem.transform.localPosition = new Vector3(0f, index * -50f, 0f);
			
			// RANK
			currentItem.positionLabel.text = UtilTextFormat.FormatNumber(index + 1);
			
			// CHANGED RANK
			if(groupStanding.Value.lastRank > index)
			{
				// lastRank is compared with the zero-based current rank, and a larger lastRank
				// means the club moved up.
				currentItem.standingSprite.gameObject.SetActive(true);
				currentItem.standingSprite.spriteName = "standing_icon_arrow_up_01";
			}		
			else if(groupStanding.Value.lastRank < index)
			{
				currentItem.standingSprite.gameObject.SetActive(true);
				currentItem.standingSprite.spriteName = "standing_icon_arrow_down_01";
			}
			else
			{
				currentItem.standingSprite.gameObject.SetActive(false);
			}
			
			// LOGO
			TextureSet logoTexture = UtilClub.GetClubLogo(groupStanding.Key);
			currentItem.logoTexture.loadTexture(logoTexture);
			
			// IS CHAMPION
			bool isMarked = false;
			Color[] color = null;
			string text = string.Empty;
			
			// Champion takes precedence over promotion and relegation. When the competition
			// promotes clubs, the champion also gets the promoted colour.
			if(index == 0 && isChampion != false)
			{
				isMarked = true;
				if(selectedComp.promotionCount > 0)
				{
					currentItem.infoSprite.spriteName = "competition_icon_standing_champion_promoted";
					color = UtilColor.GetInstance().colorPromoted;
				}
				else
				{
					currentItem.infoSprite.spriteName = "competition_icon_standing_champion";
				}
			}
			// IS PROMOTION
			else if(isPromotion[index] == true)
			{
				isMarked = true;
				currentItem.infoSprite.spriteName = "competition_icon_standing_promoted";
				color = UtilColor.GetInstance().colorPromoted;
			}
			// IS RELEGATION
			else if(isRelegation[index] == true)
			{
				isMarked = true;
				currentItem.infoSprite.spriteName = "competition_icon_standing_relegated";
				color = UtilColor.GetInstance().colorRelegated;
			}
			
			currentItem.infoSprite.gameObject.SetActive(isMarked);
			
			// Once all matches are played, a place listed in qualifiedData replaces the marker
			// colour and adds a label naming the competition it qualifies for.
			if(isSuddenDeath && selectedComp.qualifiedData.Length > index)
			{
				string compID = selectedComp.qualifiedData[index];
				color = UtilColor.GetInstance().getCompetitionColor(compID);
				text = Localization.Get(compID) + Localization.Get("1201 Standing - Cup");
			}
			
			// color[0] and color[1] tint the two marker sprites. color[2] is read only when there
			// is label text.
			if(color != null)
			{
				currentItem.markerBlock.SetActive(true);
				currentItem.marker1Sprite.color = color[0];
				currentItem.marker2Sprite.color = color[1];
				currentItem.markerLabel.text = text;
				if(!string.IsNullOrEmpty(text)) {
					currentItem.markerLabel.color = color[2];
				}
			}
			else
			{
				currentItem.markerBlock.SetActive(false);
			}
			
			// CLUB SHORT NAME
			currentItem.clubNameLabel.text = selectedComp.clubName[groupStanding.Key];
			
			// DETAIL INFORMATION
			currentItem.statMatchLabel.text = UtilTextFormat.FormatNumber(groupStanding.Value.matchCount);
			currentItem.statWinLabel.text = UtilTextFormat.FormatNumber(groupStanding.Value.win);
			currentItem.statDrawLabel.text = UtilTextFormat.FormatNumber(groupStanding.Value.draw);
			currentItem.statLoseLabel.text = UtilTextFormat.FormatNumber(groupStanding.Value.lose);
			currentItem.statGoalLabel.text = UtilTextFormat.FormatNumber(groupStanding.Value.goal);
			currentItem.statCncdLabel.text = UtilTextFormat.FormatNumber(groupStanding.Value.conceded);
			currentItem.statGDiffLabel.text = UtilTextFormat.FormatNumber(groupStanding.Value.goalDiff);
			currentItem.statPointLabel.text = UtilTextFormat.FormatNumber(groupStanding.Value.point);
			
			// SHOW ACTIVE
			currentItem.gameObject.SetActive(true);
			
			if(groupStanding.Key.Equals(ownerClubID))
			{
				currentItem.clubNameLabel.color = UtilColor.GetInstance().colorClubSelf;
			}
			else
			{
				currentItem.clubNameLabel.color = Color.white;
			}
			
			clubButton.Add(currentItem.itemButton, groupStanding.Key);
		}
		
		// HIDE UNUSED ITEM
		index = selectedComp.clubStanding.Count;
		// Rows beyond the club count are left over from earlier, larger tables and are hidden.
		for(; index < standingBlock.Count; index++)
		{
			standingBlock[index].gameObject.SetActive(false);
		}
		
		// RESET SCROLL POSITION
		standingContainer.parent.GetComponent<UIScrollView>().ResetPosition();
	}
	
	public void showClub()
	{
		// UIButton.current identifies the clicked row and is cleared once its club ID has been
		// looked up.
		string currentID = clubButton[UIButton.current];
		UIButton.current = null;
		UtilGeneral.OpenClubProfile(currentID);
	}
}
