/*
 * Shows a large text update popup whose five text fields and timestamp all come from the
 * positional data list, then wires the continue button to the caller's callback.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;

public class PopupNewsGeneralLarge : MonoBehaviour
{
    public UILabel popupTitleLabel;
    public UILabel contentTitleLabel;
    public UILabel timeTitleLabel;
    public UILabel subTitleLabel;
    public UILabel contentDescLabel;
    public UILabel continueLabel;
    public UIButton continueButton;

    public static void Show(BaseNews newsData, EventDelegate.Callback callback)
    {
        GameObject popupGeneralLarge = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Latest Updates");
        PopupNewsGeneralLarge component = popupGeneralLarge.GetComponent<PopupNewsGeneralLarge>();

        component.show(newsData, callback);
    }

    public void show(BaseNews newsData, EventDelegate.Callback callback)
    {
        this.popupTitleLabel.text = (string) newsData.dataList[0];
        this.contentTitleLabel.text = (string) newsData.dataList[1];
        this.subTitleLabel.text = (string) newsData.dataList[2];
        this.contentDescLabel.text = (string) newsData.dataList[3];
        this.continueLabel.text = (string) newsData.dataList[4];
        // Unlike the other news popups here, the displayed time is the sixth data entry cast to
        // int, not the news item's own timestamp.
        this.timeTitleLabel.text = UtilTime.GetFormattedLocalTime((int) newsData.dataList[5], UtilTime.TimeFormat.FULL);
        
        EventDelegate.Add(this.continueButton.onClick, callback);
    }
}
