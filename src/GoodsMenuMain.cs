/*
 * Shows the player's consumables as a scrolling two-column list, together with a row of currency
 * totals. refresh runs on every enable, after sorting and after an item is used. It reloads the
 * consumables, sorts them by the current mode, and then either gives the row count to a
 * UtilScrollViewCustom or shows the empty-state object. The scroll helper recycles pooled row
 * objects: it calls fillContent for rows that come into view and releaseContent for rows that
 * leave it. fillContent starts a one-frame-delayed fill of each GoodsItem. Clicking an item finds
 * its consumable by ID and opens the confirmation popup.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GoodsMenuMain : MonoBehaviour {
	// ============= Constant =================
	private const int NUM_COLUMNS = 2;
	/// <summary>
	/// Row height in UI units. It is used for row placement, for the container height and by the
	/// scroll helper.
	/// </summary>
	private const int ITEM_HEIGHT = 170;
	private const int BOUND_SIZE = 3;
	
	//===============================================================	
	// Variable :
	
	// External Reference
	public GoodsScreen screen;
	
	// UI Components
	public UILabel ticketLabel;
	public UILabel blueprintLabel;
	public UILabel coinLabel;
	public UILabel tokenLabel;
	public UILabel goldLabel;
	public UILabel cashLabel;
	
	public UILabel sortCategory;
	
	public UIScrollView goodsScrollView;
	public GameObject goodsContainer;
	public GameObject noGoods;
	
	// System Data
	private UserSelf user;
	
	private List<BaseUserSelf.UserConsumable> userGoods;
	private int currSortIndex;
	
	/// <summary>
	/// Row objects recycled by the scroll helper. pool[0] must be set in the inspector, because it
	/// is the template for the clones made in Awake.
	/// </summary>
	public List<GameObject> pool;
	private UtilScrollViewCustom scrollControl;

	//===============================================================	
	// Unity Method :
	
	private void Awake(){
		user = UserSelf.GetInstance();
		
		userGoods = new List<BaseUserSelf.UserConsumable>();
		
		int endFill = 11;
		// Tops the pool up to 11 rows by cloning pool[0]. With one row assigned, ten clones are
		// made, parented to the container and left inactive.
		for(int i = pool.Count; i<endFill; i++){
			GameObject go = (GameObject) Instantiate(pool[0]);
			go.transform.parent = goodsContainer.transform;
			go.transform.localScale = Vector3.one;
			go.SetActive(false);
			pool.Add(go);
		}
	}
	
	private void OnEnable(){
		refresh();
	}

	//===============================================================	
	// Refresh Method :
	
	public void refresh(){
		adjustGoods();
		adjustInfo();
	}
	
	/// <summary>
	/// Parks a row that has scrolled out of the kept range; the index is not used.
	/// </summary>
	private void releaseContent(GameObject content, int index){
		content.name = "Block Reserve";
		content.SetActive(false);
	}
	
	/// <summary>
	/// Places row index at y = -170 * index and fills its "Block 0" and "Block 1" children.
	/// Example: index 3 with 7 goods gives y = -510 and considers items 6 and 7. Item 6 fills Block
	/// 0, and Block 1 is hidden because index 7 is past the end.
	/// </summary>
	private void fillContent(GameObject content, int index){
		content.name = "Block "+index;
		content.SetActive(true);
		content.transform.localPosition = new Vector3(0, -ITEM_HEIGHT*index);
		
		int startIndex = index * NUM_COLUMNS;

		for(int j = 0;j < NUM_COLUMNS;j++){
			if(startIndex < this.userGoods.Count){
				GoodsItem item = content.transform.Find("Block "+ j).GetComponent<GoodsItem>();
				item.gameObject.SetActive(true);
				StartCoroutine(item.setGoodsDelayed(userGoods[startIndex]));
			}else{
				content.transform.Find ("Block "+ j).gameObject.SetActive(false);
			}
			startIndex ++;
		}
	}
	
	private void adjustGoods(){
		goodsScrollView.ResetPosition();
		
		userGoods = user.userConsumables;
		
		int itemCount = userGoods.Count;
		// Rounds up so that an odd item count gets a final half-filled row: 5 items give 3 rows.
		int rowCount = Mathf.CeilToInt(itemCount / (float)NUM_COLUMNS);
		
		// Sorting changes the order but not the count, so rowCount stays valid.
		adjustSort();
		if(userGoods.Count>0){
			noGoods.SetActive(false);
			goodsScrollView.gameObject.SetActive(true);
			// The scroll helper is built once, with the pool and the two row callbacks; later
			// refreshes only update its row count.
			if(scrollControl == null){	
				UIPanel panel = goodsScrollView.GetComponent<UIPanel>();
				scrollControl = new UtilScrollViewCustom(panel, rowCount, BOUND_SIZE, ITEM_HEIGHT, pool,
				                                         new UtilScrollViewCustom.ContentFunction(releaseContent), 
				                                         new UtilScrollViewCustom.ContentFunction(fillContent));
				scrollControl.adjustView();
			}else{
				scrollControl.adjustContentCount(rowCount);
			}
			
			int minHeight = 340;
			// The container is at least 340 high. Example: 5 items give 3 rows and a height of
			// max(340, 510) = 510.
			goodsContainer.GetComponent<UIWidget>().height = Mathf.Max(minHeight, ITEM_HEIGHT * rowCount);
			
			// After each drag the helper works out again which rows are visible.
			goodsScrollView.onDragFinished = scrollControl.adjustView;
			goodsScrollView.UpdateScrollbars(true);
			goodsScrollView.ResetPosition();
		}else{
			noGoods.SetActive(true);
			goodsScrollView.gameObject.SetActive(false);
		}
	}
	
	private void adjustSort(){
		// Sort modes 0, 1 and 2 each set both the label text and the comparison; toggleSort keeps
		// the index in that range.
		switch(currSortIndex){
		case 0: //by Quantity
			sortCategory.text = Localization.Get("2401 Sort - Quantity");
			userGoods.Sort(SortByQuantity);
			break;
		case 1: //by Category
			sortCategory.text = Localization.Get("2401 Sort - Category");
			userGoods.Sort(SortByCategory);
			break;
		case 2: //by Name
			sortCategory.text = Localization.Get("2401 Sort - Name");
			userGoods.Sort(SortByName);
			break;
		}
	}
	
	private void adjustInfo(){
		// Each label shows the amount held of the token ID passed here.
		int ticketCount = user.getTokenAmount("TOK0003");
		int blueprintCount = user.getTokenAmount("TOK0002");
		int coinCount = user.getTokenAmount("TOK0001");
		int tokenCount = user.getTokenAmount("TOK0004");
		
		ticketLabel.text 		= UtilTextFormat.FormatNumber(ticketCount);
		blueprintLabel.text 	= UtilTextFormat.FormatNumber(blueprintCount);
		coinLabel.text 			= UtilTextFormat.FormatNumber(coinCount);
		tokenLabel.text 		= UtilTextFormat.FormatNumber(tokenCount);
		goldLabel.text 			= UtilTextFormat.FormatNumber(user.gold);
		cashLabel.text 			= UtilTextFormat.FormatNumber(user.cash);
	}
	
	//===============================================================	
	// Extend Method :
	
	private static int SortByQuantity(BaseUserSelf.UserConsumable a, BaseUserSelf.UserConsumable b){
		// Sorts by quantity first (largest first), then by category, name and finally item ID, so
		// items that tie on everything else still get a fixed order.
		int order = SortByQuantityOnly(a, b);
		if(order!=0){
			return order;
		}
		
		order = SortByCategoryOnly(a,b);
		if(order!=0){
			return order;
		}
		
		order = SortByNameOnly(a, b);
		if(order!=0){
			return order;
		}
		
		return SortByItemID(a, b);
	}
	
	/// <summary>
	/// Sorts by category first, then quantity (largest first), then name, then item ID.
	/// </summary>
	private static int SortByCategory(BaseUserSelf.UserConsumable a, BaseUserSelf.UserConsumable b){
		int order = SortByCategoryOnly(a, b);
		if(order!=0){
			return order;
		}
		
		order = SortByQuantityOnly(a, b);
		if(order!=0){
			return order;
		}
		
		order = SortByNameOnly(a,b);
		if(order!=0){
			return order;
		}
		
		return SortByItemID(a, b);
	}
	
	
	/// <summary>
	/// Sorts by name first, then category, then quantity (largest first), then item ID.
	/// </summary>
	private static int  SortByName(BaseUserSelf.UserConsumable a, BaseUserSelf.UserConsumable b){
		int order = SortByNameOnly(a, b);
		if(order!=0){
			return order;
		}
		
		order = SortByCategoryOnly(a, b);
		if(order!=0){
			return order;
		}
		
		order = SortByQuantityOnly(a, b);
		if(order!=0){
			return order;
		}
		
		return SortByItemID(a, b);
	}
	
		/// <summary>
		/// Category is the fourth character of the item ID, so IDs need at least four characters.
		/// Example: "XXX2" sorts before "XXX5".
		/// </summary>
		private static int SortByCategoryOnly(BaseUserSelf.UserConsumable a, BaseUserSelf.UserConsumable b){
			return a.itemID[3].CompareTo(b.itemID[3]);
		}
		
		/// <summary>
		/// The arguments are swapped to get descending order: quantities 5 and 2 put the 5 first.
		/// </summary>
		private static int SortByQuantityOnly(BaseUserSelf.UserConsumable a, BaseUserSelf.UserConsumable b){
			return b.qty.CompareTo(a.qty);
		}
		
		private static int SortByNameOnly(BaseUserSelf.UserConsumable a,BaseUserSelf.UserConsumable b){
			return a.name.CompareTo(b.name);
		}
		
		private static int SortByItemID(BaseUserSelf.UserConsumable a, BaseUserSelf.UserConsumable b){
			return a.itemID.CompareTo(b.itemID);
		}
	
	//===============================================================	
	// Button Callback :
	
	public void toggleSort(){
		// Cycles through modes 0, 1, 2 and back to 0, then rebuilds the list in the new order.
		currSortIndex++;
		if(currSortIndex>2){
			currSortIndex = 0;
		}
		refresh();
	}
	
	public void onGoodsClick(){
		// UIButton.current is the button that raised this click; it must carry a GoodsItem.
		UIButton clickButton = UIButton.current;
		GoodsItem item = clickButton.GetComponent<GoodsItem>();
		string itemID = item.itemID;
		screen.popupLevel2.showConfirmation(getUserGoods(itemID));
	}
	
	/// <summary>
	/// Linear search by ID in the current list; returns null when no entry matches.
	/// </summary>
	private BaseUserSelf.UserConsumable getUserGoods(string itemID){
		for(int i=0; i<userGoods.Count; i++){
			if(userGoods[i].itemID==itemID){
				return userGoods[i];
			}
		}
		return null;
	}
}
