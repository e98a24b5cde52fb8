/*
 * Builds the career level grid from the children of levels and marks the highest unlocked level,
 * read from DataStorage, as pressed. Levels below it show earned stars, the next level can be
 * unlocked with a rewarded video, and the rest stay locked. current_level holds the selected
 * index, or -1 when no playable level is chosen. A completed video saves one more unlocked level
 * and selects it, and Select stores the choice in DataStorage before loading the next scene.
 */
using UnityEngine;
using UnityEngine.UI;
using _PreLoader;

public class LevelSelection : MonoBehaviour
{
    public GameObject levels;
    public GameObject dotes;
    public GameObject[] level;
    public Sprite[] pressed_level;
    public Sprite[] unpressed_level;
    public GameObject panel;
    public Sprite yellow_star;
    public AudioSource[] audio_source;
    public AudioClip button_press_clip;

    /// <summary>
    /// Highest unlocked index, as saved by DataStorage.Level().
    /// </summary>
    private int level_range;
    /// <summary>
    /// A value of -1 means no playable level is selected, which blocks Select.
    /// </summary>
    private int current_level;

    void Awake()
    {
        if (PluginsInitialization.isPluginInitialized)
        {
            ConsoliAds.Instance.LoadRewarded(2);
        }
    }

    void Start()
    {
        // current_level is still 0 here, so every child of levels is taken, and child i becomes
        // level i.
        level = new GameObject[levels.transform.childCount];
        for (int i = current_level; i < level.Length; i++)
        {
            level[i] = levels.transform.GetChild(i).gameObject;
        }

        level_range = DataStorage.instance.Level();
        current_level = level_range;
        LevelUpdate();

        // Shifts the panel left by 275 per unlocked level from x 930, so level 2 gives x 380.
        panel.transform.localPosition = new Vector3(930 - (current_level * 275), -20, 0);

        audio_source[0].volume = DataStorage.instance.MusicVolume();
        audio_source[1].volume = DataStorage.instance.SoundVolume();
        if (PluginsInitialization.isPluginInitialized && !PluginsInitialization.isRemoveAds)
        {
            ConsoliAds.Instance.ShowInterstitial(2);
        }
    }

    public void LevelUpdate()
    {
        for (int i = 0; i < level.Length; i++)
        {
            if (i == level_range)
            {
                level[i].transform.GetComponent<Image>().sprite = pressed_level[current_level];
            }
            else if (i == level_range + 1)
            {
                // Child 2 marks the one level that a video can unlock, and child 3 marks the
                // levels beyond it; VideoComplete moves both marks forward by one.
                level[i].transform.GetChild(2).gameObject.SetActive(true);
            }
            else if (i > level_range + 1)
            {
                level[i].transform.GetChild(3).gameObject.SetActive(true);
            }
            else if(i < level_range)
            {
                // Lights one star per saved medal, so 2 medals turn stars 0 and 1 of child 1
                // yellow.
                int medals = DataStorage.instance.Medals(i);
                for (int j = 0; j < medals; j++)
                {
                    level[i].transform.GetChild(1).GetChild(j).GetComponent<Image>().sprite = yellow_star;
                }
            }

            if (i != level_range)
            {
                level[i].transform.GetComponent<Image>().sprite = unpressed_level[i];
            }
            // The star row, child 1, shows only on levels below the unlocked one.
            level[i].transform.GetChild(1).gameObject.SetActive(i < level_range);
        }   
    }

    public void LevelSelect(int value)
    {
        audio_source[1].PlayOneShot(button_press_clip);

        // Unpresses the previous pick first, unless it is -1 and there is none.
        if (current_level != -1)
        {
            level[current_level].transform.GetComponent<Image>().sprite = unpressed_level[current_level];
        }
        if (value <= level_range)
        {
            current_level = value;
            level[current_level].transform.GetComponent<Image>().sprite = pressed_level[current_level];
        }
        else if(value == level_range + 1)
        {
            // The next level starts a rewarded video and stays unselected; VideoComplete unlocks
            // and selects it once the ad completes.
            current_level = -1;
            if (PluginsInitialization.isPluginInitialized)
            {
                ConsoliAds.Instance.ShowRewardedVideo(2);
            }
            if (PluginsInitialization.isRewarded)
            {
                PluginsInitialization.isRewarded = false;
            }
        }
        else if (value > level_range + 1)
        {
            current_level = -1;
        }
    }

    public void VideoComplete()
    {
        // Saves one more unlocked level: with range 3 it becomes 4, slot 4 loses its video mark,
        // and slot 5 gains the mark and drops its lock. When level_range + 1 reaches 20, no
        // further slot is touched.
        DataStorage.instance.Level(DataStorage.instance.Level() + 1);
        level_range = level_range + 1;
        level[level_range].transform.GetChild(2).gameObject.SetActive(false);
        if (level_range + 1 != 20)
        {
            level[level_range + 1].transform.GetChild(2).gameObject.SetActive(true);
            level[level_range + 1].transform.GetChild(3).gameObject.SetActive(false);
        }
        LevelSelect(level_range);
    }

    public void ControlsHandling(string name)
    {
        audio_source[1].PlayOneShot(button_press_clip);
        // Select needs a playable pick; it stores the level, sets career mode 0 and loads the next
        // scene.
        if (name == "Select" && current_level != -1)
        {
            DataStorage.instance.current_level = current_level;
            DataStorage.instance.current_mode = 0;
            Application.LoadLevel(Application.loadedLevel + 1);
        }
        else if (name == "Back")
        {
            Application.LoadLevel(Application.loadedLevel - 1);
        }
        else if(name == "Ok")
        {
            Application.LoadLevel(Application.loadedLevel + 1);
        }
    }

    void OnEnable()
    {
        RegisterRewardCallBack();
    }

    void RegisterRewardCallBack()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent += onRewardedVideoCompleted;
    }

    void OnDisable()
    {
        UnRegisterRewardCallBack();
    }

    void UnRegisterRewardCallBack()
    {
        ConsoliAds.onRewardedVideoAdCompletedEvent -= onRewardedVideoCompleted;
    }

    void onRewardedVideoCompleted()
    {
        // Completions are ignored while isRewarded is set; LevelSelect clears it when it requests
        // a video.
        if (!PluginsInitialization.isRewarded)
        {
            VideoComplete();
            PluginsInitialization.isRewarded = true;
        }
    }
}
