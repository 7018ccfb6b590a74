/*
 * Maps the Escape key (the Android back button) to one of three actions chosen by option: pausing
 * the MatchController, running the UIButton's onClick delegates, or playing the UIPlayTween
 * forward. Each action needs its component on the same GameObject.
 */
using UnityEngine;

public class MatchBack : MonoBehaviour
{

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            switch (option)
            {
                case BackOption.BackPause:
                    MatchController mc = this.GetComponent<MatchController>();
                    mc.togglePause();
                    break;
                case BackOption.BackClick:
                    EventDelegate.Execute(this.GetComponent<UIButton>().onClick);
                    break;
                case BackOption.BackTween:
                    this.GetComponent<UIPlayTween>().Play(true);
                    break;
            }
        }
    }
    public enum BackOption
    {
        BackPause, //untuk match
        BackClick,
        BackTween
    }

    public BackOption option;
}
