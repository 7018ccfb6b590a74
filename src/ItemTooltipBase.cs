/*
 * Holds a placement choice: default, forced left or forced right.
 */
using UnityEngine;


public class ItemTooltipBase : MonoBehaviour {
    public enum Behaviour {
        DEFAULT,
        FORCE_LEFT,
        FORCE_RIGHT
    }

    public Behaviour behaviour = Behaviour.DEFAULT;
}
