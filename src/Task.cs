/*
 * One step of a level. On Start it registers itself as GamePlayInfo's current task, shows its path
 * and turns on its luggage in both truck luggage holders. Its first child holds markers that
 * Positions and Rotations read by index. next_task chains to the following step.
 */
using UnityEngine;

public class Task : MonoBehaviour {

    public TaskType current_task_type;
    public CarryLuggage luggage_type;
    public GameObject path;
    public GameObject next_task;
    private Transform positions;

    // Use this for initialization

    void Start() {
        GamePlayInfo.instance.current_task = GetComponent<Task>();
        positions = transform.GetChild(0); // get positions
        path.SetActive(true); // active the path
        // active task luggage
        GamePlayInfo.instance.truck_luggage[0].transform.GetChild((int)luggage_type).gameObject.SetActive(true);
        // The luggage holders' child order must match the CarryLuggage values.
        GamePlayInfo.instance.truck_luggage[1].transform.GetChild((int)luggage_type).gameObject.SetActive(true);
        GamePlayInfo.instance.current_luggage = luggage_type;
    }

    public void TaskStart()
    {
        GamePlayInfo.instance.task_handling.TaskExecute(current_task_type);
    }

    public Vector3 Positions(int index)
    {
        return positions.GetChild(index).position;
    }

    public Vector3 Rotations(int index)
    {
        return positions.GetChild(index).eulerAngles;
    }

    /// <summary>
    /// false means the chain has no further task.
    /// </summary>
    public bool ActiveNextTask()
    {
        if(next_task != null)
        {
            next_task.SetActive(true);
            return true;
        }
        return false;
    }
}
