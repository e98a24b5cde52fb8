using UnityEngine;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour
{
    // Audio Source
    /* 
     * 0 - Music Audio
     * 1 - Engine Sound
     * 2 - Brake Sound
    */
    public AudioSource[] audio_source;

    // Audio Clips
    /* 
     * 0 - Button Press, 1 - Level Fail, 2 - Level Complete
     * 3 - Pressure Brake, 4 - Horn, 5 - Start a vehicle
    */
    public GameObject vehicle_audio;
    public AudioClip[] clips;

    // UI Sliders
    public Slider music_slider;
    public Slider sound_slider;

    void Start()
    {
        music_slider.value = DataStorage.instance.MusicVolume();
        sound_slider.value = DataStorage.instance.SoundVolume();

        // Update volume
        audio_source[0].volume = DataStorage.instance.MusicVolume();
        UpdateAudioSources(DataStorage.instance.SoundVolume(), 1);
    }

    void UpdateAudioSources(float value, int index)
    {
        // Sources from index up to the second-to-last get the full value. An index of 2 leaves
        // source 1 (engine and button sounds) unchanged.
        for(int i = index; i < audio_source.Length - 1; i++)
        {
            audio_source[i].volume = value;
        }
        // The last source always gets a third of the value, e.g. 0.9 gives 0.3, even when the loop
        // above ran no times.
        audio_source[audio_source.Length - 1].volume = value / 3.0f;
    }

    // Play button press sound effect
    public void ButtonPress()
    {
        audio_source[1].PlayOneShot(clips[0]);
    }

    // Level Fail
    public void LevelFail()
    {
        // Clearing the clip stops the music. The one-shot still plays on this source, so it
        // follows the music volume and mute.
        audio_source[0].clip = null; // stop music
        audio_source[0].PlayOneShot(clips[1]);
    }

    // Level Complete
    public void LevelComplete()
    {
        audio_source[0].clip = null; // stop music
        audio_source[0].PlayOneShot(clips[2]);
    }

    // Pressure Brake
    public void PressureBrake()
    {
        audio_source[2].PlayOneShot(clips[3]);
    }

    // Horn
    public void Horn()
    {
        audio_source[1].PlayOneShot(clips[4]);
    }

    // Start Engine
    public void StartEngine()
    {
        audio_source[1].PlayOneShot(clips[5]);
    }

    // Handling Volume
    public void MusicVolume()
    {
        // update music volume
        DataStorage.instance.MusicVolume(music_slider.value);
        audio_source[0].volume = DataStorage.instance.MusicVolume();
    }

    public void Soundvolume()
    {
        // update sound effect volume
        DataStorage.instance.SoundVolume(sound_slider.value);
        UpdateAudioSources(DataStorage.instance.SoundVolume(), 1);
    }

    public void MusicHandling(bool value)
    {
        // turn on and off music
        audio_source[0].mute = value;
    }

    public void SoundHandling(bool value)
    {
        // turn on and off sound effect
        if(value)
        {
            UpdateAudioSources(DataStorage.instance.SoundVolume(), 2);
        }
        else
        {
            UpdateAudioSources(0, 2);
        }

        VehicleSound(value);
    }

    public void VehicleSound(bool value)
    {
        // A saved sound volume under 0.2 keeps the vehicle audio off even when enabling is
        // requested.
        if (value && DataStorage.instance.SoundVolume() < 0.2f)
        {
            Debug.Log(value + "     " + DataStorage.instance.SoundVolume());
            value = !value;
        }
        vehicle_audio.SetActive(value);
    }
}
