/*
 * Routes match UI commands to either IntroMatchController or MatchController, based on the static
 * IsIntroMatch flag. Awake enables exactly one of the two controllers, and each public method
 * forwards to the controller for the current mode. Because the flag is static, it keeps its value
 * across scene loads. It must therefore be set before this object's Awake runs, and Reset returns
 * it to the standard match.
 */
using UnityEngine;

public class MatchControlSwitcher : MonoBehaviour
{
    /// <summary>
    /// The flag is read in Awake and again on every forwarded call. Changing it after Awake sends
    /// later calls to the other controller without enabling that controller.
    /// </summary>
    public static bool IsIntroMatch = false;
    public MatchController standardController;
    public IntroMatchController introController;

    // Akhiran IsIntroMatch kerjaan gw - buat save posisi nantik pindah screen
    // kalau intromatch pindah dan pindah lg intromatch nya bisa tau
    public static void Reset()
    {
        IsIntroMatch = false;
    }

    /// <summary>
    /// Enabling only one controller means only that one receives Unity's per-frame callbacks.
    /// </summary>
    void Awake()
    {
        if (IsIntroMatch)
        {
            introController.enabled = true;
            standardController.enabled = false;
        }
        else
        {
            introController.enabled = false;
            standardController.enabled = true;
        }
    }

    /// <summary>
    /// Like every method below, this checks the flag at call time, so both controllers must offer a
    /// method of the same name.
    /// </summary>
    public void toggleAnimation()
    {
        if (IsIntroMatch)
            introController.toggleAnimation();
        else
            standardController.toggleAnimation();
    }

    public void toggleAnimationStart()
    {
        if (IsIntroMatch)
            introController.toggleAnimationStart();
        else
            standardController.toggleAnimationStart();
    }

    public void toggleMenu()
    {
        if (IsIntroMatch)
            introController.toggleMenu();
        else
            standardController.toggleMenu();
    }

    public void toggleSpeed()
    {
        if (IsIntroMatch)
            introController.toggleSpeed();
        else
            standardController.toggleSpeed();
    }

    public void togglePause()
    {
        if (IsIntroMatch)
            introController.togglePause();
        else
            standardController.togglePause();
    }

    public void toggleStatistic()
    {
        if (IsIntroMatch)
            introController.toggleStatistic();
        else
            standardController.toggleStatistic();
    }

    public void gotoHome()
    {
        if (IsIntroMatch)
            introController.gotoHome();
        else
            standardController.gotoHome();
    }

    public void endMatch()
    {
        if (IsIntroMatch)
            introController.endMatch();
        else
            standardController.endMatch();
    }

    public void startMatch()
    {
        if (IsIntroMatch)
            introController.startMatch();
        else
            standardController.startMatch();
    }

    public void retryConnection()
    {
        if (IsIntroMatch)
            introController.retryConnection();
        else
            standardController.retryConnection();
    }
}
