#region using
//C#
//Unity
using UnityEngine;
#endregion

/// <summary>
/// Holds only one sprite and two labels set in the Inspector.
/// </summary>
public class MatchBaseStatsObjectView : MonoBehaviour
{
    public UISprite iconEvent;
    public UILabel labelName;
    public UILabel labelTime;
}
