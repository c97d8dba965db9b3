// FingerGestures stand-in: the toolbox's orbit camera script. It holds its switch; orbiting the 3D camera by
// gestures belongs to the 3D view (issue 12) and is not done here.
using UnityEngine;

public class TBOrbit : MonoBehaviour
{
    /// <summary>Whether drags may rotate the camera (the app's own switch on this script).</summary>
    public bool isrotate = true;
}
