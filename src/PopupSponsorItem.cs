/*
 * Renders one sponsor entry, either as a sponsor the player already has (gifts left and cooldown)
 * or as an available sponsor (claim limit and cost). Both entry points store the data first, then
 * call setStaticData, then the mode-specific filler, which all read sponsorData. setStaticData
 * spawns a reward block, labels the reward total, clones rank stars, and loads the logo,
 * background and tint.
 */
using UnityEngine;

public class PopupSponsorItem : MonoBehaviour
{
	/// <summary>
	/// Set by both public entry points before any label is filled; the private fillers use it
	/// without a null check.
	/// </summary>
	public BaseSponsorData sponsorData;
	
	public PopUpSponsorMenu sponsorMenu;
	public GameObject containerReward;
	public UITextureSwitcher logoTexture;
	public UILabel sponsorNameLabel;
	public UILabel giftsLeftLabel;
	public UILabel infoLabel;
	public UILabel fameLabel;
	public UILabel rewardQuantityLabel;
	public UILabel timeLeftLabel;
	
	// Visual improvement
	public GameObject rankStarBlock;
	public GameObject star;
	public UITextureSwitcher backgroundLogoTexture;
	public UISprite overlaySprite;
	
	public void setMySponsor(BaseSponsorData data, int claimRemain, int cooldownRemain)
	{
		sponsorData = data;
		
		setStaticData();
		setDynamicData(claimRemain, cooldownRemain);
	}
	
	public void setAvailSponsorData(BaseSponsorData data)
	{
		sponsorData = data;
		
		setStaticData();
		setStaticAvailData();
	}
	
	private void setDynamicData(int claimRemain, int cooldownRemain)
	{
		// A negative claimRemain shows "None" in the gift text; zero and above print the number.
		if (claimRemain < 0)
		{
			giftsLeftLabel.text = string.Format(Localization.Get("0201 Sponsor - Gift Left"), Localization.Get("0000 General - None"));
		}
		else
		{
			giftsLeftLabel.text = string.Format(Localization.Get("0201 Sponsor - Gift Left"), UtilTextFormat.FormatNumber(claimRemain));
		}
		
		// A cooldown of zero or less shows the cooldown-zero text instead of a formatted hours and
		// minutes time.
		if (cooldownRemain > 0)
		{
			timeLeftLabel.text = string.Format(Localization.Get("0201 Sponsor - Cooldown Title"), UtilTime.GetFormattedTimeLeft(cooldownRemain, UtilTime.TimeFormat.TIMELEFT_HOURMINUTE));
		}
		else
		{
			timeLeftLabel.text = Localization.Get("0201 Sponsor - Cooldown Zero");
		}
	}
	
	private void setStaticData()
	{
		sponsorNameLabel.text = sponsorData.name;
		infoLabel.text = string.Format(Localization.Get("0201 Sponsor - Gift Cooldown"), sponsorData.cooldown);
		
		// If the reward type matches no case below, the block is never given goods and the total
		// shows 0.
		int rewardQuantity = 0;
		
		string rewardType = UtilReward.GetRewardType(sponsorData.rewards);
		// Each call instantiates a new block under containerReward.
		GameObject block = UtilGeneral.ShowPrefab("00 Prefab/Item/Block Item Consumables", containerReward.transform);
		GoodsDetailMedium goodBlock = block.GetComponent<GoodsDetailMedium>();
		
		// For token and consumable check on [0] slot because for now there are no more case
		// where there are 2 or more reward for both sponsor and regeneration
		switch (rewardType)
		{
			case "exp":
				rewardQuantity = sponsorData.rewards.exp;
				goodBlock.setGoods(GoodsDetailMedium.GOODS_TYPE.EXP);
				goodBlock.refresh();
				goodBlock.disableAction();
				break;
			
			case "cash":
				rewardQuantity = sponsorData.rewards.cash;
				goodBlock.setGoods(GoodsDetailMedium.GOODS_TYPE.CASH);
				goodBlock.refresh();
				goodBlock.disableAction();
				break;
				
			case "gold":
				rewardQuantity = sponsorData.rewards.gold;
				goodBlock.setGoods(GoodsDetailMedium.GOODS_TYPE.GOLD);
				goodBlock.refresh();
				goodBlock.disableAction();
				break;
				
			// Reputation maps to the FAME goods type and, unlike the other cases, keeps its action
			// enabled.
			case "reputation":
				rewardQuantity = sponsorData.rewards.reputation;
				goodBlock.setGoods(GoodsDetailMedium.GOODS_TYPE.FAME);
				goodBlock.refresh();
				break;
				
			case "tokens":
				rewardQuantity = sponsorData.rewards.tokens[0].amount;
				BaseSystemToken token = SystemToken.GetInstance().getKeyById(sponsorData.rewards.tokens[0].itemId);
				goodBlock.setGoods(token);
				goodBlock.refresh();
				goodBlock.disableAction();
				break;
				
			case "consumables":
				rewardQuantity = sponsorData.rewards.consumables[0].amount;
				BaseSystemConsumable consumable = SystemConsumable.GetInstance().getConsumableById(sponsorData.rewards.consumables[0].itemId);
				goodBlock.setGoods(consumable);
				goodBlock.refresh();
				goodBlock.disableAction();
				break;
		}
		
		rewardQuantityLabel.text = string.Format(Localization.Get("0201 Sponsor - Total Reward"),
            UtilTextFormat.FormatNumber(rewardQuantity));
		
		// Adjust the rank star
		for (int i = 1; i < sponsorData.rating; i++)
		{
			// Adds one star per rating point above one, each 17 units further left of the template
			// star; e.g. rating 3 adds stars at x-17 and x-34, and a rating of 1 or less adds
			// none. Z is forced to 0.
			Vector3 currentPos = star.transform.localPosition;
			
			float newX = currentPos.x - (i * 17);
			float newY = star.transform.localPosition.y;
			
			Vector3 newPos = new Vector3(newX, newY, 0f);
			
			UtilGeneral.ShowPrefab(star, rankStarBlock.transform, newPos);
		}
		
		// Adjust the logo
		string logo = sponsorData.logo.ToLower();
		logoTexture.loadTexture(logo);
		
		// The background changes only when the data names one; otherwise the previous texture
		// stays.
		if (!string.IsNullOrEmpty(sponsorData.background))
		{
			backgroundLogoTexture.loadTexture(sponsorData.background);
		}
		
		// Fewer than three color values leave the overlay color unchanged.
		if (sponsorData.overlayColor != null && sponsorData.overlayColor.Count >= 3)
		{
			overlaySprite.color = UtilColor.GetSponsorColor(sponsorData.overlayColor);
		}
	}
	
	private void setStaticAvailData()
	{
		// Available mode puts the claim limit in the gift label and the sponsor's cost in
		// fameLabel.
		giftsLeftLabel.text = string.Format(Localization.Get("0201 Sponsor - Max Claim Title"), UtilTextFormat.FormatNumber(sponsorData.maxClaim));
		fameLabel.text = UtilTextFormat.FormatNumber(sponsorData.cost);
	}
}
