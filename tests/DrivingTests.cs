/*
 * Drives the truck level through the host's text commands and checks what a player would see and
 * hear: gear and handbrake images, engine and brake sounds, speed, steering, exhaust smoke, the
 * loading overlay, the camera, and progress kept across a restart. Each test plays through the
 * menus with StartLevel and then mixes control commands with timed waits. The asserted speed
 * ranges follow from how many seconds of game time those waits let pass.
 */
using EVP;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DrivingTests : GameTest
{
    [Fact]
    public void SingleControlDrivesThroughTheGearBox()
    {
        StartLevel(0);
        VehicleController truck = Find<VehicleController>("cab");
        Assert.Null(Find("Help"));
        // The handbrake is pressed twice before the wait, leaving the truck at rest with no brake
        // sound; the third press at 512 is the one that plays pressure_brake and stops the moving
        // truck.
        Enter("SingleControl.HandBrake", "SingleControl.HandBrake", "wait 1");
        Assert.Equal("handbrake_1", Find<Image>("handbrake").sprite.name);
        Assert.Null(Find<AudioSource>("brake").last_played);
        Assert.Equal(0, truck.speed);

        // Two seconds of full throttle in the starting gear bring speed to between 5 and 6.
        Enter("SingleControl.VelocityInput 1", "wait 2");
        Assert.Equal("engine_start", Find<AudioSource>("engine").last_played.name);
        Assert.Equal(1, truck.throttleInput);
        Assert.InRange(truck.speed, 5, 6);
        // gear_box set to 2 and one GearUp show gear_2 and double the throttle input to 2. A wheel
        // angle of 100 reads as a steer input of 0.5, and one more second lifts speed to between
        // 11 and 12.
        Enter("SingleControl.gear_box 2", "SingleControl.GearUp", "SingleControl.VelocityInput 1", "SteeringWheel.angle 100", "wait 1");
        Assert.Equal("gear_2", Find<Image>("gear").sprite.name);
        Assert.Equal(2, truck.throttleInput);
        Assert.Equal(0.5f, truck.steerInput);
        Assert.InRange(truck.speed, 11, 12);

        Enter("SingleControl.HandBrake", "wait 2");
        Assert.Equal("pressure_brake", Find<AudioSource>("brake").last_played.name);
        Assert.Equal(0, truck.speed);
        // Releasing the handbrake and shifting up from gear_box 0 selects reverse, where full
        // throttle gives an input of -1 and speed drops below zero.
        Enter("SingleControl.HandBrake", "SingleControl.gear_box 0", "SingleControl.GearUp", "SingleControl.VelocityInput 1", "wait 1");
        Assert.Equal(-1, truck.throttleInput);
        Assert.True(truck.speed < 0);
    }

    [Fact]
    public void DualControlShiftsGearsBySpeed()
    {
        // The mode is stored before the level starts, so the level loads with the dual controls.
        Enter("DataStorage.DrivingMode Dual_Control");
        StartLevel(0);
        VehicleController truck = Find<VehicleController>("cab");
        Slider gear = Find<Slider>("gear_slider");
        // In dual mode the gear slider follows speed: 2 after three seconds, 3 at a steady 15.
        // Forcing speed to 15.5 and calling GearCheck directly shows that value keeps gear 3.
        Enter("DualControl.VelocityInput", "wait 3");
        Assert.Equal("race_1", Find<Image>("race").sprite.name);
        Assert.Equal(2, gear.value);
        Enter("wait 10");
        Assert.Equal(15, truck.speed);
        Assert.Equal(3, gear.value);
        truck.speed = 15.5f;
        Enter("DualControl.GearCheck");
        Assert.Equal(3, gear.value);

        Enter("DualControl.Brake 1", "wait 3");
        Assert.Equal("race_0", Find<Image>("race").sprite.name);
        Assert.Equal(0, truck.speed);
        // The slider is set to 0 and GearUpdate called twice over before the gear reads 0;
        // throttle then shows gear_0 and drives backwards.
        Enter("DualControl.gear_slider 0", "DualControl.GearUpdate", "DualControl.gear_slider 0", "DualControl.GearUpdate");
        Assert.Equal(0, gear.value);
        Enter("DualControl.VelocityInput", "wait 1");
        Assert.Equal("gear_0", Find<Image>("gear").sprite.name);
        Assert.True(truck.speed < 0);

        // The trailer's wheel is set straight to -300; a tenth of a second later its steer input
        // reads -1, the end of the range in which 100 gave 0.5 on the cab.
        Find<SteeringWheel>("trailer").angle = -300;
        Enter("wait 0.1");
        Assert.Equal(-1, Find<VehicleController>("trailer").steerInput);
    }

    [Fact]
    public void GameplaySoundFollowsSlidersAndPause()
    {
        StartLevel(0);
        Enter("SoundManager.music_slider 0.3", "SoundManager.MusicVolume", "SoundManager.sound_slider 0.9", "SoundManager.Soundvolume");
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("Music"));
        Assert.Equal(0.9f, PlayerPrefs.GetFloat("Sound"));
        Assert.Equal(0.3f, Find<AudioSource>("music").volume);
        Assert.Equal(0.9f, Find<AudioSource>("engine").volume);
        // The brake source gets a third of the sound slider: 0.9 / 3 = 0.3, which float arithmetic
        // matches only to 5 places.
        Assert.Equal(0.3f, Find<AudioSource>("brake").volume, 5);

        // Pause silences the brake, leaves the engine source at 0.9, removes engine_audio and
        // plays button_press on the engine source; Resume brings the brake volume and engine_audio
        // back.
        Enter("GameManager.ControlsHandling Pause");
        Assert.Equal(0, Find<AudioSource>("brake").volume);
        Assert.Equal(0.9f, Find<AudioSource>("engine").volume);
        Assert.Null(Find("engine_audio"));
        Assert.Equal("button_press", Find<AudioSource>("engine").last_played.name);
        Enter("GameManager.ControlsHandling Resume");
        Assert.Equal(0.3f, Find<AudioSource>("brake").volume, 5);
        Assert.NotNull(Find("engine_audio"));

        // With the sound slider at 0.1, a pause and resume no longer brings engine_audio back, so
        // its return depends on the sound level.
        Enter("SoundManager.sound_slider 0.1", "SoundManager.Soundvolume", "GameManager.ControlsHandling Pause", "GameManager.ControlsHandling Resume");
        Assert.Null(Find("engine_audio"));
        Enter("SoundManager.Horn");
        Assert.Equal("horn", Find<AudioSource>("engine").last_played.name);
    }

    [Fact]
    public void ExhaustSmokeFollowsTheEngineRpm()
    {
        StartLevel(0);
        Enter("wait 1");
        ParticleSystem smoke = Find<ParticleSystem>("left_exhaust");
        // At idle after one second, green is 0.6 - 600 / 18000 ≈ 0.5667, compared to 4 places.
        Assert.Equal(1.4f, smoke.startSpeed, 4);
        Assert.Equal(0.6f - 600 / 18000f, smoke.startColor.g, 4);
        Assert.Equal(4, smoke.emission.rate.constantMax, 4);

        // Against the idle values above, five seconds of full throttle raise the smoke speed and
        // emission rate and lower green, while alpha stays 1 minus green.
        Enter("SingleControl.VelocityInput 1", "wait 5");
        Assert.InRange(smoke.startSpeed, 3, 3.5f);
        Assert.InRange(smoke.startColor.g, 0.4f, 0.45f);
        Assert.Equal(1 - smoke.startColor.g, smoke.startColor.a, 4);
        Assert.InRange(smoke.emission.rate.constantMax, 20, 25);
    }

    [Fact]
    public void LoadingOverlayHidesAfterSevenSeconds()
    {
        StartLevel(0);
        // Waits of 6.9 and then 0.2 seconds put the two checks on either side of the seven-second
        // mark.
        Enter("wait 6.9");
        Assert.NotNull(Find("loading_overlay"));
        Enter("wait 0.2");
        Assert.Null(Find("loading_overlay"));
    }

    [Fact]
    public void CameraFollowsTheTruck()
    {
        StartLevel(0);
        Enter("SingleControl.VelocityInput 1", "wait 3");
        Vector3 truck = Find("cab").transform.position;
        Assert.True(truck.z > 10);
        // The camera must sit exactly 5 above and 12 behind the cab along z after three seconds of
        // driving forward.
        Assert.Equal(truck + new Vector3(0, 5, -12), Find("camera").transform.position);
    }

    [Fact]
    public void ProgressSurvivesARestart()
    {
        StartLevel(0);
        // Parking after one second of level 0 records progress, and the music slider set in
        // settings must also survive Restart, a new run of the program.
        Enter("wait 1", "ParkingHandling.OnTriggerStay cab", "GameManager.ControlsHandling Home",
            "MainMenu.ControlsHandling Setting", "MainMenu.music_slider 0.2", "MainMenu.MusicVolume");
        Restart();
        // One second of play gives a best time between 1 and 1.1, two medals and level 1 unlocked.
        Assert.Equal(1, DataStorage.instance.Level());
        Assert.Equal(2, DataStorage.instance.Medals(0));
        Assert.InRange(DataStorage.instance.BestTime(0), 1, 1.1f);
        Enter("MainMenu.ControlsHandling Setting");
        Assert.Equal(0.2f, Find<Slider>("music_slider").value);
        DataStorage storage = DataStorage.instance;
        // A second DataStorage made after the first leaves instance on the first, and data_storage
        // is still there after a frame, so a duplicate does not take over.
        new GameObject("copy").AddComponent<DataStorage>();
        Enter("wait 0.1");
        Assert.Same(storage, DataStorage.instance);
        Assert.NotNull(Find("data_storage"));
    }
}
