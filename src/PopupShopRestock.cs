/*
 * Shows a one-time notice when the equipment shop's current stock ID counts as new in persisted
 * data and the shop feature is unlocked. HoldCheck stays true from the moment the notice is shown
 * until hide or gotoShop clears it, and while it is set HandleCompletedRequirement returns false.
 */
using UnityEngine;
//-------------------------------------------------------------
//-------------------------------------------------------------
public class PopupShopRestock : MonoBehaviour {

    public static bool HoldCheck;

    //-------------------------------------------------------------
    public static void Reset() {
        HoldCheck = false;
    }

    public static bool HandleCompletedRequirement() {
        UserSelf userSelf = UserSelf.GetInstance();

        // Read before the HoldCheck test, so the shop config is queried on every call.
        string shopEquipID = SystemShopEquipments.GetInstance().getSystemShopEquip().contentID;

        if ( 
                !HoldCheck &&
                !userSelf.isFeatureLocked("shop_equipments") && 
                UserPersistence.GetInstance().general.isNewShopID( shopEquipID )
             )
        {
            HoldCheck = true;
            ShowPopup();
            // Returning true tells the caller a popup is now showing.
            return true;
        }

        return false;
    }

    private static void ShowPopup() {
        UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Shop Restocked");
    }

    //-------------------------------------------------------------
    public void hide() {

        HoldCheck = false;

        gameObject.SetActive(false);
        Destroy(gameObject);
    }

    //-------------------------------------------------------------
    public void gotoShop() {
        HoldCheck = false;
        // Leaves through a scene change without destroying the popup, so HoldCheck is cleared
        // first to keep later checks from being blocked.
        ChangeScene.Go("1301 Shop Equipment Screen");
    }
}
