/*
 * Lays out a reward popup with up to four currency slots (gold, cash, exp, fame) and a row of
 * bonus item blocks. setReward makes sure the one-time particle effect exists, destroys the
 * previous bonus blocks, fills the currency slots through setValue, and then builds and positions
 * new bonus blocks through setBonusReward. Each row can be centred around x = 0 using the
 * inspector block spacing, or laid out left to right from 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class BasePopupRewards : MonoBehaviour
{
	/// <summary>
	/// currencyRewards, iconCurrency, labelCurrency and labelValue are parallel arrays indexed by
	/// slot. setValue needs at least four entries in currencyRewards and enough in the others for
	/// every positive currency.
	/// </summary>
	public GameObject[] currencyRewards;
	public UISprite[] iconCurrency;
	public UILabel[] labelCurrency;
	public UILabel[] labelValue;
	public int currencyBlockSize;
	public Transform containerBonus;
    public int bonusBlockSize;
    public bool currencyCentering = true;
    public bool bonusCentering = true;

    public GameObject noBonus;

    /// <summary>
    /// Null until setBonusReward first runs, then replaced by each call.
    /// </summary>
    private List<GameObject> bonusRewards;

    /// <summary>
    /// Call only after setBonusReward has run, because bonusRewards is null before that.
    /// </summary>
    public int getBonusRewardsCount()
    {
        return bonusRewards.Count;
    }

	/// <summary>
	/// Both Awake and setReward call initialize, and this flag keeps the particle prefab from being
	/// spawned twice.
	/// </summary>
	private bool isInit = false;

    private void Awake()
    {
        initialize();
    }

	protected void initialize(){
		if(!isInit){
			UtilGeneral.ShowPrefabParticle3D("00 Prefab/Vfx_Particles/Vfx_popupreward_particle", this.transform);
			isInit = true;
		} 
	}
	
	public void setValue(int fameRewards, int expRewards, int cashRewards, int goldRewards)
	{
		// Only strictly positive amounts count, so zero or negative currencies get no slot.
		int count = 0;
		if(fameRewards > 0)
			count++;
		if(expRewards > 0)
			count++;
		if(cashRewards > 0)
			count++;
		if(goldRewards > 0)
			count++;
		
		// ii carries over between the two loops: the first count slots are enabled and the rest,
		// up to the fixed four, are disabled.
		int ii = 0;
		for(; ii < count; ii++)
		{
			currencyRewards[ii].SetActive(true);
		}
		
		for(; ii < 4; ii++)
		{
			currencyRewards[ii].SetActive(false);
		}
		
		if(currencyCentering)
		{
			// Centring traces: count 3 gives start = ceil(1.5) - 1 = 1 and offset 0, so slot 1
			// sits at x 0, slot 0 at -size and slot 2 at +size. Count 2 gives start 0 and offset
			// 0.5, so the slots sit at -0.5 size and +0.5 size. Count 0 gives start -1, so neither
			// loop runs.
			bool isEven = count%2 == 0;
			int start = (isEven)? count/2-1 : (int)Mathf.Ceil(count/2f)-1;
			float offset = (isEven)? 0.5f : 0f;
			float changeCount = 0f;
			
			for(int i = start; i >= 0; i--)
			{
				Vector3 temp = currencyRewards[i].transform.localPosition;
                temp.x = -currencyBlockSize * (changeCount + offset);
				currencyRewards[i].transform.localPosition = temp;
				changeCount++;
			}
			
			// The right side starts one step out for odd counts because the middle slot was
			// already placed at 0 by the left loop.
			changeCount = (isEven)? 0f : 1f;
			for(int i = start+1; i < count; i++)
			{
				Vector3 temp = currencyRewards[i].transform.localPosition;
                temp.x = currencyBlockSize * (changeCount + offset);
				currencyRewards[i].transform.localPosition = temp;
				changeCount++;
			}
		}
		else
		{
			for(int i = 0; i < count; i++)
			{
				Vector3 temp = currencyRewards[i].transform.localPosition;
				// Left-aligned layout: slot i sits at i times the block size, keeping its y and z.
				temp.x = currencyBlockSize*i;
				currencyRewards[i].transform.localPosition = temp;
			}
		}
		
		// Slots are filled in the order gold, cash, exp, fame, whatever the parameter order. The
		// same positivity tests as the count are used, so the filled slots match the enabled ones.
		int value = 0;
		if(goldRewards > 0)
		{
			iconCurrency[value].spriteName = "home_icon_gold_01";
			labelCurrency[value].text = Localization.Get("0000 Rewards - Gold");
			labelValue[value].text = UtilTextFormat.FormatNumber((long)goldRewards);
			value++;
		}
		
		if(cashRewards > 0)
		{
			iconCurrency[value].spriteName = "home_icon_money_01";
			labelCurrency[value].text = Localization.Get("0000 Rewards - Cash");
			labelValue[value].text = UtilTextFormat.FormatNumber((long)cashRewards);
			value++;
		}
		
		if(expRewards > 0)
		{
			iconCurrency[value].spriteName = "home_icon_xp_01";
			labelCurrency[value].text = Localization.Get("0000 Rewards - Exp");
			labelValue[value].text = UtilTextFormat.FormatNumber((long)expRewards);
			value++;
		}
		

		if(fameRewards > 0)
		{
			iconCurrency[value].spriteName = "general_icon_fame_01";
			labelCurrency[value].text = Localization.Get("0000 Rewards - Fame");
			labelValue[value].text = UtilTextFormat.FormatNumber((long)fameRewards);
			value++;
		}
    }

    /// <summary>
    /// Each block is deactivated before Destroy so it disappears at once, since Unity defers the
    /// actual destruction to the end of the frame. The list itself is not cleared here;
    /// setBonusReward replaces it.
    /// </summary>
    private void cleanBonusReward()
    {
        if (bonusRewards != null)
        {
            for (int i = 0; i < bonusRewards.Count; ++i)
            {
                bonusRewards[i].SetActive(false);
                Destroy(bonusRewards[i]);
            }
        }
    }
	
	/// <summary>
	/// Order matters: cleanup must run before setBonusReward replaces bonusRewards, or the old
	/// blocks would no longer be reachable through the list.
	/// </summary>
	public void setReward(BaseReward reward)
	{
		initialize();

        cleanBonusReward();

		setValue(reward.reputation, reward.exp, reward.cash, reward.gold);
		

        setBonusReward(reward);
	}

    public void setBonusReward(BaseReward reward)
    {
        // The third argument is passed as true to SetMultiReward. The returned list becomes the
        // new set of blocks owned by this popup.
        bonusRewards = UtilReward.SetMultiReward(reward, containerBonus, true);

        int count = bonusRewards.Count;
        if (count > 0)
        {
            if (noBonus != null)
                noBonus.SetActive(false);

            if (bonusCentering)
            {
                bool isEven = count % 2 == 0;
                int start = (isEven) ? count / 2 - 1 : (int)Mathf.Ceil(count / 2f) - 1;
                float offset = (isEven) ? 0.5f : 0f;
                float changeCount = 0f;

                for (int i = start; i >= 0; i--)
                {
                    Vector3 temp = bonusRewards[i].transform.localPosition;
                    // The localPosition read just above is discarded: y and z are reset to 0, then
                    // a fixed shift of -64 on x and +64 on y is applied. For example, one block
                    // with size 100 gives start 0 and offset 0, which ends at (-64, 64, 0).
                    temp = new Vector3(-bonusBlockSize * (changeCount + offset), 0f, 0f);

                    temp.x = temp.x - 64;
                    temp.y = temp.y + 64;
                    bonusRewards[i].transform.localPosition = temp;
                    changeCount++;
                }

                changeCount = (isEven) ? 0f : 1f;
                for (int i = start + 1; i < count; i++)
                {
                    Vector3 temp = bonusRewards[i].transform.localPosition;
                    temp = new Vector3(bonusBlockSize * (changeCount + offset), 0f, 0f);

                    // The right-hand blocks get the same -64, +64 shift, so the row stays
                    // symmetric around x = -64.
                    temp.x = temp.x - 64;
                    temp.y = temp.y + 64;
                    bonusRewards[i].transform.localPosition = temp;
                    changeCount++;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    Vector3 temp = bonusRewards[i].transform.localPosition;
                    // The non-centred layout keeps each block's existing y and z and applies no
                    // 64-unit shift.
                    temp.x = bonusBlockSize * i;
                    bonusRewards[i].transform.localPosition = temp;
                }
            }
            
        }
        else
        {
            // The noBonus placeholder is optional and is shown only when SetMultiReward returns no
            // blocks.
            if (noBonus != null)
                noBonus.SetActive(true);
        }
    }
}
