/*
 * Holds two social channel names and the game title string.
 */
using UnityEngine;

public class ConstVar : MonoBehaviour
{
    public const string CHANNEL_FACEBOOK = "facebook";
    public const string CHANNEL_TWITTER = "twitter";
    public const string GAME_TITLE = "Fantasista";
}
