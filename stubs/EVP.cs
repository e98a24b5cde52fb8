// Stand-in for the EVP vehicle physics plug-in: the controller integrates speed from its inputs and
// moves its object along its heading; the audio's engine rpm follows that speed.
using System;
using UnityEngine;

namespace EVP
{
    public class VehicleController : MonoBehaviour
    {
        const float acceleration = 3, braking = 10;
        public float throttleInput, steerInput, brakeInput, handbrakeInput;
        public float maxSpeedForward = 27.78f;
        public float speed;

        void FixedUpdate()
        {
            float dt = Time.deltaTime;
            if (GetComponent<RigidbodyPause>().pause)
            {
                speed = 0;
                return;
            }
            speed = Math.Clamp(speed + throttleInput * acceleration * dt, -maxSpeedForward, maxSpeedForward);
            float stopping = (brakeInput + handbrakeInput) * braking * dt;
            speed = speed > 0 ? Math.Max(0, speed - stopping) : Math.Min(0, speed + stopping);
            double heading = transform.eulerAngles.y * Math.PI / 180;
            transform.position += new Vector3((float)Math.Sin(heading) * speed * dt, 0, (float)Math.Cos(heading) * speed * dt);
        }
    }

    public class VehicleAudio : MonoBehaviour
    {
        public class Engine
        {
            public float idleRpm = 600, maxRpm = 6000;
        }

        public Engine engine = new Engine();
        public float simulatedEngineRpm;

        void Update()
        {
            VehicleController vehicle = GetComponent<VehicleController>();
            simulatedEngineRpm = engine.idleRpm + (engine.maxRpm - engine.idleRpm) * Math.Min(1, Math.Abs(vehicle.speed) / vehicle.maxSpeedForward);
        }
    }

    public class RigidbodyPause : MonoBehaviour
    {
        public bool pause;
    }

    // Keyboard input; there is no keyboard here, so only its enabled flag matters.
    public class VehicleStandardInput : MonoBehaviour
    {
    }
}
