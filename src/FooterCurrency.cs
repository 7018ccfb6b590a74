/*
 * Shows the player's values (experience, level, energy, currencies, token counts and others) on
 * whichever UILabels are assigned, and plays a plus or minus animation prefab when a shown value
 * changes. GeneralFooter creates these objects, activates one at a time and calls updateData,
 * which reads UserSelf and routes each value through updateLabel. updateLabel remembers the last
 * value per label in lastValue, so the first update of a label only sets its text and later
 * updates compare against it. When focusCurrency is set, Awake stores the child camera's depth and
 * replaces it with FOCUS_DEPTH, and setFocus switches between those two depths.
 */
using UnityEngine;
using System.Collections.Generic;

public class FooterCurrency : MonoBehaviour {

    /// <summary>
    /// Depth given to a focus currency's child camera in Awake and by setFocus(false).
    /// </summary>
    private const float FOCUS_DEPTH = 4.5f;
    
    //flag to check this footer is used as focus currency
    public bool focusCurrency = false;
    
    //cache default depth
    private float defaultDepth;
    
    public UILabel expLabel;
    public UILabel levelLabel;
    public UILabel genLabel;
    public UILabel energyLabel;
    public UILabel conditionLabel;
    public UILabel cashLabel;
    public UILabel goldLabel;
    public UILabel fameLabel;
    public UILabel trainPointLabel;
    public UILabel ticketLabel;
    public UILabel blueprintLabel;
    public UILabel coinLabel;
    public UILabel spiritLabel;
	
	/// <summary>
	/// Last number shown for each label, keyed by the label itself; a label with no entry yet gets
	/// no animation on its next update.
	/// </summary>
	private Dictionary<UILabel, int> lastValue;


	// Use this for initialization
	void Awake () {
				
		lastValue = new Dictionary<UILabel, int>();
		
        //if this is a focus currency adjust the depth
        if (focusCurrency) {
            // A Camera must exist under this object; defaultDepth is filled only here, and
            // setFocus(true) restores this cached value.
            Camera focusCamera = GetComponentInChildren<Camera>();
            defaultDepth = focusCamera.depth;
            focusCamera.depth = FOCUS_DEPTH;
        }
	}
    
    [ContextMenu("Anchor Footer Content")]
    public void anchorToFooter() {
        //find footer
        GeneralFooter generalFooter = GameObject.FindObjectOfType<GeneralFooter>();
        
        //anchor by type
        if (focusCurrency) {
            // Focus and regular currencies have different child hierarchies, so the footer is
            // asked to anchor the matching inner Container.
            generalFooter.anchorFocusCurrency(gameObject);
        } else {
            generalFooter.anchorAdditionalContent(gameObject);
        }
    }
    
    //move the currency depth to make them focus
    public void setFocus(bool focus) {
        // Non-focus currencies ignore this call. With focus true the camera returns to the depth
        // cached in Awake; with false it goes to FOCUS_DEPTH.
        if (focusCurrency) {
            Camera focusCamera = GetComponentInChildren<Camera>();
            if (focus) {
                focusCamera.depth = defaultDepth;
            } else {
                focusCamera.depth = FOCUS_DEPTH;
            }
        }
    }
	
	public void updateData() {
		
		UserSelf userSelf = UserSelf.GetInstance();
		
		//EXP
		if (expLabel != null) {
			// The change animation uses the raw experience value, while the label shows the string
			// from getNextExpRateString.
			updateLabel(expLabel, userSelf.experience, userSelf.getNextExpRateString());
		}
		
        //Level
        if (levelLabel != null) {
            updateLabel(levelLabel, userSelf.level);
        }
        
        //Generation
        if (genLabel != null) {
            updateLabel(genLabel, userSelf.generation);
        }
        
		
		//Energy
		if (energyLabel!=null) {
            // The text shows current over configured maximum through the localized value-limit
            // template; only userSelf.energy is tracked for the change animation.
            updateLabel(energyLabel, userSelf.energy, 
                string.Format(Localization.Get("0000 General - Value Limit"), 
                    UtilTextFormat.FormatNumber((long)userSelf.energy),
                    UtilTextFormat.FormatNumber((long)SystemConfig.GetInstance().config.confEnergy.max)
                )
            );
        }
        
        //Condition
        if (conditionLabel != null) {
            updateLabel(conditionLabel, userSelf.condition,
                string.Format(Localization.Get("0000 General - Condition"), UtilTextFormat.FormatNumber((long)userSelf.condition))
            );
			// The color is reapplied on every update so it follows the current condition value.
			conditionLabel.color = UtilColor.GetInstance().getColorCondition(userSelf.condition);
        }

        //Cash
        if (cashLabel != null) {
            updateLabel(cashLabel, userSelf.cash);
        }

        //Gold
        if (goldLabel != null) {
            updateLabel(goldLabel, userSelf.gold);
        }
		
		//Fame
        if (fameLabel != null) {
            updateLabel(fameLabel, userSelf.reputation);
        }
		
		//Train Points
		if (trainPointLabel != null) {
			updateLabel(trainPointLabel, userSelf.trainPoints);
		}
		
		//Ticket
        if (ticketLabel != null) {
            // Token counts are read by ID; ticket, blueprint and coin each use their own fixed
            // token ID.
            updateLabel(ticketLabel, userSelf.getTokenAmount("TOK0003"));
        }
        
        //Blueprint
        if (blueprintLabel != null) {
            updateLabel(blueprintLabel, userSelf.getTokenAmount("TOK0002"));
        }
        
        //Coin
        if (coinLabel != null) {
            updateLabel(coinLabel, userSelf.getTokenAmount("TOK0001"));
        }
        
        //Spirit
        if (spiritLabel != null) {
            updateLabel(spiritLabel, userSelf.spirit,
				string.Format(Localization.Get("0000 General - Value Limit"), 
					UtilTextFormat.FormatNumber((long)userSelf.spirit),
					UtilTextFormat.FormatNumber((long)SystemConfig.GetInstance().config.confSpirit.max)
				)
			);
        }
    }
    
    //update label and show the animation
    public void updateLabel(UILabel label, int value) {
        // Shorthand that uses the number-formatted value itself as the label text.
        updateLabel (label, value, UtilTextFormat.FormatNumber((long)value));
    }
    
    public void updateLabel(UILabel label, int value, string text) {
        //if old value different with the new, show animation
        if (lastValue.ContainsKey(label) && lastValue[label] != value) {
            int diff = value - lastValue[label];
            
            string animSource = (diff < 0)
                                    ? "00 Prefab/General/General - Currency Animation Minus"
                                    : "00 Prefab/General/General - Currency Animation Plus";
            
            string showValue  = UtilGeneral.GetDiffValue(diff);
            
            // The animation is spawned under the label's parent; this method keeps no reference to
            // it.
            GameObject instance = UtilGeneral.ShowPrefab(animSource, label.transform.parent);
            
            instance.GetComponent<CurrencyAnimation>().setText(showValue);
        }
        
        // Stored before the text is set so the next call compares against this value.
        lastValue[label] = value;
        
        label.text = text;
    }
}
