/*
 * Holds scene-wide references to the gameplay managers, the player truck, its trailer and the
 * current task, published through a static instance that Awake sets. Other scripts read these
 * fields, and game_start is false until GameManager.GenericControls sets it.
 */
using UnityEngine;
using EVP;

public class GamePlayInfo : MonoBehaviour
{
    public static GamePlayInfo instance;

    public GameManager game_manager;
    public SoundManager sound_manager;
    public VehicleControl vehicle_control;
    public SingleControl single_controls;
    public DualControl dual_controls;
    public TasksHandling task_handling;
    public TimeSystem time_manager;
    public CameraControl camera_control;

    public GameObject player;
    public GameObject truck_back_part;
    public VehicleController vehicle_controller;
    public Task current_task;
    public CarryLuggage current_luggage;
    public GameObject[] truck_luggage;

    public bool game_start;

    void Awake()
    {
        instance = this;
        game_start = false;
    }
}
