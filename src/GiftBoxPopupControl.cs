/// <summary>
/// Registers the single and multi receive popups with the BaseMultiPopupControl base and opens them
/// with a gift. It also builds two confirmation dialogs from a prefab: one that runs
/// screen.claimAllGifts on accept, and a result notice.
/// </summary>
public class GiftBoxPopupControl : BaseMultiPopupControl 
{
    public GiftBoxScreen screen;
    public GiftBoxPopupReceiveSingle popupReceiveSingle;
    public GiftBoxPopupReceiveMulti popupReceiveMulti;

	#region System Function

	private void Awake()
    {
        // Registration must happen before show can switch between these popups.
        registerPopup(popupReceiveSingle.gameObject);
        registerPopup(popupReceiveMulti.gameObject);
	}

	#endregion

	#region Show Popup

    public void showReceiveSingle(BaseGift gift)
	{
		// The base show is called first, then the popup is filled with the gift.
		show(popupReceiveSingle.gameObject);
		popupReceiveSingle.show(gift);
	}

    public void showReceiveMulti(BaseGift gift)
    {
        show(popupReceiveMulti.gameObject);
        popupReceiveMulti.show(gift);
    }

    public void showReceiveAll()
    {
        // Accepting calls screen.claimAllGifts; the null callback makes cancel only close the
        // dialog.
        GeneralPopupConfirmation popup = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Confirmation").GetComponent<GeneralPopupConfirmation>();
        popup.activateLayoutAcceptCancel(Localization.Get("2301 Popup Receive All - Title"),
                                         Localization.Get("2301 Popup Receive All - Label Info"),
                                         screen.claimAllGifts, null);
        popup.setLayoutAcceptCancelBtnText(Localization.Get("2301 Popup Receive All - Action"), Localization.Get("0000 Confirmation - Cancel"));
    }

    public void showResult()
    {
        GeneralPopupConfirmation popup = UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Confirmation").GetComponent<GeneralPopupConfirmation>();
        // Shown by the screen's claim callbacks once rewards come back; accept does nothing
        // further.
        popup.activateLayoutAccept(Localization.Get("2301 Popup Result - Title"),
                                   Localization.Get("2301 Popup Result - Label Info"), null);
        popup.setLayoutAcceptBtnText(Localization.Get("0000 Confirmation - Accept"));
    }

	#endregion
}
