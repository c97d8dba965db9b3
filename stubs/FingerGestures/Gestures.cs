// FingerGestures stand-in: the fingers (read from the Input stand-in once per frame: the touches, else the left mouse
// button as finger 0) and the gesture and finger-event objects the recognizers send.
using UnityEngine;

public enum ContinuousGesturePhase { None, Started, Updated, Ended }

public static class FingerGestures
{
    public class Finger
    {
        public int Index { get; internal set; }
        public bool IsDown { get; internal set; }
        internal bool WasDown;
        public Vector2 Position { get; internal set; }
        internal Vector2 PreviousPosition;
        public Vector2 StartPosition { get; internal set; }
        public float StarTime { get; internal set; }
    }

    const int MaxFingers = 5;
    static readonly Finger[] s_Fingers = NewFingers();
    static int s_Frame = -1;

    static Finger[] NewFingers()
    {
        Finger[] f = new Finger[MaxFingers];
        for (int i = 0; i < MaxFingers; i++) f[i] = new Finger { Index = i };
        return f;
    }

    /// <summary>The fingers as they are in this frame.</summary>
    internal static Finger[] Fingers
    {
        get
        {
            if (s_Frame != Time.frameCount) { s_Frame = Time.frameCount; Read(); }
            return s_Fingers;
        }
    }

    static void Read()
    {
        Touch[] touches = Input.touches;
        for (int i = 0; i < MaxFingers; i++)
        {
            Finger f = s_Fingers[i];
            bool down; Vector2 pos;
            if (touches.Length > 0)
            {
                down = i < touches.Length && touches[i].phase != TouchPhase.Ended && touches[i].phase != TouchPhase.Canceled;
                pos = i < touches.Length ? touches[i].position : f.Position;
            }
            else
            {
                down = i == 0 && Input.GetKey(KeyCode.Mouse0);
                pos = i == 0 ? (Vector2)Input.mousePosition : f.Position;
            }
            f.WasDown = f.IsDown;
            f.PreviousPosition = f.Position;
            f.IsDown = down;
            f.Position = pos;
            if (down && !f.WasDown) { f.StartPosition = pos; f.PreviousPosition = pos; f.StarTime = Time.time; }
        }
    }

    internal static int DownCount()
    {
        int n = 0;
        foreach (Finger f in Fingers) if (f.IsDown) n++;
        return n;
    }
}

public class Gesture
{
    public Vector2 Position { get; internal set; }
    public Vector2 StartPosition { get; internal set; }
    /// <summary>Seconds since the gesture's first finger went down.</summary>
    public float ElapsedTime { get; internal set; }
}

public class ContinuousGesture : Gesture
{
    public ContinuousGesturePhase Phase { get; internal set; }
}

public class TapGesture : Gesture
{
    public int Taps { get; internal set; }
}

public class LongPressGesture : Gesture
{
}

public class DragGesture : ContinuousGesture
{
    /// <summary>Movement since the previous event of this drag.</summary>
    public Vector2 DeltaMove { get; internal set; }
}

public class PinchGesture : ContinuousGesture
{
    /// <summary>Change of the gap between the two fingers since the previous event (positive: apart).</summary>
    public float Delta { get; internal set; }
    public float Gap { get; internal set; }
}

public class FingerEvent
{
    public FingerGestures.Finger Finger { get; internal set; }
    public Vector2 Position { get; internal set; }
}

public class FingerDownEvent : FingerEvent { }

public class FingerUpEvent : FingerEvent { }

public class FingerMotionEvent : FingerEvent { }
