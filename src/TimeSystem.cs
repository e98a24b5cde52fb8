/*
 * Runs the level countdown in mode 0 and records the result. Update counts down from the level's
 * required time, shows mm:ss and calls the rewarded panel once time is up. ResetTime grants extra
 * time, and total_time adds up all time granted. GameOverTime turns that total into time spent and
 * stores a new best, so it must run before MedalShow rates the run.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeSystem : MonoBehaviour {

    public Text timer;
    public Text game_over_time;
    public float[] required_time;
    public GameObject[] stars;
    private float time;
    private string timeFormat;
    private bool check;
    private float total_time;
    private int medals; //{0 - 2}

    // Use this for initialization
    void Start () {
        if (DataStorage.instance.current_mode == 0)
        {
            time = required_time[DataStorage.instance.current_level];
            check = true;
        }
        else
        {
            // In other modes Update never runs and total_time stays 0.
            this.enabled = false;
        }

        total_time = time;
    }
	
	// Update is called once per frame
	void Update () {
		if(check)
        {
            time -= Time.deltaTime;
            // For example, 125.7 seconds shows as "02:05".
            timeFormat = string.Format("{0:00}:{1:00}", (int)(time / 60), (int)(time % 60));
            timer.text = timeFormat;

            // check is not cleared here, so RewardedPanel is called every frame until
            // TimeStopResume(false).
            if (time <= 0)
            {
                GamePlayInfo.instance.game_manager.RewardedPanel();
            }
        }
	}

    public void TimeStopResume(bool value)
    {
        check = value;
    }

    public void ResetTime(float t)
    {
        time = t;
        check = true;
        total_time += t;
    }

    public void GameOverTime()
    {
        // For example, 120 s granted plus 30 s added with 10 s left gives 140 s spent.
        total_time = total_time - time;
        timeFormat = string.Format("{0:00}:{1:00}", (int)(total_time / 60), (int)(total_time % 60));
        game_over_time.text = timeFormat;

        float best_time = DataStorage.instance.BestTime(DataStorage.instance.current_level);

        // A stored best of 0 means no best time yet.
        if (total_time < best_time || best_time == 0)
        {
            DataStorage.instance.BestTime(DataStorage.instance.current_level, total_time);
        }
    }

    public void MedalShow()
    {
        float required = required_time[DataStorage.instance.current_level];
        // With required time 100: over 100 earns one star, over 75 earns two, and 75 or less earns
        // three.
        if (total_time > required)
        {
            stars[0].SetActive(true);
            medals = 0;
        }
        else if (total_time > required * 0.75)
        {
            stars[0].SetActive(true);
            stars[1].SetActive(true);
            medals = 1;
        }
        else
        {
            stars[0].SetActive(true);
            stars[1].SetActive(true);
            stars[2].SetActive(true);
            medals = 2;
        }

        // Update medals; the stored medal count only ever goes up.
        if (DataStorage.instance.Medals(DataStorage.instance.current_level) < medals)
        {
            DataStorage.instance.Medals(DataStorage.instance.current_level, medals);
        }
    }
}
