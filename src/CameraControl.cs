using UnityEngine;

/// <summary>
/// Gameplay camera: after SetCamera it follows the player's truck at a fixed offset.
/// </summary>
public class CameraControl : MonoBehaviour
{
    public Vector3 offset;
    private Transform target;

    public void SetCamera()
    {
        target = GamePlayInfo.instance.player.transform;
    }

    void Update()
    {
        if (target != null)
        {
            transform.position = target.position + offset;
        }
    }
}
