/*
 * Reacts to a task type. Only TaskComplete has an effect: it opens game manager panel 3.
 */
using UnityEngine;

public class TasksHandling : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}

    public void TaskExecute(TaskType type)
    {
        if(type == TaskType.TaskComplete)
        {
            GamePlayInfo.instance.game_manager.ActivePanel(3);
        }
    }
}
