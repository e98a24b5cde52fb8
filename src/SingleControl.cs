/*
 * Drives the player truck from on-screen controls. PlayerManage takes the cab, the rear part and
 * the vehicle controller from GamePlayInfo. After that, each Update writes the stored throttle,
 * the steering wheel value and the brake flag into the controller. UI callbacks only change that
 * stored state: GearUp picks the gear direction, VelocityInput scales throttle by it, and the two
 * HandBrake overloads set or toggle the brake. PlayerManage must run before StopInput or either
 * HandBrake, because those read fields it assigns.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using EVP;
using DG.Tweening;

public class SingleControl : MonoBehaviour
{
    // Control Type
    public ControlType control_type;

    // Handbrake button image and sprites
    public Sprite[] handbrake_sprites;
    public Image handbrake;

    // Gear Box
    public Slider gear_box;
    public Image gear_img;
    public Sprite[] gear_sprites;
    /// <summary>
    /// 1 means forward and -1 means reverse; GearUp changes it.
    /// </summary>
    private float gear_value = 1;

    // Field properties
    private GameObject player;
    private GameObject truck_back_part;
    private VehicleController vc;
    private RigidbodyPause rigid_body;
    private SteeringWheel steer_wheel;

    // Vehicle Control
    private int input_choice;
    private int velocity;
    private int steer_value;
    private bool brake;
    private bool stop;
    private bool engine_start;

    // Start
    void Start()
    {
        // Overrides whatever control type was set in the inspector.
        control_type = ControlType.Device_Control;
        steer_wheel = GetComponent<SteeringWheel>();
    }

    public void PlayerManage()
    {
        // player manage
        player = GamePlayInfo.instance.player;
        vc = GamePlayInfo.instance.vehicle_controller;
        vc.enabled = true;
        rigid_body = player.GetComponent<RigidbodyPause>();

        truck_back_part = GamePlayInfo.instance.truck_back_part;
        truck_back_part.GetComponent<VehicleController>().enabled = true;

        // vehicle controls
        if (control_type == ControlType.Device_Control)
        {
            // With device control the standard input component is turned off, and Update supplies
            // throttle, steering and brake itself.
            player.GetComponent<VehicleStandardInput>().enabled = false;
        }
        else
        {
            player.GetComponent<VehicleStandardInput>().enabled = true;
        }
        // stop inputs
        StopInput(false);
        brake = stop = true;
    }

    // Update is called once per frame
    void Update()
    {
        // The vc check skips frames before PlayerManage has assigned the controller.
        if (control_type == ControlType.Device_Control && vc != null)
        {
            vc.throttleInput = velocity;
            vc.steerInput = steer_wheel.GetClampedValue();
            // A bool converts to 1 or 0, so braking is all or nothing, and the same value drives
            // both the brake and the handbrake.
            int brake_value = Convert.ToInt32(brake);
            vc.brakeInput = brake_value;
            vc.handbrakeInput = brake_value;
        }
    }

    // Gear up method
    public void GearUp()
    {
        // Slider value 0 maps to reverse (-1); other values pass through, so value 2 doubles
        // throttle in VelocityInput. The sprite index is the raw slider value, so gear_sprites
        // needs an entry for every slider step from 0.
        gear_value = (gear_box.value == 0) ? -1 : gear_box.value;
        gear_img.sprite = gear_sprites[(int)gear_box.value];
    }

    public void VelocityInput(int value)
    {
        // The first throttle input after a stop clears stop and releases the brake.
        if (stop)
        {
            stop = !stop;
            brake = stop;
        }
        // engine_start is never cleared here, so the start sound plays only on the first throttle
        // input.
        if(!engine_start)
        {
            engine_start = true;
            GamePlayInfo.instance.sound_manager.StartEngine();
        }
        // For example, value 1 in reverse gives -1; the int cast drops any fractional gear value.
        velocity = value * (int)gear_value;
    }

    /// <summary>
    /// Press-and-hold brake. The pressure sound plays only when the speed magnitude is at least 5.
    /// </summary>
    public void HandBrake(bool value)
    {
        brake = value;
        if(brake)
        {
            if (vc.speed >= 5 || vc.speed <= -5)
            {
                GamePlayInfo.instance.sound_manager.PressureBrake();
            }
        }
    }

    /// <summary>
    /// Toggle brake that also swaps the button sprite: index 1 while braking, index 0 when
    /// released.
    /// </summary>
    public void HandBrake()
    {
        brake = !brake;
        if(brake)
        {
            handbrake.sprite = handbrake_sprites[1];
        }
        else
        {
            handbrake.sprite = handbrake_sprites[0];
        }
        
        if (brake)
        {
            if (vc.speed >= 5 || vc.speed <= -5)
            {
                GamePlayInfo.instance.sound_manager.PressureBrake();
            }
        }
    }

    public void SteeringInputChoice(int value)
    {
        input_choice = value;
    }

    /// <summary>
    /// true zeroes inputs, sets brake and stop, and pauses both rigidbodies. false zeroes inputs
    /// and unpauses, but leaves the brake as it was.
    /// </summary>
    public void StopInput(bool value)
    {
        velocity = steer_value = 0;
        if(value)
        {
            brake = value;
            stop = value;
        }
        // PlayerManage must run first, because rigid_body and truck_back_part are assigned there.
        rigid_body.pause = value;
        truck_back_part.GetComponent<RigidbodyPause>().pause = value;
    }
}
