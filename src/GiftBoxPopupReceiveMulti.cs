/*
 * Shows every reward of a multi-reward gift in a grid, then claims the gift through the screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class GiftBoxPopupReceiveMulti : MonoBehaviour 
{
    private const int CONTENT_WIDTH = 148;
    private const int CONTENT_HEIGHT = 165;
    
    #region Function controller
    
    public GiftBoxScreen screen;
    
    #endregion
    
    #region UI_Components
    
    public Transform itemContainer;
    
    #endregion

    #region UI_Data

    private List<GameObject> itemObjects;
    private BaseGift giftData;

    #endregion

    public void show(BaseGift gift)
    {
        // A null gift leaves the previous contents in place.
        if (gift == null)
        {
            return;
        }

        // The previous reward objects are destroyed before the grid is rebuilt for the new gift.
        if (itemObjects != null)
        {
            foreach (GameObject obj in itemObjects)
            {
                Object.Destroy(obj);
            }
        }

        giftData = gift;
        itemObjects = UtilReward.SetMultiReward(giftData.rewards, itemContainer);

        for (int i = 0; i < itemObjects.Count; i++)
        {
            // Four items per row: item 5 goes to column 1, row 1, at (148, -165).
            itemObjects[i].transform.localPosition = new Vector3((i % 4) * CONTENT_WIDTH, (i / 4) * -CONTENT_HEIGHT, 0);
        }
    }

    /* -----------------------------------------------------------------------------
     *                    Packet And ActionController Function
     * ----------------------------------------------------------------------------- */

    public void claimMultiGift()
    {
        if (giftData == null)
        {
            return;
        }

        // Claims the whole gift by collID; hiding the popup is left to the screen's callback.
        screen.claimOneGift(giftData.collID);
    }
}
