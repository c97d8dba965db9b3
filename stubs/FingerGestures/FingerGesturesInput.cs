// FingerGestures stand-in: the driver for a person's gestures. It moves the mouse (or, for a pinch, two touches) of the
// Input stand-in and runs frames, so that the recognizers in the scene see the gesture the way they would see a
// person's, and the scene's own Update and Input reads agree with it. Call it between frames, not from a script.
using UnityEngine;

public static class FingerGesturesInput
{
    /// <summary>Frame length the driver runs at.</summary>
    public static float FrameTime = 1f / 30f;

    static void Frames(float seconds)
    {
        int n = Mathf.Max(1, Mathf.CeilToInt(seconds / FrameTime - 0.001f));
        for (int i = 0; i < n; i++) StandIn.Frame(FrameTime);
    }

    static void Press(Vector2 pos, bool down)
    {
        StandIn.SetMousePosition(new Vector3(pos.x, pos.y, 0f));
        StandIn.SetMouseButton(0, down);
        Frames(FrameTime);
    }

    /// <summary>Moves the pointer to the point (a frame) without pressing.</summary>
    public static void Move(Vector2 pos) { Press(pos, false); }

    public static void Tap(Vector2 pos)
    {
        Move(pos);
        Press(pos, true);
        Press(pos, false);
    }

    public static void DoubleTap(Vector2 pos)
    {
        Tap(pos);
        Press(pos, true);
        Press(pos, false);
    }

    public static void LongPress(Vector2 pos, float seconds = 1.2f)
    {
        Move(pos);
        Press(pos, true);
        Frames(seconds);
        Press(pos, false);
    }

    /// <summary>Presses at from, holds a moment, moves to to in steps (a frame each) and releases there.</summary>
    public static void Drag(Vector2 from, Vector2 to, int steps = 10)
    {
        Move(from);
        Press(from, true);
        Frames(0.1f);
        for (int i = 1; i <= steps; i++) Press(from + (to - from) * ((float)i / steps), true);
        Press(to, false);
    }

    /// <summary>Two fingers around center, 200 pixels apart, spread to scale times that (scale > 1 zooms in) in steps.</summary>
    public static void Pinch(Vector2 center, float scale, int steps = 10)
    {
        const float gap = 200f;
        Touches(center, gap / 2, TouchPhase.Began);
        Frames(0.1f);
        for (int i = 1; i <= steps; i++) Touches(center, Mathf.Lerp(gap, gap * scale, (float)i / steps) / 2, TouchPhase.Moved);
        Touches(center, gap * scale / 2, TouchPhase.Ended);
        StandIn.SetTouches();
        Frames(FrameTime);
    }

    /// <summary>Two fingers go down at a and b (finger 0 at a, 1 at b), stay a moment and come up.</summary>
    public static void TwoFingers(Vector2 a, Vector2 b)
    {
        StandIn.SetTouches(new Touch { position = a, phase = TouchPhase.Began }, new Touch { position = b, phase = TouchPhase.Began });
        Frames(0.1f);
        StandIn.SetTouches(new Touch { position = a, phase = TouchPhase.Ended }, new Touch { position = b, phase = TouchPhase.Ended });
        Frames(FrameTime);
        StandIn.SetTouches();
        Frames(FrameTime);
    }

    static void Touches(Vector2 center, float half, TouchPhase phase)
    {
        StandIn.SetTouches(new Touch { position = center - new Vector2(half, 0f), phase = phase },
                           new Touch { position = center + new Vector2(half, 0f), phase = phase });
        Frames(FrameTime);
    }
}
