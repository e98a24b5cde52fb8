/*
 * Keeps one store that survives scene loads and wraps PlayerPrefs for saved progress and settings.
 * It also carries the current mode, level and vehicle between scenes in plain fields. Each getter
 * reads the key its setter wrote, and a key that was never written reads as 0, so a new install
 * starts at level 0 with zero cash and no medals. Keys for vehicles, medals and best times append
 * the number after a space, so each index gets its own entry.
 */
using UnityEngine;

public class DataStorage : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake, and other scripts reach the store through it; MainMenu instantiates
    /// a store when this is still null.
    /// </summary>
    public static DataStorage instance = null;
    /// <summary>
    /// Passed between scenes and not saved: ModeSelection sets 0 for career, 1 for free ride, and
    /// -1 while free ride is still locked.
    /// </summary>
    public int current_mode;
    /// <summary>
    /// In mode 0, GameManager activates only the entry of its levels array at this index;
    /// ModeSelection sets it to -1 for free ride.
    /// </summary>
    public int current_level;
    public int current_vehicle;
    public DrivingControl driving_control;
  
    void Awake() 
    {
        Debug.Log("Data Storage");
        // A duplicate is destroyed and leaves instance on the persistent object.
        if (instance != null && instance != this)
        {
            Debug.Log("Destroy duplicate instance");
            Destroy(gameObject);
            return;
        }
        instance = this;

        // Without this the store and its fields would be lost on the first scene load.
        DontDestroyOnLoad(this.gameObject);

        // Sound and music start at 0.5 until saved; vehicle 0 is marked as 1 each time the store is
        // created.
        if (!PlayerPrefs.HasKey("Sound"))
        {
            SoundVolume(0.5f);
            MusicVolume(0.5f);
        }
        VehicleStatus(0, 1);
    }
    // level status
    public void Level(int level)
    {
        PlayerPrefs.SetInt("Level", level);
    }
    public int Level()
    {
       // Highest unlocked level index, which reads 0 when it was never written.
       return PlayerPrefs.GetInt("Level");
    }
   
    // free ride mode
    public void FreeMode(int value)
    {
        PlayerPrefs.SetInt("FreeMode", value);
    }
    public int FreeMode()
    {
        return PlayerPrefs.GetInt("FreeMode");
    }

    //sound
    public void SoundVolume(float value)
    {
        PlayerPrefs.SetFloat("Sound", value);
    }
    public float SoundVolume()
    {
        return PlayerPrefs.GetFloat("Sound");
    }

    //music
    public void MusicVolume(float value)
    {
        PlayerPrefs.SetFloat("Music", value);
    }
    public float MusicVolume()
    {
        return PlayerPrefs.GetFloat("Music");
    }

    //Rating
    public void Rating(int value)
    {
        PlayerPrefs.SetInt("Rate_Us", value);
    }
    public int Rating()
    {
        return PlayerPrefs.GetInt("Rate_Us");
    }

    //driving type
    public void DrivingMode(DrivingControl value)
    {
        // Stored as the enum's integer value; the field holds the same value for the running
        // session, while DrivingMode() reads it back from PlayerPrefs.
        PlayerPrefs.SetInt("DrivingMode", (int)value);
        driving_control = value;
    }
    public DrivingControl DrivingMode()
    {
        return (DrivingControl)PlayerPrefs.GetInt("DrivingMode");
    }

    // cash status
    public void Cash(float value)
    {
        PlayerPrefs.SetFloat("Cash", value);
    }
    public float Cash()
    {
        return PlayerPrefs.GetFloat("Cash");
    }

    // vehicle status
    public void VehicleStatus(int vehicle_number,int value)
    {
        // The key for vehicle_number 3 is "Vehicle 3".
        PlayerPrefs.SetInt("Vehicle " + vehicle_number, value);
    }
    public int VehicleStatus(int vehicle_number)
    {
        return PlayerPrefs.GetInt("Vehicle " + vehicle_number);
    }

    //Medals
    public void Medals(int level, int medal_count)
    {
        // The key is "Medal " plus the level, such as "Medal 4"; LevelSelection lights this many
        // stars on each finished level.
        PlayerPrefs.SetInt("Medal " + level, medal_count);
    }
    public int Medals(int level)
    {
        return PlayerPrefs.GetInt("Medal " + level);
    }

    // Time
    public void BestTime(int level, float time)
    {
        PlayerPrefs.SetFloat("Time " + level, time);
    }
    public float BestTime(int level)
    {
        return PlayerPrefs.GetFloat("Time " + level);
    }
}
