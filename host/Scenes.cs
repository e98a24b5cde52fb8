// The scenes that the Unity editor would hold, built by build index as the scripts' fields, child
// indices and looked-up names require; blank placeholders stand for the art and sound.
using System;
using System.Linq;
using EVP;
using UnityEngine;
using UnityEngine.UI;
using _PreLoader;

public static class Scenes
{
    /// <summary>
    /// Array position is the build index: MainMenu 0, ModeSelection 1, LevelSelection 2, Loading 3,
    /// Gameplay 4.
    /// </summary>
    public static readonly Action[] all = { MainMenu, ModeSelection, LevelSelection, Loading, Gameplay };

    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        GameObject g = new GameObject(name);
        if (parent != null)
        {
            // The parent is attached before SetActive, so the active flag is applied to the object
            // in its final place in the hierarchy.
            g.transform.parent = parent.transform;
        }
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// Creates the object and its component in one step and returns the component; for example,
    /// Add&lt;Slider&gt;("music_slider", p) gives the slider, not the object.
    /// </summary>
    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component => Obj(name, parent, active).AddComponent<T>();

    /// <summary>
    /// Sprites("gear_", 3) gives three sprites named gear_0, gear_1 and gear_2.
    /// </summary>
    static Sprite[] Sprites(string name, int count) => Enumerable.Range(0, count).Select(i => new Sprite(name + i)).ToArray();

    // Audio sources as children of the script's object; the first plays the scene's music.
    static AudioSource[] Sources(GameObject parent, params string[] names)
    {
        AudioSource[] sources = names.Select(n => Add<AudioSource>(n, parent)).ToArray();
        // Only the first source gets a clip, named after the parent, such as main_menu_music; the
        // other sources have none.
        sources[0].clip = new AudioClip(parent.name + "_music");
        return sources;
    }

    static void MainMenu()
    {
        MainMenu menu = Add<MainMenu>("main_menu");
        menu.data_storage = Obj("data_storage");
        menu.data_storage.AddComponent<DataStorage>();
        PlayerLoop.Prefab(menu.data_storage);
        GameObject dialogues = Obj("dialogues", menu.gameObject);
        // The order is settings, exit, help, and all three start hidden; the sliders below go
        // under dialogues[0], the settings panel.
        menu.dialogues = new[] { Obj("settings", dialogues, false), Obj("exit", dialogues, false), Obj("help", dialogues, false) };
        menu.music_slider = Add<Slider>("music_slider", menu.dialogues[0]);
        menu.sound_slider = Add<Slider>("sound_slider", menu.dialogues[0]);
        menu.audio_source = Sources(menu.gameObject, "music", "sound");
        menu.button_clip = new AudioClip("button");
        // The field holds the button's object, not the Button, and that object also gets the
        // UHIAPSimplifier.
        menu.remove_ad_btn = Add<Button>("remove_ads", menu.gameObject).gameObject;
        menu.remove_ad_btn.AddComponent<UHIAPSimplifier>();
        Add<PurchaseHandler>("IAP");
        Add<PluginsInitialization>("plugins");
    }

    static void ModeSelection()
    {
        ModeSelection selection = Add<ModeSelection>("mode_selection");
        // btns[0] is career and btns[1] is free, and the lock child is placed under free only.
        selection.btns = new[] { Add<Image>("career", selection.gameObject).gameObject, Add<Image>("free", selection.gameObject).gameObject };
        Obj("lock", selection.btns[1]);
        // Four mode-button sprites are built, mode_button_0 to mode_button_3.
        selection.btn_sprites = Sprites("mode_button_", 4);
        selection.audio_source = Sources(selection.gameObject, "music", "sound");
        selection.button_clip = new AudioClip("button");
    }

    static void LevelSelection()
    {
        LevelSelection selection = Add<LevelSelection>("level_selection");
        selection.panel = Obj("panel", selection.gameObject);
        selection.levels = Obj("levels", selection.panel);
        // Twenty level buttons are built, each with children in the order label, stars, video,
        // lock; the labels read 1 to 20 because of i + 1.
        for (int i = 0; i < 20; i++)
        {
            GameObject level = Add<Image>("level_" + i, selection.levels).gameObject;
            Add<Text>("label", level).text = (i + 1).ToString();
            GameObject stars = Obj("stars", level);
            for (int j = 0; j < 3; j++)
            {
                // Every star starts grey; the yellow sprite is held separately on the script.
                Add<Image>("star_" + j, stars).sprite = new Sprite("grey_star");
            }
            Obj("video", level, false);
            Obj("lock", level, false);
        }
        // One pressed and one unpressed sprite per button, twenty each, so index i matches
        // level_i.
        selection.pressed_level = Sprites("level_pressed_", 20);
        selection.unpressed_level = Sprites("level_", 20);
        selection.yellow_star = new Sprite("yellow_star");
        selection.audio_source = Sources(selection.gameObject, "music", "sound");
        selection.button_press_clip = new AudioClip("button");
    }

    static void Loading()
    {
        Add<LoadingScene>("loading");
    }

    /// <summary>
    /// Adds each type in order and returns the same object, so a call can be nested inside Obj.
    /// </summary>
    static GameObject With(GameObject g, params Type[] components)
    {
        foreach (Type component in components)
        {
            g.AddComponent(component);
        }
        return g;
    }

    // Five luggage objects, one a CarryLuggage member that has one, all hidden.
    static GameObject Luggage(string name, GameObject parent)
    {
        GameObject luggage = Obj(name, parent);
        for (int i = 0; i < 5; i++)
        {
            // Casting 0 to 4 gives Boxes, Logs, Pipes, Barrels and Containers as child names, in
            // that order; None, which is 5, gets no child.
            Obj(((CarryLuggage)i).ToString(), luggage, false);
        }
        return luggage;
    }

    static void Gameplay()
    {
        GamePlayInfo info = Add<GamePlayInfo>("gameplay_info");
        GameManager manager = info.game_manager = Add<GameManager>("game_manager");
        manager.generic_controls = Obj("generic_controls");
        Text timer = Add<Text>("Time", manager.generic_controls);
        Obj("Help", manager.generic_controls);
        manager.vehicle_controls = Obj("vehicle_controls");

        manager.single_control_UI = Obj("single_control_UI", null, false);
        // The inactive single-control object gets a SteeringWheel before its SingleControl.
        SingleControl single = info.single_controls = With(manager.single_control_UI, typeof(SteeringWheel)).AddComponent<SingleControl>();
        single.handbrake = Add<Image>("handbrake", manager.single_control_UI);
        single.handbrake_sprites = Sprites("handbrake_", 2);
        single.gear_box = Add<Slider>("gear_box", manager.single_control_UI);
        // The range 0 to 2, starting at 1, gives three positions, one per gear sprite.
        single.gear_box.maxValue = 2;
        single.gear_box.value = 1;
        single.gear_img = Add<Image>("gear", manager.single_control_UI);
        single.gear_sprites = Sprites("gear_", 3);

        manager.dual_control_UI = Obj("dual_control_UI", null, false);
        DualControl dual = info.dual_controls = manager.dual_control_UI.AddComponent<DualControl>();
        dual.gear_slider = Add<Slider>("gear_slider", manager.dual_control_UI);
        // The range 0 to 3, starting at 1, gives four positions, matching the four gear sprites
        // and the four shift values.
        dual.gear_slider.maxValue = 3;
        dual.gear_slider.value = 1;
        dual.gear_image = Add<Image>("gear", manager.dual_control_UI);
        dual.gear_sprites = Sprites("gear_", 4);
        dual.gear_shift_values = new float[] { 0, 5, 10, 15 };
        dual.race_image = Add<Image>("race", manager.dual_control_UI);
        dual.race_sprites = Sprites("race_", 2);

        // Panels in GameManager's order; the objective shows as the level starts.
        manager.dialogues = Obj("dialogues");
        string[] panels = { "pause", "rewarded", "fail", "complete", "final", "rate", "help", "objective" };
        // Indices are pause 0, rewarded 1, fail 2, complete 3, final 4, rate 5, help 6, objective
        // 7; the code below uses panel[0] for the sound sliders and panel[3] for the result time
        // and stars.
        GameObject[] panel = panels.Select(n => Obj(n, manager.dialogues, n == "objective")).ToArray();

        // Levels come before VehicleControl, so a level's Task starts first and places the truck.
        GameObject levels = Obj("levels");
        manager.levels = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            manager.levels[i] = Obj("level_" + i, levels, false);
            Task task = manager.levels[i].AddComponent<Task>();
            // Each level's start sits under positions, 100 units apart on x; for example, level 3
            // starts at (300, 0, 0).
            Obj("start", Obj("positions", manager.levels[i])).transform.position = new Vector3(100 * i, 0, 0);
            task.path = Obj("path", manager.levels[i], false);
            // i % 5 cycles the luggage, so levels 0 and 5 carry Boxes and levels 4 and 9 carry
            // Containers; None is never chosen.
            task.luggage_type = (CarryLuggage)(i % 5);
            Obj("parking", Obj("parking_area", manager.levels[i])).AddComponent<ParkingHandling>();
        }

        TimeSystem time = info.time_manager = Add<TimeSystem>("time_system");
        time.timer = timer;
        time.game_over_time = Add<Text>("game_over_time", panel[3]);
        // 60 + 30i seconds per level, so level 0 allows 60 s and level 9 allows 330 s.
        time.required_time = Enumerable.Range(0, 10).Select(i => 60f + 30 * i).ToArray();
        time.stars = Enumerable.Range(0, 3).Select(i => Obj("star_" + i, panel[3], false)).ToArray();

        VehicleControl control = info.vehicle_control = Add<VehicleControl>("vehicle_control");
        GameObject truck = Obj("truck");
        control.players = new[] { truck };
        // Only the cab gets a Collider and the PlayerBody tag; the trailer has the same vehicle
        // components otherwise.
        GameObject cab = With(Obj("cab", truck), typeof(Collider), typeof(VehicleController), typeof(RigidbodyPause), typeof(SteeringWheel), typeof(VehicleStandardInput));
        cab.tag = "PlayerBody";
        GameObject engine_audio = Obj("engine_audio", truck);
        GameObject trailer = With(Obj("trailer", truck), typeof(VehicleController), typeof(RigidbodyPause), typeof(SteeringWheel), typeof(VehicleStandardInput));
        // truck_luggage[0] is under the cab and truck_luggage[1] is under the trailer, each with
        // the five hidden luggage children.
        info.truck_luggage = new[] { Luggage("cab_luggage", cab), Luggage("trailer_luggage", trailer) };
        control.free_mode_position = Obj("free_mode_positions");
        for (int i = 0; i < 3; i++)
        {
            // Free-mode spawns are at z = 200, 400 and 600.
            Obj("spawn_" + i, control.free_mode_position).transform.position = new Vector3(0, 0, 200 * (i + 1));
        }

        SoundManager sound = info.sound_manager = Add<SoundManager>("sound_manager");
        sound.audio_source = Sources(sound.gameObject, "music", "engine", "brake");
        // Clip order sets the index, from button_press at 0 to engine_start at 5.
        sound.clips = new[] { "button_press", "level_fail", "level_complete", "pressure_brake", "horn", "engine_start" }.Select(n => new AudioClip(n)).ToArray();
        sound.vehicle_audio = engine_audio;
        sound.music_slider = Add<Slider>("music_slider", panel[0]);
        sound.sound_slider = Add<Slider>("sound_slider", panel[0]);

        SmokeParticles smoke = Add<SmokeParticles>("smoke", truck);
        // VehicleAudio goes on the cab, which already holds the VehicleController it reads each
        // frame.
        smoke.vehicle_audio = cab.AddComponent<VehicleAudio>();
        smoke.smoke_particles = new[] { Add<ParticleSystem>("left_exhaust", smoke.gameObject), Add<ParticleSystem>("right_exhaust", smoke.gameObject) };

        info.task_handling = Add<TasksHandling>("tasks_handling");
        info.camera_control = Add<CameraControl>("camera");
        // The camera sits 5 units above the truck and 12 units behind it on z.
        info.camera_control.offset = new Vector3(0, 5, -12);
        Add<LoadingWait>("loading_overlay");
    }
}
