/*
 * Starts the current task when the player's body stays in this trigger at a speed from -10 to 10.
 * It then destroys the trigger's parent, so this happens only once.
 */
using UnityEngine;

public class ParkingHandling : MonoBehaviour {

    public float angle;
    void Start () {
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.tag == "PlayerBody")
        {
            if (GamePlayInfo.instance.vehicle_controller.speed <= 10 && GamePlayInfo.instance.vehicle_controller.speed >= -10)
            {
                GamePlayInfo.instance.current_task.TaskStart();
                Destroy(transform.parent.gameObject);
            }

        }
    }
}
