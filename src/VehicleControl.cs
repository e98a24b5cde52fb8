/*
 * Places the player truck at level start and hands control to the chosen scheme. In mode 0 the
 * truck goes to the current task's first marker. In other modes it goes to a random free-roam
 * point and gets random luggage. PlayerSetting then publishes the truck's parts to GamePlayInfo.
 * ControlsHandling relies on them when it calls PlayerManage on the single or dual control script,
 * and StopInput forwards to the same scheme.
 */
using System;
using UnityEngine;
using EVP;

public class VehicleControl : MonoBehaviour {
    // Control players
    public GameObject[] players;
    public GameObject free_mode_position;
    private DrivingControl driving_control;
    
    // Use this for initialization
    void Start () {
        driving_control = DataStorage.instance.DrivingMode();

        if (DataStorage.instance.current_mode == 0)
        {
           // game play mode
           if(GamePlayInfo.instance.current_task != null)
            {
                // Marker 0 of the task is the spawn point; with no task registered, the truck
                // keeps its scene position.
                players[0].transform.position = GamePlayInfo.instance.current_task.Positions(0);
                players[0].transform.rotation = Quaternion.Euler(GamePlayInfo.instance.current_task.Rotations(0));
            }
        }
        else
        {
            // free roam mode
            int pos = UnityEngine.Random.Range(0, free_mode_position.transform.childCount);
            players[0].transform.position = free_mode_position.transform.GetChild(pos).position;
            players[0].transform.rotation = free_mode_position.transform.GetChild(pos).rotation;

            // Randomly select/active a luggage in free roam mode
            int luggage_count = Enum.GetValues(typeof(CarryLuggage)).Length; // enumeration total length
            // getting random luggage index
            pos = UnityEngine.Random.Range(0, luggage_count);
            // active random luggage
            if(pos != (int)CarryLuggage.None)
            {
                // None turns on no luggage object but is still stored as current_luggage.
                GamePlayInfo.instance.truck_luggage[0].transform.GetChild(pos).gameObject.SetActive(true);
                GamePlayInfo.instance.truck_luggage[1].transform.GetChild(pos).gameObject.SetActive(true);
            }
            GamePlayInfo.instance.current_luggage = (CarryLuggage)pos;
        }
        PlayerSetting();
    }

    public void PlayerSetting()
    {
        // setting joysticks, controllers
        // Handling Joystick Player
        players[0].SetActive(true);
        // Child 0 is taken as the drivable cab with the VehicleController, and child 2 as the rear
        // part. The control scripts read both.
        GamePlayInfo.instance.player = players[0].transform.GetChild(0).gameObject;
        GamePlayInfo.instance.truck_back_part = players[0].transform.GetChild(2).gameObject;
        GamePlayInfo.instance.vehicle_controller = GamePlayInfo.instance.player.GetComponent<VehicleController>();

        GamePlayInfo.instance.camera_control.SetCamera();
        // Vehicle index 0 matches players[0], the only truck activated here.
        DataStorage.instance.current_vehicle = 0;

        

        ControlsHandling();
    }

    public void ControlsHandling()
    {
        // driving control handling
        if (driving_control == DrivingControl.Single_Control)
        {
            // The component is enabled before PlayerManage assigns the controller that its Update
            // needs.
            GamePlayInfo.instance.single_controls.enabled = true;
            GamePlayInfo.instance.single_controls.PlayerManage();
            GamePlayInfo.instance.game_manager.SingleControlUI(true);
            GamePlayInfo.instance.game_manager.HelpBtn(false);
        }
        else
        {
            GamePlayInfo.instance.dual_controls.enabled = true;
            GamePlayInfo.instance.dual_controls.PlayerManage();
            GamePlayInfo.instance.game_manager.DualControlUI(true);
        }
    }

    /// <summary>
    /// Call only after ControlsHandling. The control scripts' StopInput uses rigidbodies assigned
    /// in their PlayerManage.
    /// </summary>
    public void StopInput(bool value)
    {
        if (driving_control == DrivingControl.Single_Control)
        {
            GamePlayInfo.instance.single_controls.StopInput(value);
        }
        else
        {
            GamePlayInfo.instance.dual_controls.StopInput(value);
        }
    }
}
