/*
 * Sells refills of the local player's energy, condition or injury recovery for gold.
 * ShowPopupRefill prices the refill from the current state and either opens the recovery popup and
 * calls setActionType, or shows a not-enough-gold popup. setActionType shows the detail panel for
 * one type. Its do* handlers recompute amount and cost at the moment of purchase, apply them to
 * UserSelf, notify PremiumRequestHandler, run the callback or the default refresh, then swap the
 * detail panel for the result panel.
 */
using UnityEngine;
using System;

// ======================================================================

public class PopupRecovery : MonoBehaviour
{
	public enum RecoverType
	{
		REFILL_ENERGY,
		REFILL_CONDITION,
		REFILL_INJURY
	}

	/// <summary>
	/// Called after any completed refill; when none is given, onRefillComplete updates the footer
	/// and home screen instead.
	/// </summary>
	public delegate void OnRefill();

	#region Inspector
	public PopupDestroy popupDestroy;

	public PopupRecoveryDetails popupRecoverEnergy;
	public PopupRecoveryDetails popupRecoverCondition;
	public PopupRecoveryDetailsInjury popupRecoverInjury;
	public PopupRecoveryResult popupResultEnergy;
	public PopupRecoveryResult popupResultCondition;
	public PopupRecoveryResultInjury popupResultInjury;
	#endregion

	#region Internal
	private OnRefill onRefill;
	#endregion

	public static void ShowPopupRefill( RecoverType _type, OnRefill _callback )
	{
		// The gold check happens before the popup is created, so a player who cannot pay never
		// sees the refill panel.
		int haveGold = UserSelf.GetInstance().gold;
		int goldCost = GetTotalCost( _type );
		
		if( haveGold >= goldCost )
		{
			GameObject prefab = UtilGeneral.ShowPrefab( "00 Prefab/Popups/Popup Recovery" );
			prefab.GetComponent<PopupRecovery>().setActionType(_type, _callback);
		}
		else
		{
			GeneralPopupCostNotEnough notEnoughPopup = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Cost Not Enough").GetComponent<GeneralPopupCostNotEnough>();
			notEnoughPopup.setDataGeneral(GeneralPopupCostNotEnough.CostType.Gold, goldCost, haveGold);	
		}
		
	}

	//
	// Private Function

	private static int GetTotalCost( RecoverType _type )
	{
		int amountRefill;
		int costShow;
		
		switch(_type) 
		{
		case RecoverType.REFILL_ENERGY:
			amountRefill = AmountRefillEnergy();
			costShow = CostRefillEnergy(amountRefill);
			break;			
		case RecoverType.REFILL_CONDITION:
			amountRefill = AmountRefillCondition();
			costShow = CostRefillCondition(amountRefill);
			break;
		case RecoverType.REFILL_INJURY:
			amountRefill = AmountRefillInjury();
			costShow = CostRefillInjury(amountRefill);
			break;
		default:
			// An unknown type costs int.MaxValue, so ShowPopupRefill shows the not-enough popup
			// unless gold is exactly int.MaxValue.
			costShow = int.MaxValue;
			break;
		}
		
		return costShow;
	}
	
	private static int AmountRefillEnergy()
	{
		// Missing energy up to the configured maximum, clamped at 0 if energy is already above it.
		int amount = SystemConfig.GetInstance().config.confEnergy.max - UserSelf.GetInstance().energy;
		
		if(amount < 0)
			amount = 0;			
		
		return amount;
	}

	private static int AmountRefillCondition()
	{
		UserSelf user = UserSelf.GetInstance ();
		int condMax = user.getMaxCondition();
		int amount = condMax - user.condition;
		
		if(amount < 0)
			amount = 0;
		
		return amount;
	}
	
	private static int AmountRefillInjury()
	{
		UserSelf user = UserSelf.GetInstance ();
		float recoveryTime = user.injury.recovery;

		// Remaining recovery time divided by 3600 and rounded up in float math: 5400 ahead gives
		// 1.5, which becomes 2; a past recovery time gives a negative value that is clamped to 0.
		int amount = (int) Math.Ceiling((recoveryTime - UtilTime.GetCurrentTimestamp())/3600);
		
		if(amount < 0)
			amount = 0;
		
		return amount;
	}
	
	private static int CostRefillEnergy( int amountRefill )
	{
		BaseSystemConfig.ConfigEnergy energyConfig = SystemConfig.GetInstance ().config.confEnergy;
		// Price is amount times the per-unit cost from config, floored at 0.
		int price = amountRefill * energyConfig.costRefill;
		
		if(price < 0)
			price = 0;			
		
		return price;
	}

	private static int CostRefillCondition( int amountRefill )
	{
		BaseSystemConfig.ConfigEnergy conditionConfig = SystemConfig.GetInstance ().config.confCondition;
		int price = amountRefill * conditionConfig.costRefill;
		
		if(price < 0)
			price = 0;			
		
		return price;
	}
	
	private static int CostRefillInjury( int amountRefill )
	{
		BaseSystemConfig.ConfigInjury injuryConfig = SystemConfig.GetInstance ().config.confInjury;
		int price = amountRefill * injuryConfig.costRefill;
		
		if(price < 0)
			price = 0;			
		
		return price;
	}
	
	// ======================================================================
	
	public void setActionType(RecoverType _type, OnRefill refillCallback)
	{
		// Kept until a refill succeeds; onRefillComplete invokes it.
		onRefill = refillCallback;

		int amountRefill;
		int costShow;
		bool isNotEnough = false;
		
		// All six panels are hidden first so only the panel for the chosen type is left visible.
		popupRecoverEnergy.gameObject.SetActive(false);
		popupRecoverCondition.gameObject.SetActive(false);
		popupRecoverInjury.gameObject.SetActive(false);
		popupResultEnergy.gameObject.SetActive(false);
		popupResultCondition.gameObject.SetActive(false);
		popupResultInjury.gameObject.SetActive(false);
		
		switch(_type) 
		{
		case RecoverType.REFILL_ENERGY:
			amountRefill = AmountRefillEnergy();
			costShow = CostRefillEnergy(amountRefill);
			isNotEnough = UserSelf.GetInstance().gold < costShow;
			
			popupRecoverEnergy.gameObject.SetActive(true);
			popupRecoverEnergy.setInfo( amountRefill, costShow, isNotEnough );
			
			break;			
		case RecoverType.REFILL_CONDITION:
			amountRefill = AmountRefillCondition();
			costShow = CostRefillCondition(amountRefill);
			isNotEnough = UserSelf.GetInstance().gold < costShow;
			
			popupRecoverCondition.gameObject.SetActive(true);
			popupRecoverCondition.setInfo( amountRefill, costShow, isNotEnough );
			
			break;
		case RecoverType.REFILL_INJURY:
			UserSelf user = UserSelf.GetInstance ();
			
			amountRefill = AmountRefillInjury();
			costShow = CostRefillInjury(amountRefill);
			isNotEnough = user.gold < costShow;
			
			popupRecoverInjury.gameObject.SetActive(true);
			// The injury panel receives the injury itself, not the hour count, together with the
			// cost and the shortfall flag.
			popupRecoverInjury.setInfo( user.injury, costShow, isNotEnough );
			
			break;
		}
	}
	
	public void doRefillEnergy()
	{
		// Amount and cost are recomputed here rather than reused from setActionType, so they match
		// the state at the moment of purchase.
		int amountRefill = AmountRefillEnergy();
		int costShow = CostRefillEnergy(amountRefill);
		UserSelf.GetInstance().modifyEnergy(amountRefill);					
		UserSelf.GetInstance().modifyGold(-1*costShow, "Refill Energy");

		PremiumRequestHandler.RefillEnergy();
		onRefillComplete();

		popupRecoverEnergy.gameObject.SetActive(false);

		popupResultEnergy.setInfo(amountRefill);
		popupResultEnergy.gameObject.SetActive(true);
	}
	
	public void doRefillCondition()
	{
		int amountRefill = AmountRefillCondition();
		int costShow = CostRefillCondition(amountRefill);
		UserSelf.GetInstance().modifyCondition(amountRefill);					
		UserSelf.GetInstance().modifyGold(-1*costShow, "Refill Condition");

		PremiumRequestHandler.RefillCondition();
		onRefillComplete();

		popupRecoverCondition.gameObject.SetActive(false);

		popupResultCondition.setInfo(amountRefill);
		popupResultCondition.gameObject.SetActive(true);
	}
	
	public void doRefillInjury()
	{
		int amountRefill = AmountRefillInjury();
		int costShow = CostRefillInjury(amountRefill);
		UserSelf user = UserSelf.GetInstance ();
		// A new UserInjury is built from the current one before recoverInjury changes it, and the
		// result panel is given that earlier state.
		BaseUser.UserInjury oldInjury = new BaseUser.UserInjury( user.injury );
		// Whole hours are converted back into time units for recoverInjury: 2 hours pass 7200.
		user.recoverInjury(amountRefill * 3600);
		user.modifyGold(-1*costShow, "Refill Injury");

		PremiumRequestHandler.RefillInjury();
		onRefillComplete();

		popupRecoverInjury.gameObject.SetActive(false);

		popupResultInjury.setInfo(oldInjury);
		popupResultInjury.gameObject.SetActive(true);
	}

	private void onRefillComplete()
	{
		if (onRefill != null)
		{
			onRefill.Invoke();
		}
		else
		{
			// Without a callback, the footer (if one exists in the scene) and the home screen
			// character animation are updated so they show the new values.
			GeneralFooter footer = FindObjectOfType<GeneralFooter>();
			if(footer != null)
				footer.updateFooter();
			
			HomeScreen.CheckCharaAnimation();
		}
	}
}

// ======================================================================
