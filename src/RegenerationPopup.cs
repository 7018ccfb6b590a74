/*
 * Switches between the two regeneration subpopups. Both are registered with the base multi-popup
 * control on Awake, then showIntro or showReward makes one visible and fills it.
 */
using UnityEngine;

public class RegenerationPopup : BaseMultiPopupControl
{
	// Inspector Variables
	public RegenerationPopupIntro introPopup;
	public RegenerationPopupRewards rewardsPopup;
	
	// Use this for initialization
	private void Awake()
	{
		registerPopup(introPopup.gameObject);
		registerPopup(rewardsPopup.gameObject);
	}
	
	public void showIntro(HomeScreen screen)
	{
		show(introPopup.gameObject);
		introPopup.setInfo(screen);
	}
	
	public void showReward(BaseReward reward, int newGeneration)
	{
		show(rewardsPopup.gameObject);
		rewardsPopup.setInfo(reward, newGeneration);
	}
}
