/*
 * Holds one callback set through setCallback and runs it, if it is set, when finish is called.
 */
using UnityEngine;

public class PopupProgression : MonoBehaviour {
	public delegate void OnFinish();
	private OnFinish onFinish;

    public void setCallback(OnFinish callback) {
    	onFinish = callback;
    }

    public void finish() {
    	if (onFinish != null) {
    		onFinish();
    	}
    }
}
