using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
	public Text TimerTxt;
	float timeLeft;
	bool running;

	public void StartTimer(float seconds)
	{
		timeLeft = seconds;
		running = true;
	}

	void Update()
	{
		if (!running)
		{
			return;
		}
		// Counts game time, so it stands still while the game is paused.
		timeLeft -= Time.deltaTime;
		if (timeLeft <= 0)
		{
			timeLeft = 0;
			running = false;
			GameManager.instance.GameloseDelay();
		}
		int seconds = (int)timeLeft;
		TimerTxt.text = seconds / 60 + ":" + (seconds % 60).ToString("00");
	}
}
