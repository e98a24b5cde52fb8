/*
 * Runs the main menu. It makes sure a DataStorage exists, applies the saved music and sound
 * volumes to the sliders and audio sources, and shows ads unless they have been removed. Buttons
 * route by name through ControlsHandling, which plays a click and then opens a link, a dialog or
 * the next scene.
 */
using UnityEngine;
using UnityEngine.UI;
using _PreLoader;

public class MainMenu : MonoBehaviour
{
    public GameObject data_storage;
    public GameObject[] dialogues;
    public AudioSource[] audio_source;
    public AudioClip button_clip;
    public GameObject remove_ad_btn;
    public Slider music_slider;
    public Slider sound_slider;
    int index;

    void Awake()
    {
        // A saved RemoveAds value of 1 sets the plugin flag before Start checks it for ads.
        if (PlayerPrefs.GetInt("RemoveAds") == 1)
        {
            PluginsInitialization.isRemoveAds = true;
        }
    }
    void Start()
    {
        // Creates the store from the prefab only when none exists; its Awake runs during
        // Instantiate and sets DataStorage.instance, which the lines below read.
        if (DataStorage.instance == null)
        {
            Debug.Log("instantiate ");
            Instantiate(data_storage);
        }

        // audio_source[0] carries music and audio_source[1] sound effects, matching the two
        // sliders.
        music_slider.value = DataStorage.instance.MusicVolume();
        sound_slider.value = DataStorage.instance.SoundVolume();
        audio_source[0].volume = DataStorage.instance.MusicVolume();
        audio_source[1].volume = DataStorage.instance.SoundVolume();

        if (PluginsInitialization.isPluginInitialized && !PluginsInitialization.isRemoveAds)
        {
           ConsoliAds.Instance.ShowInterstitial(0);
            ConsoliAds.Instance.ShowBanner(0);
        }

        GameAnalyticsSDK.GameAnalytics.Initialize();
    }

    private void Update()
    {
        // Checked every frame, so the button hides as soon as ad removal is set.
        if (remove_ad_btn.activeSelf && PluginsInitialization.isRemoveAds)
        {
            remove_ad_btn.SetActive(false);
        }
    }

    public void ControlsHandling(string name)
    {
        audio_source[1].PlayOneShot(button_clip);
        if (name == "Play")
        {
            Application.LoadLevel(Application.loadedLevel + 1);
        }
        else if (name == "MoreApp")
        {
           
            Application.OpenURL(ConsoliAds.Instance.MoreFunURL());
        }
        else if (name == "Rate")
        {
           
            Application.OpenURL(ConsoliAds.Instance.RateUsURL());
        }
        else if (name == "Help")
        {
            dialogues[2].SetActive(true);
        }
        else if (name == "HelpCancel")
        {
            dialogues[2].SetActive(false);
        }
        else if (name == "Setting")
        {
            dialogues[0].SetActive(true);
        }
        else if (name == "Exit")
        {
            dialogues[1].SetActive(true);
            if (PluginsInitialization.isPluginInitialized && !PluginsInitialization.isRemoveAds)
            {
                ConsoliAds.Instance.ShowInterstitial(1);
            }
        }
        else if (name == "Quit")
        {
            Application.Quit();
        }
        else if (name == "Cancel")
        {
            DeactivePanel();
        }
    }

    public void MusicVolume()
    {
        // Saves the slider value and then reads it back to set the music volume.
        DataStorage.instance.MusicVolume(music_slider.value);
        audio_source[0].volume = DataStorage.instance.MusicVolume();
    }

    public void Soundvolume()
    {
        DataStorage.instance.SoundVolume(sound_slider.value);
        audio_source[1].volume = DataStorage.instance.SoundVolume();
    }

    void DeactivePanel()
    {
        // Cancel closes every dialog, whichever one is open.
        for (int i = 0; i < dialogues.Length; i++)
        {
            dialogues[i].SetActive(false);
        }
    }
}
