using UnityEngine;

/// <summary>
/// The camera of the AR scene: it turns to the model shown, and BackUp puts it back where it
/// started.
/// </summary>
public class CameraSipn : MonoBehaviour
{
    private Vector3 startPosition;
    private Quaternion startRotation;

    private void Awake()
    {
        startPosition = transform.position;
        startRotation = transform.rotation;
    }

    public void SetTarget(Transform target)
    {
        transform.LookAt(target);
    }

    public void BackUp()
    {
        transform.position = startPosition;
        transform.rotation = startRotation;
    }
}
