/*
 * Holds the tiles of one grid row; fillContent indexes them by column.
 */
using UnityEngine;

public class GiftItemRow : MonoBehaviour {

	public GiftBoxItem[] itemList;
}
