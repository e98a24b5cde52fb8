/*
 * Runs the gameplay scene's UI. It shows the chosen level in career mode, routes button names from
 * the HUD and dialogues, and opens result panels. Dialogue panels are addressed by their child
 * index under dialogues, and ActivePanel halts the truck and pauses sound, music and timer before
 * showing one. A rewarded-ad completion arrives through a ConsoliAds event registered while the
 * object is enabled, and it resets the timer and resumes play. PluginsInitialization.isRewarded is
 * set after a completion is handled and cleared by WatchVideo, so later completions are ignored
 * until the next request.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using _PreLoader;

public class GameManager : MonoBehaviour
{
    public GameObject generic_controls;
    public GameObject vehicle_controls;
    public GameObject single_control_UI;
    public GameObject dual_control_UI;
    public GameObject dialogues;
    public GameObject[] levels;

    bool time_up;

    private void Awake()
    {
        if(PluginsInitialization.isPluginInitialized)
        ConsoliAds.Instance.LoadRewarded(5);

        // Mode 0 is career, where only the level at current_level stays active; other modes hide
        // the HUD timer instead.
        if (DataStorage.instance.current_mode == 0)
        {
            for (int i = 0; i < levels.Length; i++)
            {
                if (i == DataStorage.instance.current_level)
                {
                    levels[i].SetActive(true);
                }
                else
                {
                    levels[i].SetActive(false);
                }
            }
        }
        else
        {
            generic_controls.transform.FindChild("Time").gameObject.SetActive(false);
        }

        // Reports a level start to GameAnalytics with the level index as text.
        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "Level", DataStorage.instance.current_level.ToString(),0);
    }

    public void ControlsHandling(string name)
	{
        GamePlayInfo.instance.sound_manager.ButtonPress();

        // Pause and Help freeze Time.timeScale, and every other button runs time at normal speed.
        if (name != "Pause" && name != "Help") {
            Time.timeScale = 1;
		} else {
			Time.timeScale = 0;
		}
        
        if (name == "Home") {
			Application.LoadLevel(0);
		}
        else if(name == "Pause")
        {
            dialogues.transform.GetChild(0).gameObject.SetActive(true);
            GamePlayInfo.instance.time_manager.TimeStopResume(false);
            GamePlayInfo.instance.sound_manager.SoundHandling(false);

            if (PluginsInitialization.isPluginInitialized && !PluginsInitialization.isRemoveAds)
            {
                ConsoliAds.Instance.ShowInterstitial(4);
            }
        }
		else if (name == "Restart") {
			Application.LoadLevel(Application.loadedLevel);
		}
		else if (name == "Rate") {
            Application.OpenURL(ConsoliAds.Instance.RateUsURL());
            DataStorage.instance.Rating(1);
            dialogues.transform.GetChild(5).gameObject.SetActive(false);
		}
        else if (name == "Dismiss")
        {
            dialogues.transform.GetChild(5).gameObject.SetActive(false);
        }
        else if (name == "Next")
        {
            DataStorage.instance.current_level++;
            // current_level is raised in the persistent store, and then the scene two build
            // indices before this one is loaded.
            Application.LoadLevel(Application.loadedLevel - 2);
        }
        else if(name == "WatchVideo")
        {
            WatchVideo();
        }
        else if(name == "Help")
        {
            dialogues.transform.GetChild(6).gameObject.SetActive(true);
        }
        else if (name == "HelpCancel")
        {
            dialogues.transform.GetChild(6).gameObject.SetActive(false);
        }
        else if (name == "CancelVideo")
        {
            FailureToShow();
        }
        else if (name == "Ok")
        {
            // Child 2 is the panel that ActivePanel(2) opens on failure; closing it resumes sound,
            // music and timer.
            DeactivePanel(2);
            GameResumeHandling(true);
        }
        else if(name == "ObjectiveOk")
        {
            dialogues.transform.GetChild(7).gameObject.SetActive(false);
            GameResumeHandling(true);
        }

      
        // Resume is outside the else-if chain, so it runs after the time scale has been set back
        // to 1 above.
        if(name == "Resume")
        {
            dialogues.transform.GetChild(0).gameObject.SetActive(false);
            GamePlayInfo.instance.time_manager.TimeStopResume(true);
            GamePlayInfo.instance.sound_manager.SoundHandling(true);
        }

	}

    public void GenericControls(bool value)
    {
        generic_controls.SetActive(value);
        GamePlayInfo.instance.time_manager.TimeStopResume(true);
        // Tells GamePlayInfo that play has begun.
        GamePlayInfo.instance.game_start = true;
    }

    public void HelpBtn(bool value)
    {
        generic_controls.transform.FindChild("Help").gameObject.SetActive(value);
    }

    public void VehicleControls(bool value)
    {
        vehicle_controls.SetActive(value);
    }

    public void SingleControlUI(bool value)
    {
         single_control_UI.SetActive(value);
    }
    public void DualControlUI(bool value)
    {
         dual_control_UI.SetActive(value);
    }
    
    public void ActivePanel(int value)
    {
        // Every panel first halts the truck and pauses sound, music and timer.
        GamePlayInfo.instance.vehicle_control.StopInput(true);
        GameResumeHandling(false);

        // Value 2 is the failure case and 3 the completion case; both may show an interstitial.
        if (value == 2)
        {
            GamePlayInfo.instance.sound_manager.LevelFail();
            GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Fail, "Level", DataStorage.instance.current_level.ToString(),0);
        }
        if (value == 2 || value == 3 )
        {

            if (PluginsInitialization.isPluginInitialized && !PluginsInitialization.isRemoveAds)
            {
                ConsoliAds.Instance.ShowInterstitial(5);
            }
        }
        
        if (value == 3)
        {
            GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Complete, "Level", DataStorage.instance.current_level.ToString(), 0);

            // A level is unlocked only when the highest unlocked level is finished: finishing
            // level 4 with Level() at 4 saves 5, while replaying level 2 changes nothing. At level
            // 9 nothing is saved, and child 4 opens instead of child 3.
            if (DataStorage.instance.current_level == DataStorage.instance.Level())
            {
                if (DataStorage.instance.current_level == 9)
                {
                    value = 4;
                }
                else
                {
                    DataStorage.instance.Level(DataStorage.instance.Level() + 1);
                }
            }
            GamePlayInfo.instance.sound_manager.LevelComplete();
            GamePlayInfo.instance.time_manager.GameOverTime();
            GamePlayInfo.instance.time_manager.MedalShow();
        }
        // value selects which child of dialogues to show, after any remap to 4 above.
        dialogues.transform.GetChild(value).gameObject.SetActive(true);
    }

    public void DeactivePanel(int value)
    {
        dialogues.transform.GetChild(value).gameObject.SetActive(false);
    }

    public void VideoComplete()
    {
        DeactivePanel(1);
        // A watched reward resets the timer through ResetTime(120), releases the truck and resumes
        // play.
        GamePlayInfo.instance.time_manager.ResetTime(120);
        GamePlayInfo.instance.vehicle_control.StopInput(false);
        GameResumeHandling(true);
    }

    /// <summary>
    /// Replaces the reward offer, child 1, with the failure panel.
    /// </summary>
    public void FailureToShow()
    {
        DeactivePanel(1);
        ActivePanel(2);
    }

    public void RewardedPanel()
    {
        // Shows the reward offer, child 1, and halts play through ActivePanel.
        ActivePanel(1);
        time_up = true;
    }

    public void WatchVideo()
    {
        if (PluginsInitialization.isPluginInitialized)
        {
            ConsoliAds.Instance.ShowRewardedVideo(5);
        }

        // Clearing the flag lets the completion event of this request be handled.
        if (PluginsInitialization.isRewarded)
        {
            PluginsInitialization.isRewarded = false;
        }
    }

    void GameResumeHandling(bool value)
    {
        GamePlayInfo.instance.sound_manager.SoundHandling(value);
        GamePlayInfo.instance.sound_manager.MusicHandling(value);
        GamePlayInfo.instance.time_manager.TimeStopResume(value);
    }

    void OnEnable()
    {
        Debug.Log("Enable");
        RegisterRewardCallBack();
    }

    void RegisterRewardCallBack()
    {
        // Added in OnEnable and removed in OnDisable, so a disabled manager stops receiving
        // completions.
        ConsoliAds.onRewardedVideoAdCompletedEvent += onRewardedVideoCompleted;
    }

    void OnDisable()
    {
        UnRegisterRewardCallBack();
        Debug.Log("Disable");
    }

    void UnRegisterRewardCallBack()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent -= onRewardedVideoCompleted;
    }
    void onRewardedVideoCompleted()
    {
        // Completions are ignored while isRewarded is set; WatchVideo clears it again.
        if (!PluginsInitialization.isRewarded)
        {
            VideoComplete();
            PluginsInitialization.isRewarded = true;
        }
    }
}
