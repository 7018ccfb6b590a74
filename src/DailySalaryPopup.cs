/*
 * Fills a salary popup from the current player: the club name and logo when the player has a club,
 * today's date, the daily login salary and the player's full name. It then plays a particle
 * effect. hide invokes the callback stored by show before closing the popup.
 */
using UnityEngine;

public class DailySalaryPopup : MonoBehaviour
{
    public UILabel clubNameLabel;
    public UITextureSwitcher clubLogoTexture;
    public UILabel dateLabel;
    public UILabel salaryLabel;
    public UILabel nameLabel;

    private OnHide onHide;

    public void show (OnHide callback)
    {
        UserSelf userSelf = UserSelf.GetInstance ();
        int salary = userSelf.extraData.dailyLogin.salary;

        // With no club ID, the club label and logo keep whatever the prefab shows.
        if (!string.IsNullOrEmpty (userSelf.clubDetails.clubID))
        {
            clubNameLabel.text = userSelf.clubDetails.name;
            clubLogoTexture.loadTexture (UtilClub.GetClubLogo(userSelf.clubDetails.clubID));
        }
        dateLabel.text = UtilTime.GetFormattedLocalTime (UtilTime.TimeFormat.DATE_MONTH_YEAR2);
        salaryLabel.text = UtilTextFormat.FormatNumber (salary);
        nameLabel.text = userSelf.getFullName ();

        onHide = callback;

        UtilGeneral.ShowPrefabParticle3D ("00 Prefab/Vfx_Particles/Vfx_popupreward_particle", transform);
    }

    public void hide ()
    {
        if (onHide != null)
        {
            onHide ();
        }

        gameObject.GetComponent<PopupDestroy> ().Hide ();
    }

    public delegate void OnHide ();
}
