/*
 * Shows one goods icon in a small item block. A setGoods overload records what the goods are, and
 * refresh turns that into a texture name and loads it. Press, release, click and tooltip events
 * from the attached UtilUIItemShow are passed on to callbacks the caller supplies. The goods type,
 * the consumable or token record and the custom level are shared state: setGoods writes them, and
 * refresh and onShowTooltip read them. A caller must call refresh after setGoods for the picture
 * to change, and disableAction after refresh, because refresh sets the button's enabled state
 * again.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;

public class GoodsDetailMedium : MonoBehaviour {
	public enum GOODS_TYPE{
		NONE,
		CONSUMABLE,
		TOKEN,
		CASH,
		GOLD,
		EXP,
		FAME,
		CASE_GENERAL,
		CASE_MATCHPERFORMANCE,
		CASE_MATCHWINBONUS,
		CASE_TOPPLAYER,
		CASE_LEAGUE,
		CASE_CUP,
		CARD_RANK,
		EQUIP_GRADE
	}
	
	/// <summary>
	/// Signature for goods event callbacks; the handler receives the block that raised the event,
	/// so one handler can serve many blocks.
	/// </summary>
	public delegate void OnGoodsTrigger(GoodsDetailMedium detail);
	
	private const float LONG_PRESS_TIME = 0.5f;
	
	//===============================================================	
	// Variable :
	public UITextureSwitcher imageTexture;
	public UILabel labelQuantity;
	public UIButton button;
	public UtilUIItemShow itemShow;
	
	private BaseSystemConsumable consumableData;
	private BaseSystemToken tokenData;
	private GOODS_TYPE goodsType;
	private bool isShowTooltip;
	private bool isInit;
	
	private OnGoodsTrigger mOnGoodsPressed;
	private OnGoodsTrigger mOnGoodsReleased;
	private OnGoodsTrigger mOnGoodsClicked;
	
	//===============================================================	
	// Unity Method :
	
	public ItemTooltipBase.Behaviour tooltipBehaviour;
	private GoodsPopupTooltip tooltip;
	
	/// <summary>
	/// Editor helper that fills the inspector references by child path. It expects the children
	/// "Content Small Medium/Image Content" and "Block Quantity/Label Quantity", plus a UIButton
	/// and a UtilUIItemShow on this object.
	/// </summary>
	[ContextMenu("InitFind")]
	public void InitFind(){
		Transform target = transform.Find("Content Small Medium");
		imageTexture = target.Find("Image Content").GetComponent<UITextureSwitcher>();
		labelQuantity = transform.Find("Block Quantity").Find("Label Quantity").GetComponent<UILabel>();
		
		button = GetComponent<UIButton>();
		itemShow = GetComponent<UtilUIItemShow>();
	}
		[ContextMenu("Transfer to UtilLocalizer")]
		public void TransferUtilLocalizer(){
			labelQuantity.registerToUtilLocalizer(false);
		}	
	
	/// <summary>
	/// Set when refresh is called before Awake, so that the refresh runs once Awake has finished.
	/// </summary>
	private bool delayedRefresh;
	/// <summary>
	/// Hooks the item-show events to the forwarding methods and marks the block ready; a refresh
	/// requested earlier runs at the end.
	/// </summary>
	private void Awake(){
		goodsType = GOODS_TYPE.NONE;
		
		itemShow.onItemPress = onGoodsPress;
		itemShow.onItemRelease = onGoodsRelease;
		itemShow.onItemSelect = onGoodsClick;
		
		itemShow.onShowTooltip = onShowTooltip;
		itemShow.onHideTooltip = onHideTooltip;
		
		isInit = true;
		
		if(delayedRefresh){
			refresh ();
		}
	}
	
	//===============================================================	
	// Control Method :
	
	public void setQuantity(string quantityString){
		// The quantity block is shown by activating the label's parent, so setting a quantity also
		// makes the block visible.
		labelQuantity.transform.parent.gameObject.SetActive(true);
		labelQuantity.text = quantityString;
	}
	
	public void onGoodsPress(){
		if(mOnGoodsPressed!=null){
			mOnGoodsPressed(this);
		}
	}
	
	public void onGoodsRelease(){
		if(mOnGoodsReleased!=null){
			mOnGoodsReleased(this);
		}
	}
	
	public void onGoodsClick(){
		if(mOnGoodsClicked!=null){
			mOnGoodsClicked(this);
		}
	}
	
	/// <summary>
	/// Destroys the tooltip object rather than hiding it, so the next show builds a new one from
	/// the prefab.
	/// </summary>
	public void onHideTooltip(){
		//Only remove current Hover Tooltip
		if(tooltip!=null){
			Destroy(tooltip.gameObject);
			tooltip = null;
		}
	}
	
	/// <summary>
	/// Only CONSUMABLE and TOKEN goods with tooltips enabled show one. The prefab is created on the
	/// first show and kept until onHideTooltip destroys it. A second show before a hide re-enables
	/// the tooltip's camera and passes it the data again.
	/// </summary>
	public void onShowTooltip(){
		if(isShowTooltip){
			if(goodsType==GOODS_TYPE.CONSUMABLE || goodsType==GOODS_TYPE.TOKEN){
				if(tooltip==null){
					tooltip=UtilGeneral.ShowPrefab("00 Prefab/Tooltip/Tooltip Consumables").GetComponent<GoodsPopupTooltip>();
					tooltip.behaviour = tooltipBehaviour;
				}else{
					tooltip.GetComponentInChildren<Camera>().enabled = true;
				}
				if(goodsType==GOODS_TYPE.CONSUMABLE){
					tooltip.show (consumableData, transform);
				}else if(goodsType==GOODS_TYPE.TOKEN){
					tooltip.show (tokenData, transform);
				}
			}
		}
	}
	
	/// <summary>
	/// Resets the data, the type and the tooltip flag, so each setGoods starts from NONE.
	/// </summary>
	private void clearAll(){
		consumableData = null;
		tokenData = null;
		isShowTooltip = false;
		goodsType = GOODS_TYPE.NONE;
	}
	
	/// <summary>
	/// Turns off the tooltip and the button. refresh sets button.isEnabled again, so this must be
	/// called after refresh to take effect.
	/// </summary>
	public void disableAction(){
		isShowTooltip = false;
		button.isEnabled = false;
	}
	
	/// <summary>
	/// Looks up the system record by the user consumable's itemID and shows it as a CONSUMABLE.
	/// </summary>
	public void setGoods(BaseUserSelf.UserConsumable consumable){
		setGoods(SystemConsumable.GetInstance().getConsumableById(consumable.itemID));
	}
	public void setGoods(BaseSystemConsumable sysConsumable){
		clearAll();
		goodsType = GOODS_TYPE.CONSUMABLE;
		
		consumableData = sysConsumable;
		isShowTooltip = true;
	}
	
	public void setGoods(BaseSystemToken sysToken){
		clearAll();
		goodsType = GOODS_TYPE.TOKEN;
		
		tokenData = sysToken;
		isShowTooltip = true;
	}
	
	/// <summary>
	/// For goods that are identified by type alone. NONE, CONSUMABLE and TOKEN are refused with a
	/// warning and leave the type at NONE, so a later refresh does nothing.
	/// </summary>
	public void setGoods(GOODS_TYPE type){
		// Notice that For CONSUMABLE & TOKEN Please using another SetGood!
		clearAll();
		if(type==GOODS_TYPE.NONE || type==GOODS_TYPE.CONSUMABLE || type==GOODS_TYPE.TOKEN){
			Debug.LogWarning("Invalid Set Goods Type");
		}else{
			goodsType = type;
		}
	}
	
	private int customLevel;
	/// <summary>
	/// Only CARD_RANK and EQUIP_GRADE take a level, which refresh appends to the icon name; any
	/// other type logs a warning and stays NONE.
	/// </summary>
	public void setGoods(GOODS_TYPE type, int level){
		clearAll();
		if(type==GOODS_TYPE.CARD_RANK || type==GOODS_TYPE.EQUIP_GRADE){
			goodsType = type;
			customLevel = level;
		}else{
			Debug.LogWarning("Invalid Set Goods Type");
		}
	}
	
	public void setOnPress(OnGoodsTrigger onPressed){
		mOnGoodsPressed = onPressed;
	}
	
	public void setOnRelease(OnGoodsTrigger onReleased){
		mOnGoodsReleased = onReleased;
	}
	
	public void setOnClick(OnGoodsTrigger onClicked){
		mOnGoodsClicked = onClicked;
	}
	
	//===============================================================	
	// Refresh Method :
	
	public void refresh(){
		// Before Awake the UtilUIItemShow callbacks are not yet hooked, so the work is postponed
		// until then.
		if(!isInit){
			delayedRefresh = true;
			return;
		}
		// NONE leaves the current texture and the button state untouched.
		if(goodsType!=GOODS_TYPE.NONE){
			string imageName = string.Empty;
			string imageSubName = string.Empty;
			bool refreshItemShow = false;
			switch(goodsType){
			case GOODS_TYPE.CONSUMABLE:
				refreshItemShow = true;
				imageName = "consumables";
				imageSubName = consumableData.itemID;
				break;
			case GOODS_TYPE.TOKEN:
				refreshItemShow = true;
				imageName = "token";
				imageSubName = tokenData.itemID;
				break;
			case GOODS_TYPE.CASH: 				imageName = "icon_cash";					break;
			case GOODS_TYPE.GOLD:				imageName = "icon_gold";					break;
			case GOODS_TYPE.EXP:				imageName = "icon_xp";						break;
			case GOODS_TYPE.FAME:				imageName = "icon_fame";					break;
			case GOODS_TYPE.CASE_GENERAL:		imageName = "prizecase_general";			break;
			case GOODS_TYPE.CASE_MATCHPERFORMANCE:	imageName = "prizecase_performance";	break;
			case GOODS_TYPE.CASE_MATCHWINBONUS: imageName = "prizecase_winbonus";			break;
			case GOODS_TYPE.CASE_TOPPLAYER: 	imageName = "prizecase_top";				break;
			case GOODS_TYPE.CASE_LEAGUE: 		imageName = "prizecase_league";				break;
			case GOODS_TYPE.CASE_CUP: 			imageName = "prizecase_cup";				break;
			// The level is appended directly to the name: level 3 gives "icon_card_rank3".
			case GOODS_TYPE.CARD_RANK: 			imageName = string.Format ("icon_card_rank{0}", customLevel);	break;
			case GOODS_TYPE.EQUIP_GRADE: 		imageName = string.Format ("icon_equip_grade{0}", customLevel);	break;
			}
			
			// Only consumables and tokens keep the button clickable; every other type is
			// display-only.
			button.isEnabled = refreshItemShow;
			
			string image = imageName;
			// The sub-name is the item ID, so a consumable with itemID "C01" loads
			// "consumables_C01"; all other types use the bare name.
			if(!string.IsNullOrEmpty(imageSubName)){
				image = string.Format("{0}_{1}", imageName, imageSubName);
			}
			imageTexture.loadTexture(image);
			
		}
	}
}
