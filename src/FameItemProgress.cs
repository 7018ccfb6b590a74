/*
 * Shows one fame level entry with its target fame. Once the user's fame level has reached that
 * level, the icon, achieved marker and level title appear. Until then, the locked block and the
 * locked title appear instead.
 */
using UnityEngine;

public class FameItemProgress : MonoBehaviour
{
  public UITextureSwitcher iconTexture;
  public GameObject lockedBlock;
  public UILabel titleLabel;
  public UILabel targetLabel;
  public GameObject achievedBlock;

  public void setContent(int level, int fameTarget)
  {
    this.targetLabel.text = UtilTextFormat.FormatNumber(fameTarget);
    // Reached means greater than or equal; e.g. a user at fame level 3 sees levels 1 to 3 as
    // achieved.
    if (UserSelf.GetInstance().fameLevel >= level)
    {
      this.iconTexture.gameObject.SetActive(true);
      this.lockedBlock.SetActive(false);
      this.achievedBlock.SetActive(true);
      this.titleLabel.text = Localization.Get("0000 Fame - Title " + level);
      UtilGeneral.SetFameTexture(this.iconTexture, level);
    }
    else
    {
      this.iconTexture.gameObject.SetActive(false);
      this.lockedBlock.SetActive(true);
      this.achievedBlock.SetActive(false);
      this.titleLabel.text = Localization.Get("0901 Fame - Locked");
    }
  }
}
