// NGUI stand-in: the event camera. Put on a camera's GameObject (the 2D plan's camera). It answers what lies under the
// pointer of the Input stand-in (the first touch, else the mouse) by a Physics raycast through its camera, and the
// first one delivers NGUI's OnPress(bool) and OnDrag(Vector2) to the object pressed with the left button or finger.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 delta;
        public GameObject pressed;
    }

    static readonly List<UICamera> s_List = new List<UICamera>();
    static RaycastHit s_LastHit;
    static int s_HitFrame = -1;
    static Vector2 s_HitPos;
    static bool s_WasDown;

    /// <summary>The camera of the event being delivered.</summary>
    public static Camera currentCamera;
    /// <summary>The pointer of the event being delivered.</summary>
    public static MouseOrTouch currentTouch = new MouseOrTouch();

    public UICamera() { s_List.Add(this); }

    static UICamera First
    {
        get
        {
            s_List.RemoveAll(c => c == null);
            foreach (UICamera c in s_List) if (c.isActiveAndEnabled) return c;
            return null;
        }
    }

    /// <summary>The camera of the first active UICamera.</summary>
    public static Camera mainCamera
    {
        get { UICamera c = First; return c == null ? null : c.GetComponent<Camera>(); }
    }

    static Vector2 PointerPosition()
    {
        Touch[] touches = Input.touches;
        return touches.Length > 0 ? touches[0].position : (Vector2)Input.mousePosition;
    }

    static bool PointerDown()
    {
        Touch[] touches = Input.touches;
        return touches.Length > 0 ? touches[0].phase != TouchPhase.Ended && touches[0].phase != TouchPhase.Canceled : Input.GetKey(KeyCode.Mouse0);
    }

    /// <summary>What the pointer is over now (no collider when nothing, or when there is no UICamera): as NGUI's UI event type
    /// picks it, of the colliders under the pointer the one whose widget has the highest depth, the nearest among equals.</summary>
    public static RaycastHit lastHit
    {
        get
        {
            Vector2 pos = PointerPosition();
            if (s_HitFrame != Time.frameCount || pos != s_HitPos)
            {
                s_HitFrame = Time.frameCount;
                s_HitPos = pos;
                Camera cam = mainCamera;
                s_LastHit = new RaycastHit();
                int best = int.MinValue;
                RaycastHit[] hits = cam == null ? new RaycastHit[0] : Physics.RaycastAll(cam.ScreenPointToRay(pos), float.PositiveInfinity);
                foreach (RaycastHit hit in hits)
                {
                    UIWidget[] widgets = hit.collider.GetComponents<UIWidget>();
                    int depth = widgets.Length > 0 ? widgets[0].depth : 0;
                    if (depth > best)
                    {
                        best = depth;
                        s_LastHit = hit;
                    }
                }
            }
            return s_LastHit;
        }
    }

    void Update()
    {
        if (First != this) return;
        bool down = PointerDown();
        Vector2 pos = PointerPosition();
        currentCamera = GetComponent<Camera>();
        if (down && !s_WasDown)
        {
            currentTouch = new MouseOrTouch { pos = pos };
            Collider hit = lastHit.collider;
            currentTouch.pressed = hit == null ? null : hit.gameObject;
            Notify(currentTouch.pressed, "OnPress", true);
        }
        else if (down && pos != currentTouch.pos)
        {
            currentTouch.delta = pos - currentTouch.pos;
            currentTouch.pos = pos;
            Notify(currentTouch.pressed, "OnDrag", currentTouch.delta);
        }
        else if (!down && s_WasDown)
        {
            Notify(currentTouch.pressed, "OnPress", false);
            currentTouch.pressed = null;
        }
        s_WasDown = down;
    }

    static void Notify(GameObject go, string message, object arg)
    {
        if (go != null && go.activeInHierarchy) go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
    }
}
