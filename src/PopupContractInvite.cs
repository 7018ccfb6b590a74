/*
 * Decides whether the contract invite popup should appear and shows it once all requirements hold.
 * HoldCheck blocks repeat checks while the popup is up; hide or Reset clears it.
 */
using UnityEngine;

public class PopupContractInvite : MonoBehaviour {
    public static bool HoldCheck = false;
  
    public static void Reset() {
        HoldCheck = false;
    }

    public static bool IsRequirementCompleted() {
        UserSelf self = UserSelf.GetInstance();
        UserPersistence.UserTutorial tut = UserPersistence.GetInstance().tutorial;
        // All of these must hold: no hold is active, the invite has not been viewed, the club
        // feature is unlocked, the player is in no club, reputation is at least the contract
        // threshold, and the skill-card intro has been passed.
        bool isCompleted = (!HoldCheck
                       && !tut.isInviteViewed()
                       && !self.isFeatureLocked("club")
                       && string.IsNullOrEmpty(self.clubDetails.clubID)
                       && self.reputation >= UtilGeneral.GetContractFame()
                       && tut.isIntroPass(UtilTutorial.INTRO_GOALS_USE_SKILL_CARD));

        return isCompleted;
    }

    /// <summary>
    /// Shows popup only if contract requirement is completed.
    /// </summary>
    /// <returns><c>true</c> when requirement is completed and show the popup</returns>
    public static bool HandleCompletedRequirement() {
        if (IsRequirementCompleted()) {
            HoldCheck = true;
            ShowPopup();
            return true;
        }
        return false;
    }

    private static void ShowPopup() {
        UtilGeneral.ShowPrefab("00 Prefab/Popups/Popup Contract Invite");
        // Marking the invite as viewed makes every later requirement check fail.
        UserPersistence.GetInstance().tutorial.setInviteViewed(true);
    }

    /// <summary>
    /// Clears the hold before moving to the contract screen, so later checks can run again.
    /// </summary>
    public void hide() {
        HoldCheck = false;
        ChangeScene.Go("1401 Contract Screen");
    }
}
