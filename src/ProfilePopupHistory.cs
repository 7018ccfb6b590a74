/*
 * Fills the history tab on each enable with one row per history entry, for either the current user
 * or the user set on the popup, plus totals for each record type. Rows are cloned from the first
 * row as needed, reused on later enables, and hidden when there are more rows than entries. The
 * average rating label also gets a gradient colored by the rating value.
 */
using UnityEngine;
using System.Collections.Generic;
//----------------------------------------------------------------
//----------------------------------------------------------------
public class ProfilePopupHistory : MonoBehaviour {
    
    /// <summary>
    /// Vertical spacing between rows: row i sits at y = i * -51, so row 3 is at -153.
    /// </summary>
    private const int ITEM_HISTORY_HEIGHT = 51;

    public ProfilePopup     popup;

    public UILabel appsLabel;
    public UILabel yellowCardLabel;
    public UILabel redCardLabel;
    public UILabel goalLabel;
    public UILabel assistLabel;
    public UILabel tackleLabel;
    public UILabel saveLabel;
    public UILabel clnsLabel;
    public UILabel momLabel;
    public UILabel avrLabel;

    public Transform historyContainer;
    public List<ProfilePopupItemHistory> histories;

    //----------------------------------------------------------------
    void OnEnable() {
        refresh();
    }
    
    //----------------------------------------------------------------
    private void refresh() {
        UtilColor util = UtilColor.GetInstance();

        List<BaseUser.UserHistory> list;
        if( popup.getType()==ProfilePopup.PROFILE_TYPE.SELF){
            UserSelf userSelf = UserSelf.GetInstance();
            list = userSelf.history;
        }else{
            BaseUserOverview user = popup.getUser();
		    // An OTHER profile with no user set leaves the tab as it was.
		    if ( user == null )return;
            list = user.history;
        }
        
        
        // histories[0] is the template row. Rows are cloned only for entries past the existing
        // rows, so later enables reuse them.
        for( int i=histories.Count; i < list.Count;i++) {
            Vector3 itemPos = new Vector3(0, i * -ITEM_HISTORY_HEIGHT);
            // Needs histories to hold at least the template row whenever the list is longer than
            // the existing rows.
            ProfilePopupItemHistory item = UtilGeneral.ShowPrefab(histories[0].gameObject, historyContainer, itemPos).GetComponent<ProfilePopupItemHistory>();

            histories.Add(item);
        }

        // Each used row is shown and refilled, so reused rows don't keep old data.
        for( int i=0;i<list.Count;i++) {
            histories[i].gameObject.SetActive(true);
            histories[i].setHistory(list[i]);
            histories[i].refresh();
        }

        // Extra rows are hidden. For example, 5 rows and 3 entries hide rows 3 and 4.
        for( int i=list.Count; i < histories.Count;i++) {
            histories[i].gameObject.SetActive(false);
        }

        // Each label shows the total for one record type over the whole list.
        appsLabel.text      = UtilClub.GetTotalRecordString(list, BaseUser.REC_TYPE.REC_APPS);
        yellowCardLabel.text= UtilClub.GetTotalRecordString(list, BaseUser.REC_TYPE.REC_YCARDS);
        redCardLabel.text   = UtilClub.GetTotalRecordString(list, BaseUser.REC_TYPE.REC_RCARDS);
        goalLabel.text      = UtilClub.GetTotalRecordString(list, BaseUser.REC_TYPE.REC_GOALS);
        assistLabel.text    = UtilClub.GetTotalRecordString(list, BaseUser.REC_TYPE.REC_ASSISTS);
        tackleLabel.text    = UtilClub.GetTotalRecordString(list, BaseUser.REC_TYPE.REC_TACKLE);
        saveLabel.text      = UtilClub.GetTotalRecordString(list, BaseUser.REC_TYPE.REC_CONCEDED);
        clnsLabel.text      = UtilClub.GetTotalRecordString(list, BaseUser.REC_TYPE.REC_CSHEETS);
        momLabel.text       = UtilClub.GetTotalRecordString(list, BaseUser.REC_TYPE.REC_MOM);
        avrLabel.text       = UtilClub.GetTotalRecordString(list, BaseUser.REC_TYPE.REC_AVGRATINGS);
                
        // The average rating is also read as a number to choose the gradient colors.
        double avgRating    = UtilClub.GetTotalRecord(list, BaseUser.REC_TYPE.REC_AVGRATINGS);
        avrLabel.applyGradient  = true;
        avrLabel.gradientTop    = util.getColorRatingGradTop(avgRating);
        avrLabel.gradientBottom = util.getColorRatingGradBtm(avgRating);
    }

    
}
