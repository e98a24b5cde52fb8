// Stand-in for the on-screen steering wheel script: a drag (the host) sets its angle.
using System;
using UnityEngine;

public class SteeringWheel : MonoBehaviour
{
    public float maximumSteeringAngle = 200;
    public float angle;

    public float GetClampedValue() => Math.Clamp(angle / maximumSteeringAngle, -1, 1);
}
