/*
 * Holds one label reference for other code to read or set.
 */
using UnityEngine;

public class GuidingArrow : MonoBehaviour {
    public UILabel label;
}
