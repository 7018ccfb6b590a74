/*
 * Holds references to the match-start screen's loading block, error buttons, start button and
 * tutorial tab, which other code shows and hides.
 */
using UnityEngine;

public class MatchStartView : MonoBehaviour
{
    public UILabel loadingLabel;
    public GameObject loadingBlock;
    public GameObject loadingContentBlock;
    public TweenRotation tweenRotation;
    public GameObject buttonError2;
    public GameObject buttonError1;
    public GameObject buttonStartMatch;
    public UIToggle buttonCheck;
    public GameObject tutorialBlock;

    /// <summary>
    /// The ContextMenu attribute lets this be run from the component's menu in the editor, to fill
    /// the fields from the child hierarchy by name.
    /// </summary>
    [ContextMenu("InitFind")]
    public void InitFind()
    {
        // Each lookup walks a fixed child path, so renaming or moving any of these children makes
        // the matching line throw a NullReferenceException.
        loadingLabel = transform.Find("Block Loading").Find("Label Loading").GetComponent<UILabel>();
        loadingContentBlock = transform.FindChild("Block Loading Content").gameObject;
        tweenRotation = transform.FindChild("Block Loading").FindChild("Icon Loading").GetComponent<TweenRotation>();
        buttonError2 = transform.FindChild("Block Loading").FindChild("Button Error 2").gameObject;
        loadingBlock = transform.FindChild("Block Loading").gameObject;
        buttonStartMatch = transform.FindChild("Btn Start Match").gameObject;
        buttonError1 = transform.FindChild("Block Loading").FindChild("Button Error 1").gameObject;
        buttonCheck = transform.Find("Btn Start Match").Find("Button Check").GetComponent<UIToggle>();
        tutorialBlock = transform.Find("Tutorial Tab Option").gameObject;
    }
}
