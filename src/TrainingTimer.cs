using UnityEngine;

/// <summary>
/// Counts down the player's training boost (training.trainExpire) and hides itself when none is
/// running; onExpire fires once when a running boost runs out.
/// </summary>
public class TrainingTimer : MonoBehaviour
{
	public GameObject blockTimer;
	public UILabel timeLabel;

	public EventDelegate.Callback onExpire;

	private int lastTick;
	private bool isRunning;

	public Vector3 labelPosition
	{
		set { timeLabel.transform.localPosition = value; }
	}

	void OnEnable()
	{
		lastTick = 0;
		isRunning = false;
		Update();
	}

	void Update()
	{
		// Work runs only when the timestamp value changes, not every frame.
		int now = UtilTime.GetCurrentTimestamp();
		if (lastTick == now)
		{
			return;
		}
		lastTick = now;

		int timeLeft = UserSelf.GetInstance().training.trainExpire - now;
		bool running = timeLeft > 0;
		blockTimer.SetActive(running);
		if (running)
		{
			timeLabel.text = UtilTime.GetFormattedTimeLeft(timeLeft, UtilTime.TimeFormat.HOURMINUTESECONDS);
		}
		else if (isRunning && onExpire != null)
		{
			onExpire();
		}
		isRunning = running;
	}
}
