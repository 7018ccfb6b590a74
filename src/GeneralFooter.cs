/*
 * Builds and manages the footer bar: back and next buttons, extra content prefabs and a set of
 * FooterCurrency displays. initialize runs once, whether Awake triggers it or a getter or
 * showCurrency is called first. It instantiates addedContent under addedContainer and each
 * addedCurrency prefab, anchoring every instance's Container widget to the footer edges and to
 * blockAnchor. Currencies start inactive, and showCurrency shows one of them at a time as
 * currentCurrency and refreshes its data. The remaining methods switch the action button between
 * one-label and two-label layouts, wire its click, and enable or disable the next and back
 * buttons.
 */
using UnityEngine;
using System.Collections.Generic;

public class GeneralFooter : MonoBehaviour {

    /// <summary>
    /// When false, initialize hides the back button once; changing this later has no effect.
    /// </summary>
    public bool enableLeftButton = true;
    
    public List<GameObject> addedContent;
    public List<GameObject> addedCurrency;
    public Transform addedContainer;
    public Transform blockAnchor;
	
	public GameObject backObject;
    public GameObject nextObject;
    public GameObject actionLayout1;
    public GameObject actionLayout2;
    public UILabel actionLabelLayout1;
    public UILabel actionLabel1Layout2;
    public UILabel actionLabel2Layout2;
	
	public FeatureLock nextLock;
	public UILabel nextLabelLock;
	
	private List<GameObject> contentList;
	private List<FooterCurrency> currencyList;
    private FooterCurrency currentCurrency;
	/// <summary>
	/// Guards initialize so that repeated calls from Awake and the public getters build the content
	/// only once.
	/// </summary>
	private bool isInit = false;
    private int shownCurrency = 0;
	

	// Use this for initialization
	void Awake () {
        initialize();
	}

    void OnEnable() {
        // Only the current focus currency, which initialize creates without the addedContainer
        // parent, is reactivated when the footer is enabled again.
        if (isInit) {
            if (currentCurrency != null) {
                if (currentCurrency.focusCurrency) {
                    currentCurrency.gameObject.SetActive(true);
                }
            }
        }
    }
    
    void OnDisable() {
        if (isInit) {
            if (currentCurrency != null) {
                if (currentCurrency.focusCurrency) {
                    currentCurrency.gameObject.SetActive(false);
                }
            }
        }
    }
	
	[ContextMenu("Anchor Content")]
	public void anchorAllAddedConteinerChild() {
		// Re-anchors every direct child of addedContainer, whatever created it; each child must
		// have a child named Container that carries a UIWidget.
		foreach (Transform child in addedContainer) {
			anchorAdditionalContent(child.gameObject);
		}
	}
	
	private void initialize() {
		
		if (isInit) {
			return;
		} else {
			isInit = true;
		}
        
        if (!enableLeftButton) {
            backObject.SetActive(false);
        }
		
		contentList = new List<GameObject>();
		currencyList = new List<FooterCurrency>();
		
		GameObject instance;
		
		//Add tab content
		foreach (GameObject go in addedContent) {
			// Each content prefab is instantiated under addedContainer and kept in contentList in
			// addedContent order, which is the index getFooterContent uses.
			instance = UtilGeneral.ShowPrefab(go, addedContainer);
			anchorAdditionalContent(instance);
			contentList.Add(instance);
		}
		
		//Add currency content
		foreach (GameObject go in addedCurrency) {
            //check the currency type
            if (go.GetComponent<FooterCurrency>().focusCurrency) {
                //focus currency need to be anchored to the footer, but still has it's own camera
                instance = UtilGeneral.ShowPrefab(go);
                // Focus currencies are created without the addedContainer parent and are anchored
                // through their Currency/Container path instead.
                anchorFocusCurrency(instance);
            } else {
                //regular currency
                instance = UtilGeneral.ShowPrefab(go, addedContainer);
                anchorAdditionalContent(instance);
            }
            
			// Every currency starts hidden; showCurrency(0) below activates the first one if any
			// exist.
			instance.SetActive(false);
			// currencyList follows addedCurrency order, so indices given to showCurrency and
			// getFooterCurrency match the inspector list.
			currencyList.Add(instance.GetComponent<FooterCurrency>());
		}
        
        showCurrency(0);
	}
	
	public void anchorAdditionalContent(GameObject content) {
        // The content must have a direct child named Container carrying a UIWidget.
        UIWidget panel = content.transform.Find("Container").GetComponent<UIWidget>();
        setAnchor(panel);
	}
    
    //focus currency need to anchored to the footer's Container
    public void anchorFocusCurrency(GameObject content) {
        UIWidget panel = content.transform.Find("Currency").Find("Container").GetComponent<UIWidget>();
        setAnchor(panel);
    }
    
    private void setAnchor(UIWidget widget) {
        // The left, right and bottom edges stick to the footer's own edges (relative 0, 1 and 0,
        // no offset), and the top edge sticks to the bottom of blockAnchor. ResetAnchors followed
        // by UpdateAnchors makes NGUI apply the new targets at once.
        widget.leftAnchor.Set(transform, 0, 0);
        widget.rightAnchor.Set(transform, 1, 0);
        widget.bottomAnchor.Set(transform, 0, 0);
        widget.topAnchor.Set(blockAnchor, 0, 0);
        widget.ResetAnchors();
        widget.UpdateAnchors();
    }

	public void setActionEvent(EventDelegate.Callback action) {
		// Set replaces any earlier onClick handlers, so only the latest action runs.
		EventDelegate.Set(nextObject.GetComponent<UIButton>().onClick, action);
	}
	
	public GameObject getFooterContent(int index) {
		initialize();
		// An index past the end returns null; contentList is non-null once initialize has run.
		if (contentList == null || index>=contentList.Count) {
			return null;
		}
		return contentList[index];
	}
	
	public T getFooterContent<T> (int index) where T : Component {
		initialize();
		if (contentList == null || index>=contentList.Count) {
			return null;
		}
		// Returns null when the content lacks a component of type T.
		return contentList[index].GetComponent<T>();
	}
    
    public FooterCurrency getFooterCurrency(int index) {
        initialize();
        
        if (currencyList == null || index>=currencyList.Count) {
            return null;
        }
        return currencyList[index];
    }
    
    public void showCurrency(int index) {
        initialize();
        
        // An index past the end of currencyList does nothing and leaves the current display
        // unchanged.
        if (currencyList.Count > index) {
            // Switching hides the previous currency first; choosing the one already shown skips
            // activation but still refreshes its data.
            if (currentCurrency != currencyList[index]) {
                if (currentCurrency != null) {					
                    currentCurrency.gameObject.SetActive(false);
                }
                currentCurrency = currencyList[index];
                currentCurrency.gameObject.SetActive(true);
            }
            
            currentCurrency.updateData();
        }
    }

    public void hideCurrency() {
        // Clearing currentCurrency also makes updateFooter, OnEnable and OnDisable skip it until
        // showCurrency is called again.
        if (currentCurrency != null) {
            currentCurrency.gameObject.SetActive(false);
            currentCurrency = null;
        }
    }

    public void updateFooter() {
        if (currentCurrency != null) {
            currentCurrency.updateData();
        }
    }
    
    public void showActionLocalize(string actionNameUp, string actionNameDown = null) {
        // A null or empty second key selects the single-label layout and is not looked up.
        if (string.IsNullOrEmpty(actionNameDown)) {
            showAction(Localization.Get(actionNameUp), string.Empty);
        } else {
            showAction(Localization.Get(actionNameUp), Localization.Get(actionNameDown));
        }
    }
    
    public void showAction(string actionNameUp, string actionNameDown) {
        // An empty second name picks layout 1; otherwise layout 2 shows both names. In either case
        // the next button is made visible.
        if (string.IsNullOrEmpty(actionNameDown)) {
            actionLayout1.SetActive(true);
            actionLayout2.SetActive(false);
            
            actionLabelLayout1.text = actionNameUp;
            nextObject.SetActive(true);
        } else {
            actionLayout1.SetActive(false);
            actionLayout2.SetActive(true);
            
            actionLabel1Layout2.text = actionNameUp;
            actionLabel2Layout2.text = actionNameDown;
            nextObject.SetActive(true);
        }
    }
    
    public void showAction() {
        nextObject.SetActive(true);
    }
    
    public void hideAction() {
        nextObject.SetActive(false);
    }       
	
	//disable next button (mainly when the game is doing request)
	public void disableAction() {
        // Both UIButton and UIButtonMulti must exist on nextObject; isEnabled blocks clicks and
        // UpdateColor refreshes the multi-button's look.
        UIButton btnNext = nextObject.GetComponent<UIButton>();
        UIButtonMulti btnNextMulti = nextObject.GetComponent<UIButtonMulti>();
		btnNext.isEnabled = false;
        btnNextMulti.UpdateColor(false, true);
	}
	
	public void enableAction() {
        UIButton btnNext = nextObject.GetComponent<UIButton>();
        UIButtonMulti btnNextMulti = nextObject.GetComponent<UIButtonMulti>();
		btnNext.isEnabled = true;
        btnNextMulti.UpdateColor(true, true);
	}
	
	
	public void disableBack() {
        // Same pattern as disableAction, applied to backObject.
        UIButton btnBack = backObject.GetComponent<UIButton>();
        UIButtonMulti btnBackMulti = backObject.GetComponent<UIButtonMulti>();
        btnBack.isEnabled = false;
        btnBackMulti.UpdateColor(false, true);
    }
    
    public void enableBack() {
        UIButton btnBack = backObject.GetComponent<UIButton>();
        UIButtonMulti btnBackMulti = backObject.GetComponent<UIButtonMulti>();
        btnBack.isEnabled = true;
        btnBackMulti.UpdateColor(true, true);
    }
}
