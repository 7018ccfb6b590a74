/*
 * Shows a text news popup with one character illustration. The date comes from the news timestamp.
 * Five text entries fill the titles, description and button caption, and a sixth entry picks which
 * character block is visible. The continue button is wired to the caller's callback.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;

public class PopupNewsGeneralCharacter : MonoBehaviour
{
    public UILabel popupTitleLabel;
    public UILabel contentTitleLabel;
    public UILabel timeTitleLabel;
    public UILabel subTitleLabel;
    public UILabel contentDescLabel;
    public UILabel continueLabel;
    public UIButton continueButton;

    public GameObject[] characterBlocks;

    private const int MARIA_NORMAL_HAPPY = 0;
    private const int MARIA_EXHAUSTED_TENSE = 1;
    private const int WEYNER_NORMAL_HAPPY = 2;
    private const int ISABELLA_EXHAUSTED_SAD = 3;
    private const int ISABELLA_SPIRITED_JOY = 4;
    
    public static void Show(BaseNews newsData, EventDelegate.Callback callback)
    {
        GameObject popupGeneralCharacter = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup News Character");
        PopupNewsGeneralCharacter component = popupGeneralCharacter.GetComponent<PopupNewsGeneralCharacter>();

        component.show(newsData, callback);
    }

    public void show(BaseNews newsData, EventDelegate.Callback callback)
    {
        this.timeTitleLabel.text = UtilTime.GetFormattedLocalTime(newsData.timestamp, UtilTime.TimeFormat.FULL);
        this.popupTitleLabel.text = (string) newsData.dataList[0];
        this.contentTitleLabel.text = (string) newsData.dataList[1];
        this.subTitleLabel.text = (string) newsData.dataList[2];
        this.contentDescLabel.text = (string) newsData.dataList[3];
        this.continueLabel.text = (string) newsData.dataList[4];

        // Only the block whose index equals the sixth entry is switched on and all others are
        // switched off; a value outside the array, such as -1, hides every character.
        int charIdx = (int) newsData.dataList[5];
        for (int i = 0; i < this.characterBlocks.Length; ++i)
        {
            this.characterBlocks[i].SetActive(i == charIdx);
        }
        
        EventDelegate.Add(this.continueButton.onClick, callback);
    }
}
