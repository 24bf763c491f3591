/*
 * Tracks play time across scene loads and shows it as hh:mm:ss in the Text named "timeText".
 * Levels 4 and up count play time, level 2 counts loading time, and other levels stop both and
 * take the time from the save. The static Instance is set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeMeasure : MonoBehaviour
{
	public static TimeMeasure Instance;

	float currentTime;
	public float CurrentTime { get { return currentTime; } }

	float savedPlayTime;
	float startTime;
	float extraTime;
	float previousLoadTime;
	float loadTime;
	float loadStartTime;

	bool isRunning;
	bool isLoadRunning;

	bool hasLoadedALevel;

	Text TimeText;

	// Use this for initialization
	void Awake ()
	{
		Instance = this;
		enabled = true;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (isRunning)
		{
			// startTime equals the load time minus previousLoadTime, so previousLoadTime cancels
			// and the value is savedPlayTime plus seconds since the level loaded.
			currentTime = savedPlayTime + Time.time - previousLoadTime - startTime;
			if (TimeText != null)
			{
				TimeText.text = GetPlayTime();
			}
			else
			{
				// The text object is searched for each frame until it is found, then cached.
				GameObject timeTextObject = GameObject.Find("timeText");
				if (timeTextObject != null)
				{
					TimeText = timeTextObject.GetComponent<Text>();
				}
			}
		}
		else if (isLoadRunning)
		{
			loadTime = Time.time - loadStartTime + previousLoadTime;
		}
	}

	void OnLevelWasLoaded(int level)
	{
		enabled = true;
		if (level >= 4)
		{
			isRunning = true;
			isLoadRunning = false;
			// previousLoadTime must be set before LoadPlayTime, which reads it.
			previousLoadTime = loadTime;
			LoadPlayTime();
		}
		else if (level == 2 && isRunning)
		{
			loadStartTime = Time.time;
			isRunning = false;
			isLoadRunning = true;
		}
		else if (level != 2 && level < 4)
		{
			isRunning = false;
			isLoadRunning = false;
			loadTime = 0;
			// Play time restarts from the saved value whenever a level other than 2 and below 4
			// loads.
			currentTime = RandallGame.Instance.Save.currentSaveTime;
		}
		
		RandallGame.Instance.CurrentLoadedLevel = level;
	}

	void LoadPlayTime()
	{
		savedPlayTime = currentTime;
		startTime = Time.time - previousLoadTime;
	}

	string GetPlayTime()
	{
		// Example: 3725 seconds gives 1 hour, 2 minutes, 5 seconds, shown as "01:02:05"; 100 hours
		// or more shows three hour digits.
		int hours = (int)Mathf.Floor(currentTime / 3600);
		int minutes = (int)Mathf.Floor((currentTime - hours * 3600) / 60);
		int seconds = (int)Mathf.Floor(currentTime - hours * 3600 - minutes * 60);

		string hoursString = hours < 10 ? "0" + hours.ToString() : hours.ToString();
		string minutesString = minutes < 10 ? "0" + minutes.ToString() : minutes.ToString();
		string secondsString = seconds < 10 ? "0" + seconds.ToString() : seconds.ToString();
		string timeString = hoursString + ":" + minutesString + ":" + secondsString;

		return timeString;
	}

	public void Restart()
	{
		enabled = true;
		currentTime = 0;
	}

}
