// FingerGestures stand-in: the toolbox's orbit camera script. On the camera, while enabled and isrotate, a one-finger drag turns
// it around its target (yaw and pitch) and a two-finger pinch moves it nearer or farther; it always looks at the target.
using UnityEngine;

public class TBOrbit : MonoBehaviour
{
    /// <summary>Whether drags may rotate the camera (the app's own switch on this script).</summary>
    public bool isrotate = true;
    /// <summary>The point looked at (world).</summary>
    public Vector3 target;
    public float distance = 10f;
    public float minDistance = 0.5f;
    public float maxDistance = 100f;
    public float yaw;
    public float pitch = 90f;
    public float minPitch = -85f;
    public float maxPitch = 90f;
    /// <summary>Degrees per screen pixel dragged.</summary>
    public float sensitivity = 0.2f;

    /// <summary>Looks at target from distance at yaw and pitch (degrees; pitch 90 straight down, negative from below).</summary>
    public void Apply()
    {
        Quaternion rotation = Quaternion.Euler(pitch, yaw, 0f);
        transform.rotation = rotation;
        transform.position = target + rotation * new Vector3(0f, 0f, -distance);
    }

    void Update()
    {
        FingerGestures.Finger[] f = FingerGestures.Fingers;
        int down = FingerGestures.DownCount();
        if (down == 1 && isrotate && f[0].IsDown && f[0].WasDown && f[0].Position != f[0].PreviousPosition)
        {
            Vector2 delta = f[0].Position - f[0].PreviousPosition;
            yaw += delta.x * sensitivity;
            pitch = Mathf.Clamp(pitch - delta.y * sensitivity, minPitch, maxPitch);
            Apply();
        }
        else if (down == 2 && f[0].WasDown && f[1].WasDown)
        {
            float before = Vector2.Distance(f[0].PreviousPosition, f[1].PreviousPosition);
            float now = Vector2.Distance(f[0].Position, f[1].Position);
            if (before > 0f && now > 0f && now != before)
            {
                distance = Mathf.Clamp(distance * before / now, minDistance, maxDistance);
                Apply();
            }
        }
    }
}
