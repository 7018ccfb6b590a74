using UnityEngine;
using System.Collections;
using WellFired;

/// <summary>
/// Scene data of the duel screen: the sequences of each duel stage, the clips the animation
/// selectors take, and the two stamina bars.
/// </summary>
public class ChallengeMenuMatchData : MonoBehaviour
{
	/// <summary>
	/// Index of the end sequence in animationSequence.
	/// </summary>
	private const int SEQUENCE_END = 7;
	/// <summary>
	/// Seconds a stamina bar takes to move to its new value.
	/// </summary>
	private const float HP_DURATION = 0.5f;

	// Stage sequences, by the index ChallengeMenuMatch plays them with.
	public USSequencer[] animationSequence;
	// One sequence per skill slot.
	public USSequencer[] playerSkillSequence;
	public USSequencer[] opponentSkillSequence;
	/// <summary>
	/// Time in the end sequence where its loop part starts; it is played again from here while
	/// the duel result is loading.
	/// </summary>
	public float loopEndTime;

	// Action clips, in BaseChallengeSimulator.ACTION_CODE order.
	public AnimationClip[] playerAnimList;
	public AnimationClip[] playerBallAnimList;
	public AnimationClip[] opponentAnimList;
	public AnimationClip[] opponentBallAnimList;
	// Clash clips, in BaseChallengeSimulator.WEAKNESS_CODE order.
	public AnimationClip[] actionClashAnimList;
	// End clips, one of which is picked at random.
	public AnimationClip[] challengeWinAnim;
	public AnimationClip[] challengeBallWinAnim;
	public AnimationClip[] challengeLoseAnim;
	public AnimationClip[] challengeBallLoseAnim;

	public UISprite playerHPBar;
	public UISprite opponentHPBar;

	public void setOnFinished(USSequencer.PlaybackDelegate onFinished)
	{
		foreach (USSequencer seq in animationSequence)
		{
			seq.PlaybackFinished = onFinished;
		}
	}

	public void setOnSkillFinished(USSequencer.PlaybackDelegate onFinished)
	{
		foreach (USSequencer seq in playerSkillSequence)
		{
			seq.PlaybackFinished = onFinished;
		}
		foreach (USSequencer seq in opponentSkillSequence)
		{
			seq.PlaybackFinished = onFinished;
		}
	}

	public void loopEndSequence()
	{
		animationSequence[SEQUENCE_END].SetPlaybackTime(loopEndTime);
	}

	public void setSTFull()
	{
		StopAllCoroutines();
		playerHPBar.fillAmount = 1f;
		opponentHPBar.fillAmount = 1f;
	}

	/// <summary>
	/// Rates are the stamina left as a fraction of the starting stamina.
	/// </summary>
	public void modifyPlayerHP(float fromRate, float toRate)
	{
		StartCoroutine(animateHP(playerHPBar, fromRate, toRate));
	}

	public void modifyOpponentHP(float fromRate, float toRate)
	{
		StartCoroutine(animateHP(opponentHPBar, fromRate, toRate));
	}

	private IEnumerator animateHP(UISprite bar, float fromRate, float toRate)
	{
		float elapsed = 0f;
		while (elapsed < HP_DURATION)
		{
			bar.fillAmount = fromRate + (toRate - fromRate) * (elapsed / HP_DURATION);
			yield return null;
			elapsed += Time.deltaTime;
		}
		bar.fillAmount = toRate;
	}
}
