/*
 * Drives the player truck from on-screen buttons and a gear slider. Button handlers set throttle,
 * brake and handbrake fields, and Update copies them into the VehicleController every frame.
 * PlayerManage must run first, because it fetches the truck and trailer from GamePlayInfo and
 * starts a GearCheck that runs once per second and shifts gears up and down by speed. A gear of 0
 * or below turns the throttle into reverse, and the gear number also indexes the gear sprites.
 */
using UnityEngine;
using UnityEngine.UI;
using EVP;

public class DualControl : MonoBehaviour
{
    public ControlType control_type;
    public Slider gear_slider;
    public Image gear_image;
    public Sprite[] gear_sprites;
    /// <summary>
    /// Speed thresholds indexed by gear: GearCheck shifts up once speed passes
    /// gear_shift_values[gear], and the last entry caps forward speed.
    /// </summary>
    public float[] gear_shift_values;
    public Image race_image;
    public Sprite[] race_sprites;

    private GameObject player;
    private GameObject truck_back_part;
    private VehicleController vc;
    private RigidbodyPause rigid_body;
    private SteeringWheel steer_wheel;

    private VehicleController back_part_vc;
    private SteeringWheel back_part_steer;

    /// <summary>
    /// Throttle sent to the controller: 1 is forward, -1 reverse and 0 idle.
    /// </summary>
    private int velocity;
    private int gear = 1;
    private float brake;
    private bool handbrake;
    private bool race;
    private float previous_speed;
    private bool stop;
    private bool engine_start;

    private void Start()
    {
        control_type = ControlType.Device_Control;
    }

    public void PlayerManage()
    {
        player = GamePlayInfo.instance.player;
        vc = GamePlayInfo.instance.vehicle_controller;
        vc.enabled = true;
        rigid_body = player.GetComponent<RigidbodyPause>();
        steer_wheel = player.GetComponent<SteeringWheel>();
        // The last threshold becomes the top speed; thresholds {0, 10, 20, 40} give a limit of 40.
        vc.maxSpeedForward = gear_shift_values[gear_shift_values.Length - 1];
        BackPartConfiguration();
        // GearCheck first runs after 2 seconds and then repeats every second.
        InvokeRepeating("GearCheck", 2, 1);
        // This clears the pause and handbrake, and it needs truck_back_part, which
        // BackPartConfiguration sets just above.
        StopInput(false);
        // StopInput(false) left brake at 0; setting it to 1 holds the truck until VelocityInput
        // releases it.
        brake = 1;
    }

    void BackPartConfiguration()
    {
        truck_back_part = GamePlayInfo.instance.truck_back_part;
        back_part_vc = truck_back_part.GetComponent<VehicleController>();
        back_part_vc.enabled = true;
        back_part_steer = truck_back_part.GetComponent<SteeringWheel>();
        // With device control the trailer's standard input is off and Update feeds its steering
        // instead; otherwise its own input component drives it.
        if (control_type == ControlType.Device_Control)
        {
            truck_back_part.GetComponent<VehicleStandardInput>().enabled = false;
        }
        else
        {
            truck_back_part.GetComponent<VehicleStandardInput>().enabled = true;
        }
    }

    void Update()
    {
        if (vc != null){
            vc.throttleInput = velocity;
            vc.steerInput = steer_wheel.GetClampedValue();

            vc.brakeInput = brake;
            vc.handbrakeInput = System.Convert.ToInt32(handbrake);

            if (control_type == ControlType.Device_Control)
            {
                back_part_vc.steerInput = back_part_steer.GetClampedValue();
            }
        }
    }

    public void VelocityInput()
    {
        if (!engine_start)
        {
            // The engine sound starts only on the first throttle press.
            engine_start = true;
            GamePlayInfo.instance.sound_manager.StartEngine();
        }
        brake = 0;
        race = true;
        race_image.sprite = race_sprites[1];
        velocity = 1;
        if (gear <= 0){
            velocity = -1;
        }
    }

    public void Brake(int value)
    {
        brake = value;
        if (race)
        {
            race_image.sprite = race_sprites[0];
            velocity = 0;
            // Releasing the throttle drops gear 2 or gear 0 back to gear 1.
            if (gear == 2 || gear == 0)
            {
                gear = 1;
                GearCommonTask();
            }
            race = false;
        }
        // Gear 2 also falls back to gear 1 once speed is below 0.75.
        if (gear == 2 && vc.speed < 0.75f)
        {
            gear = 1;
            GearCommonTask();
        }
    }

    public void StopInput(bool value)
    {
        // A true value gives full brake and false gives brake 0; the truck and trailer rigidbodies
        // are paused together.
        Brake(System.Convert.ToInt32(value));
        handbrake = value;
        rigid_body.pause = value;
        truck_back_part.GetComponent<RigidbodyPause>().pause = value;
    }

    public void GearUpdate()
    {
        // Moves at most one gear per call toward the slider value, staying within the slider's min
        // and max.
        if (gear_slider.value > gear)
        {
            if (gear < gear_slider.maxValue)
            {
                gear++;
            }
        }
        else if (gear_slider.value < gear)
        {
            if (gear > gear_slider.minValue)
            {
                gear--;
            }
            // At the slider's lowest gear, a throttle that is not idle flips to reverse.
            if (gear == gear_slider.minValue && velocity != 0)
            {
                velocity = -1;
            }
        }
        GearCommonTask();
        // Back in gear 1 while the throttle is held, VelocityInput runs again so velocity returns
        // to forward.
        if (gear == 1 && race) {
            VelocityInput();
        }
    }

    void GearCheck()
    {
        // Upshift: in gear 1 with thresholds {0, 10, 20, 40}, speed 12 is above 10 and moves to
        // gear 2; the last index never shifts up.
        if (gear < gear_shift_values.Length - 1 && vc.speed > gear_shift_values[gear])
        {
            gear++;
            GearCommonTask();
        }
        // Downshift when slowing picks the lowest gear whose threshold exceeds the speed: speed 15
        // with {0, 10, 20, 40} gives gear 2.
        if (vc.speed > 0 && previous_speed > vc.speed && gear > 0){
            for (int i = 1; i < gear_shift_values.Length; i++)
            {
                if (vc.speed < (gear_shift_values[i]))
                {
                    gear = i;
                    GearCommonTask();
                    break;
                }
            }
        }
        // Stored so the next call can tell whether the truck is slowing down.
        previous_speed = vc.speed;
    }

    void GearCommonTask()
    {
        gear_slider.value = gear;
        gear_image.sprite = gear_sprites[gear];
    }
}
