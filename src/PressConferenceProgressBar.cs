/*
 * Draws one club's half of the home/away bar: the caller sets its width, and the arrow and spirit
 * icons show only for the dominant side.
 */
using UnityEngine;

public class PressConferenceProgressBar : MonoBehaviour {
    public UISprite progressBar;
    public GameObject iconArrow;
    public UITextureSwitcher textureLogoClub;
    public Transform iconSpirit;

    void Start() {
        iconArrow.SetActive(false);
        iconSpirit.gameObject.SetActive(false);
    }

    public void adjustBar(string clubID, int width, bool isDominant) {
        progressBar.width = width;
        iconArrow.SetActive(isDominant);
        iconSpirit.gameObject.SetActive(isDominant);
        // A null or empty club id loads an empty string instead of looking up a logo.
        textureLogoClub.loadTexture(!string.IsNullOrEmpty(clubID) ? UtilClub.GetClubLogo(clubID) : string.Empty);
    }
}
