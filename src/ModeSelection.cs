/*
 * Lets the player choose career or free ride and stores the choice in DataStorage.current_mode,
 * which decides the scene that Next loads. Free ride stays locked until a rewarded video completes
 * on this screen, and until then its mode is -1, which blocks Next. Completions are handled once
 * per request through PluginsInitialization.isRewarded, as in the other screens.
 */
using UnityEngine;
using UnityEngine.UI;
using _PreLoader;

public class ModeSelection : MonoBehaviour
{
    public GameObject[] btns;
    public Sprite[] btn_sprites;
    public AudioSource[] audio_source;
    public AudioClip button_clip;
    /// <summary>
    /// Not saved, so free ride is locked again each time this screen loads.
    /// </summary>
    bool free_mode_unlock;
   
    private void Awake()
    {
        if (PluginsInitialization.isPluginInitialized)
        {
            ConsoliAds.Instance.LoadRewarded(3);
        }
    }

    void Start()
    {
        audio_source[0].volume = DataStorage.instance.MusicVolume();
        audio_source[1].volume = DataStorage.instance.SoundVolume();
        // Career starts highlighted and selected.
        BtnSpritesChange(1,2);
        DataStorage.instance.current_mode = 0;
    }

    public void ControlsHandling(string name)
    {
        audio_source[1].PlayOneShot(button_clip);
        if (name == "Back")
        {
            Application.LoadLevel(Application.loadedLevel - 1);
        }
        if (name == "Next" && DataStorage.instance.current_mode != -1)
        {
            // The mode offsets the load: career (0) loads the next build index, and free ride (1)
            // skips one scene further.
            Application.LoadLevel(Application.loadedLevel + (1 + DataStorage.instance.current_mode));
        }
        else if (name == "Career")
        {
            BtnSpritesChange(1, 2);
            DataStorage.instance.current_mode = 0;
        }
        else if (name == "Free")
        {
            BtnSpritesChange(0, 3);
            if (free_mode_unlock)
            {
                DataStorage.instance.current_mode = 1;
            }
            else
            {
                // -1 blocks Next until the video completes.
                DataStorage.instance.current_mode = -1;
                if (PluginsInitialization.isPluginInitialized)
                {
                    ConsoliAds.Instance.ShowRewardedVideo(3);
                }
                if (PluginsInitialization.isRewarded)
                {
                    PluginsInitialization.isRewarded = false;
                } 
            }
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
        if (!PluginsInitialization.isRewarded)
        {
            VideoComplete();
            PluginsInitialization.isRewarded = true;
        }
    }

    void VideoComplete()
    {
        DataStorage.instance.current_mode = 1;
        // Free ride has no level, so current_level is set to -1.
        DataStorage.instance.current_level = -1;
        // Child 0 of the free-ride button is hidden once free ride is unlocked.
        btns[1].transform.GetChild(0).gameObject.SetActive(false);
        BtnSpritesChange(0, 3);
        free_mode_unlock = true;
    }

    void BtnSpritesChange(int career_index,int free_index)
    {
        // Career selection uses sprites 1 and 2, and free ride uses sprites 0 and 3.
        btns[0].transform.GetComponent<Image>().sprite = btn_sprites[career_index];
        btns[1].transform.GetComponent<Image>().sprite = btn_sprites[free_index];
    }
}
