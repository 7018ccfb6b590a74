/*
 * Shows a news poster: the first data entry is an image address and the second is the button
 * caption, and a coroutine downloads the image into the texture.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;

public class PopupNewsGeneralPoster : MonoBehaviour
{
    public UITexture posterTexture;
    public UILabel continueLabel;
    public UIButton continueButton;

    public static void Show(BaseNews newsData, EventDelegate.Callback callback)
    {
        GameObject popupGeneralPoster = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup News Poster");
        PopupNewsGeneralPoster component = popupGeneralPoster.GetComponent<PopupNewsGeneralPoster>();

        component.show(newsData, callback);
    }

    public void show(BaseNews newsData, EventDelegate.Callback callback)
    {
        string imgUrl = (string) newsData.dataList[0];
        string button = (string) newsData.dataList[1];

        this.continueLabel.text = button;

        EventDelegate.Add(this.continueButton.onClick, callback);

        // The coroutine runs on this component, so Unity stops it if this object is destroyed or
        // deactivated before the download finishes; the label and button are already set and do
        // not wait for it.
        base.StartCoroutine(DiskAssetsManager.LoadDownloadTexture(posterTexture, imgUrl));
    }
}
