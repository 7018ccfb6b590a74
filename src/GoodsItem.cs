/*
 * Builds one row of the goods list. Awake finds the name, description and quantity labels and the
 * three currency slots, then places a scaled GoodsDetailMedium icon inside the row. setGoods
 * stores the user's consumable and passes it to the icon. refresh fills the labels from the user
 * record and the matching system record, and shows one slot per effect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public class GoodsItem : MonoBehaviour {
	//===============================================================	
	// Variable :
	
	// Memeber Variable
	private UILabel nameLabel;
	private UILabel descLabel;
	private UILabel quantityLabel;
	
	/// <summary>
	/// The effect sprite.
	/// </summary>
	private List<UISprite> effectSprite;
	
	/// <summary>
	/// The effect label.
	/// </summary>
	private List<UILabel> effectLabel;
	
	// External Reference.
	private GoodsDetailMedium mediumDetail;
	private SystemConsumable systemConsumable;
	
	// System Data.
	private BaseUserSelf.UserConsumable mGoods;
	private bool isInit;
	
	//===============================================================	
	// Instance Method :
	
	private void Awake(){	
		Transform container = transform.Find("Content");
		Transform currencyContainer = transform.Find("Currency");
		
		nameLabel = container.Find("Label Item Name").GetComponent<UILabel>();
		descLabel = container.Find("Label Item Detail").GetComponent<UILabel>();
		quantityLabel = container.Find("Label Item Quantity").GetComponent<UILabel>();
		
		effectSprite = new List<UISprite>();
		effectLabel = new List<UILabel>();
		
		// The slots are named "Currency 1" to "Currency 3"; list index 0 holds "Currency 1".
		for(int i=1; i<=3; i++){
		Transform currencyCon = currencyContainer.Find("Currency "+i);
			effectSprite.Add(currencyCon.Find("Icon Currency").GetComponent<UISprite>());
			effectLabel.Add(currencyCon.Find("Label Currency").GetComponent<UILabel>());
		}
		
		// initialize instance method
		Vector3 position = new Vector3(15.0f, -50.0f,0.0f);
		Vector3 scale = new Vector3(0.75f, 0.75f,1.0f);
		// The icon prefab is placed at local position (15, -50) and drawn at three-quarter size.
		GameObject goodsGO = UtilGeneral.ShowPrefab("00 Prefab/Item/Block Item Consumables", transform, position);
		goodsGO.transform.localScale = scale;
		mediumDetail = goodsGO.GetComponent<GoodsDetailMedium>();
		systemConsumable = SystemConsumable.GetInstance();
		
		isInit = true;
	}
	
	//===============================================================	
	// Control Method :
	
	/// <summary>
	/// Gets the ID of the user consumables. WARNING: consumable may not be in system data or null if not set.
	/// </summary>
	/// <value>The ID of the item.</value>
	public string itemID{
		// Returns an empty string when no goods have been set; GoodsMenuMain.getUserGoods then
		// finds no match and returns null.
		get {
			if(mGoods!=null){
				return mGoods.itemID;
			}
			return string.Empty;
		}
	}
	
	public void setGoods(BaseUserSelf.UserConsumable goods){
		mGoods = goods;
		mediumDetail.setGoods (mGoods);
	}
	
	/// <summary>
	/// Coroutine that waits one frame, then applies the goods and refreshes. GoodsMenuMain starts
	/// it right after activating the row.
	/// </summary>
	public IEnumerator setGoodsDelayed(BaseUserSelf.UserConsumable goods){
		yield return null;
		setGoods(goods);
		refresh();
	}
	
	public void refresh(){
		// A row with no goods yet keeps its previous text.
		if(!isInit||mGoods==null){
			return;
		}
		BaseSystemConsumable consumable = systemConsumable.getConsumableById(mGoods.itemID);
		string name = mGoods.name;
		string desc = consumable.description;
		
		nameLabel.text = name;
		descLabel.text = desc;
		quantityLabel.text = UtilTextFormat.FormatNumber(mGoods.qty);
		
		// Hides all slots first, so a reused row that now holds an item with fewer effects shows
		// no old values.
		for(int i=0; i<3; i++){
			effectSprite[i].gameObject.SetActive(false);
			effectLabel[i].gameObject.SetActive(false);
		}
		
		
		// Recover items show no effect slots in the row.
		if(consumable.category=="recover"){
			// Nothing here, will have to check on tooltip.
		}else{
			int i = 0;
			// Each effect entry takes the next slot in order, one slot per entry, from the three
			// available. "energy" and "condition" pick their icons; any other key leaves the
			// sprite name empty.
			foreach(KeyValuePair<string, int> pair in consumable.effect){
				string spriteName = string.Empty;
				switch(pair.Key){
				case "energy":
					spriteName = "home_icon_energy_01";
					break;
				case "condition":
					spriteName = "home_icon_cnd_01";
					break;
				}
				
				effectSprite[i].gameObject.SetActive(true);
				effectLabel[i].gameObject.SetActive(true);
				effectSprite[i].spriteName = spriteName;
				effectLabel[i].text = UtilTextFormat.FormatNumber(pair.Value);
				
				i++;
			}
		}
		
		// refresh re-enables the icon's button for consumables, so disableAction must follow it to
		// keep the icon passive inside the row.
		mediumDetail.refresh();
		mediumDetail.disableAction();
	}
}
