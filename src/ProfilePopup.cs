/*
 * Shows a player profile with four tabbed panels, a 3D mannequin dressed as the user, and a
 * training timer. The open popup is kept in a static Instance so GetOverview and Close can reach
 * it. setType, and setUser for other players, must be called before Start, which picks the
 * displayed user from them. Start also makes every other mannequin in the scene non-interactive
 * and remembers its previous state, which hide restores. The mannequin and timer are visible only
 * on the overview and stats tabs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
//------------------------------------------------------------
//------------------------------------------------------------
public class ProfilePopup : MonoBehaviour{

    public enum PROFILE_TYPE { SELF = 0, OTHER = 1}

    /// <summary>
    /// Set in Awake and read by the static GetOverview and Close.
    /// </summary>
    private static ProfilePopup Instance;

    public ProfilePopupOverview     popupOverview;
    public ProfilePopupStats        popupStats;
    public ProfilePopupHistory      popupHistory;
    public ProfilePopupTrophy       popupTrophy;

    public List<UIToggle> toggleList;

    public Transform mannequinAnchor;
    public Camera mannequinAnchorCamera;
    public Transform containerMannequin;

    public Transform containerTimer;
    [HideInInspector]
    public MannequinModel mannequin;

    private PROFILE_TYPE mType;
    private BaseUserOverview mUser;

    private MannequinModel[]    allMannequin;
    /// <summary>
    /// Saved isInteractive flags, by the same index as allMannequin. The entry for this popup's own
    /// mannequin stays false and is never used.
    /// </summary>
    private bool[]              interactiveData;

    //------------------------------------------------------------
    public static ProfilePopupOverview GetOverview() {
        // Unity's overloaded null check treats a destroyed popup as null. Returns null unless the
        // popup exists and the overview tab is the active one.
        if ( Instance != null && Instance.gameObject != null && Instance.popupOverview.gameObject.activeSelf ) {
            return Instance.popupOverview;
        }else{
            return null;
        }
    }

    public static void Close() {
        if ( Instance != null && Instance.gameObject != null ) {
            Instance.hide();
        }
    }

    //------------------------------------------------------------
    void Awake(){
        Instance = this;

        for( int i=0; i < toggleList.Count; i++) {
            // Every toggle shares one handler, which uses the toggle's position in toggleList to
            // pick the tab.
            EventDelegate.Set( toggleList[i].onChange, onToggleChange);
        }

        mannequin = MannequinModel.GenerateModel(containerMannequin, mannequinAnchor, mannequinAnchorCamera, 8);
        Vector3 localPosition = mannequin.transform.localPosition;
        localPosition.y = -0.09f;
        mannequin.transform.localPosition = localPosition;
        // The mannequin camera starts disabled; delayMannequinCamera turns it on three frames
        // later.
        mannequin.cam.enabled = false;
        StartCoroutine( delayMannequinCamera());

        TrainingTimer timer = UtilGeneral.ShowPrefab("00 Prefab/Shared/Training Timer", containerTimer).GetComponent<TrainingTimer>();
        timer.labelPosition = new Vector3(118, 4, 0);

        // When training expires, the stats panel is refreshed if it is visible.
        timer.onExpire = onTrainingExpire;
    }

    private IEnumerator delayMannequinCamera() {
        yield return null;
        yield return null;
        yield return null;
        mannequin.cam.enabled = true;
    }

    //------------------------------------------------------------
    private void Destroy() {
        Instance = null;
    }

    //------------------------------------------------------------
    void Start () {
        // Finds every mannequin in the scene, including this popup's own, which the loop skips.
        allMannequin		= GameObject.FindObjectsOfType<MannequinModel>();
        interactiveData     = new bool[allMannequin.Length];
		for( int k=0;k<allMannequin.Length;k++) {
            if ( allMannequin[k] != mannequin ) {
                interactiveData[k] = allMannequin[k].isInteractive;
                allMannequin[k].isInteractive = false;
            }
		}

        // For SELF the current user is shown. Otherwise getUser returns the value given to
        // setUser, so it must already be set.
        mUser = getType() == PROFILE_TYPE.SELF ? UserSelf.GetInstance() : getUser();
        mannequin.changeAvatar(mUser.avatar);
        mannequin.changeEquip(mUser.equipments);
        mannequin.cycleSetIdle();
    }

    private void onTrainingExpire() {
        if ( popupStats.gameObject.activeSelf ) {
            popupStats.refresh();
        }
    }

    public void hide() {
        for( int k=0;k<allMannequin.Length;k++) {
            if ( allMannequin[k] != mannequin ) {
                // Restores each other mannequin's interactivity from the flags saved in Start.
                allMannequin[k].isInteractive = interactiveData[k];
			}
		}

        gameObject.SetActive(false);
        Destroy(gameObject);
    }

    //------------------------------------------------------------
    void onToggleChange() {
        UIToggle ut = UIToggle.current;
        // onChange also fires for the toggle that turns off; only the one turning on is handled.
        if ( ut.value == false )return;

        // Index 0 is overview, 1 stats, 2 history and 3 trophy. Any other index leaves every panel
        // hidden and the mannequin off.
        int idx = toggleList.IndexOf(ut);

        bool showMannequin = false;

        // All panels are hidden first, so only the chosen one ends up active.
        popupOverview.gameObject.SetActive(false);
        popupStats.gameObject.SetActive(false);
        popupHistory.gameObject.SetActive(false);
        popupTrophy.gameObject.SetActive(false);

        switch( idx ) {
            case 0: popupOverview.gameObject.SetActive(true);showMannequin = true;break;
            case 1: popupStats.gameObject.SetActive(true);showMannequin = true;break;
            case 2: popupHistory.gameObject.SetActive(true);break;
            case 3: popupTrophy.gameObject.SetActive(true);break;
        }
        mannequin.gameObject.SetActive(showMannequin);
        containerTimer.gameObject.SetActive(showMannequin);
    }

    //------------------------------------------------------------
    public void setType( PROFILE_TYPE type ){
        this.mType = type;
    }

    public PROFILE_TYPE getType() { 
        return this.mType;
    }

    //------------------------------------------------------------
    public void setUser( BaseUserOverview user ) {
        this.mUser = user;
    }

    public BaseUserOverview getUser() { 
        return this.mUser;
    }

}
