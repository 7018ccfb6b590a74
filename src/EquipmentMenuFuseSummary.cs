/*
 * A summary shown before a fuse. It draws the equipment with the stats the main card would raise,
 * the success chance from the material cards and the cost of filling the next slot, and it sends
 * the fuse request. The screen supplies the equipment, card and materials through the setters, and
 * refresh or OnEnable draws them. fuseEquipment opens a progress popup and passes the callback it
 * returns to the request. fuseEquipmentCallback then updates cash, cards and spirit from the
 * reply, replaces mEquipment with the returned data, and clears the card and materials here and in
 * the fuse and material menus. Finally it shows the success, failure or broken result and returns
 * to submenu level 1.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

public class EquipmentMenuFuseSummary : MonoBehaviour
{
    public EquipmentScreen screen;
    
    public GameObject fuseDetailButton;
    public SkillCardDetailLarge fuseDetail;
    public EquipmentDetailLarge equipmentDetail;

    public UILabel chanceLabel;
    public UILabel costLabel;

    public UIButton materialAddButton;
    
    private EquipmentAction action;
    private UserSelf user;

    private BaseUserSelf.UserEquipment mEquipment;
    private BaseUserSelf.UserCard mFuseCard;
    private List<BaseUserSelf.UserCard> mMaterials;
    private bool isInit;

	void Awake ()
    {
        action = EquipmentAction.GetInstance();
        user = UserSelf.GetInstance();

        // Created here so clearMaterials and the callback's Clear have a list to work on.
        mMaterials = new List<BaseUserSelf.UserCard>();

        isInit = true;
	}

    void OnEnable()
    {
        screen.content3D.SetActive(false);

        refresh();
    }

    private void adjustInfo()
    {
        if(!isInit)
        {
            return;
        }

        // The footer follows the card choice even when no equipment is set yet.
        if (mFuseCard == null)
        {
            screen.footer.disableAction();
        }
        else
        {
            screen.footer.enableAction();
        }

        if (mEquipment == null)
        {
            return;
        }

        // Stays null without a main card, and adjustEquipmentFuse receives null.
        List<string> incStats = null;
        if (mFuseCard != null)
        {
            incStats = action.getIncStat(mFuseCard.element);
        }

        equipmentDetail.setEquipment(mEquipment, action.isEquipmentEquipped(mEquipment.itemID, mEquipment.uidx));
        equipmentDetail.adjustEquipmentFuse(incStats);

        // The cost is for the next slot. For example, with 2 slots used the request asks for slot
        // 3.
        int cost = action.getFuseCost(mEquipment.numUsedSlot + 1, mEquipment.equipLvl, mEquipment.grade);
        float chance = action.getFuseChance(mEquipment, mMaterials);
        // The chance is formatted with "n0", so it has no decimals.
        chanceLabel.text = string.Format(Localization.Get("0000 General - Percent"), UtilTextFormat.FormatNumber(chance, "n0"));
        costLabel.text = UtilTextFormat.FormatNumber(cost);

        if (mFuseCard != null)
        {
            fuseDetailButton.SetActive(false);

            fuseDetail.gameObject.SetActive(true);
            fuseDetail.setCard(mFuseCard);
            fuseDetail.refresh();

            materialAddButton.isEnabled = true;
        }
        else
        {
            fuseDetailButton.SetActive(true);
            fuseDetail.gameObject.SetActive(false);
            materialAddButton.isEnabled = false;
        }
    }	

    public void showMenuFuseAddMaterials()
    {
        screen.showMenuFuseAddMaterials(mEquipment, mFuseCard, mMaterials);
    }

    public void setEquipment(BaseUserSelf.UserEquipment equipment)
    {
        mEquipment = equipment;
    }

    public void setFuseCard(BaseUserSelf.UserCard card)
    {
        mFuseCard = card;
    }

    /// <summary>
    /// Copies into a new list, so later additions or removals in the caller's list do not change
    /// it.
    /// </summary>
    public void setMaterialsCard(List<BaseUserSelf.UserCard> materials)
    {
        mMaterials = new List<BaseUserSelf.UserCard>();
        mMaterials.AddRange(materials);
    }

    public void clearFuseCard()
    {
        mFuseCard = null;
    }

    public void clearMaterials()
    {
        if(mMaterials != null)
        {
            mMaterials.Clear();
        }
    }

    public void refresh()
    {
        adjustInfo();
    }

    public BaseUserSelf.UserEquipment getFuseEquipment()
    {
        return mEquipment;
    }

    public void fuseEquipment()
    {
        if(mEquipment == null || mFuseCard == null)
        {
            // Without both equipment and a main card, only a warning is logged and no request is
            // sent.
            Debug.LogWarning("#1001");
            return;
        }

        if(mMaterials == null)
        {
            mMaterials = new List<BaseUserSelf.UserCard>();
        }

        // The popup wraps fuseEquipmentCallback, and the request reports through the wrapper.
        ActionRequest.RequestCallback onFuseCallback = screen.popupConfirmation.showProgressionFuse(fuseEquipmentCallback);
        EquipmentRequestHandler.FuseEquipment(mEquipment.itemID, mEquipment.uidx, mFuseCard, mMaterials, mEquipment.numUsedSlot, onFuseCallback);
    }

    private void fuseEquipmentCallback(string type, JObject data)
    {
        screen.popupConfirmation.hide();

        // Read before mFuseCard is cleared below, because the result popup needs the name.
        string fuseName = mFuseCard.name;

        user.cash = (int)data["currcash"];
        user.syncDataWithJSON("cards", data["usercards"]);
        user.modifySpirit((int)data["spiritincr"]);

        bool isSuccess = (bool)data["success"];
        bool isBreak = (bool)data["break"];        

        // The reply's equipdata replaces the local item and is handed to the user through
        // setNewEquipment.
        mEquipment = data["equipdata"].ToObject<BaseUserSelf.UserEquipment>();
        string statList = (string)data["bonusstat"];

        mFuseCard = null;
        mMaterials.Clear();
        screen.menuFuse.clearFuseCard();
        screen.menuMaterial.clearMaterials();

        user.setNewEquipment(mEquipment);

        if (isSuccess)
        {
            screen.popupResult.showUpgrade(mEquipment, statList, fuseName);            
        }
        else
        {            
            // Only the failure paths read durrpenalty. A break also resets the main menu's
            // selection and redresses the character model.
            int durabilityPenalty = (int)data["durrpenalty"];

            if(isBreak)
            {
                screen.menuMain.resetSelected();
                screen.popupResult.showUpgradeBroken(mEquipment, durabilityPenalty);
                screen.charModel.changeEquip(user.equipments);
            }
            else
            {
                screen.popupResult.showUpgradeFail(mEquipment, durabilityPenalty);
            }
        }

        // Every outcome returns to submenu level 1 and updates the footer.
        screen.submenuManager.gotoSubMenuLevel(1);
        screen.submenuMain.adjustSubMenuIndicator();
        
        screen.footer.updateFooter();
    }
}
