/*
 * Sell confirmation popup. It shows the total sell price of its card list and sells the cards
 * through SkillCardAction. On the "#0" response it resets the main menu's selection and sell state
 * and refreshes the menus and footer; any other error is logged.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public class SkillCardPopupSell : MonoBehaviour
{
	public SkillCardScreen	screen;
	public UILabel sellPriceLabel;

	private SkillCardAction action;
    private List<BaseUserSelf.UserCard> mCards;
	
	private bool isInit = false;
		
	private void Awake()
	{		
		action = SkillCardAction.GetInstance();
		
		isInit = true;
	}
    
    void OnEnable()
    {
        adjustPrice();
    }

    private void adjustPrice()
    {
        // This guard skips the price until Awake has fetched the action and a card list has been
        // given. setCards and OnEnable both call here, so the label follows whichever happens
        // last.
        if (!isInit || mCards == null) return;

        int price = action.getSellPrice(mCards);
        sellPriceLabel.text = UtilTextFormat.FormatNumber(price);
    }

    public void setCards(List<BaseUserSelf.UserCard> cards)
    {
        mCards = cards;
        adjustPrice();
    }
	
    public void sellCards()
	{
        JObject response = action.sellCards(mCards);

        // The code treats the "#0" error value as success.
        if ((string)response["error"] == "#0")
        {
			screen.mainMenu.resetSelected();
			screen.mainMenu.resetSell();			
			screen.mainMenu.setDetailCard();			
			screen.mainMenu.refresh();
			screen.detailMenu.refresh();
			screen.footer.updateFooter();
		}
		else
		{
			Debug.LogWarning(response["error"]);
		}
	}
}
