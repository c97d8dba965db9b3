// FingerGestures stand-in: recognizer components. Each reads the fingers in its Update and, on a gesture, sends
// EventMessageName (by default the usual message: OnTap/OnDoubleTap, OnLongPress, OnDrag/OnDoubleDrag, OnPinch,
// OnFingerDown/Up/Move) with the gesture object to its own GameObject.
using UnityEngine;

public abstract class GestureRecognizer : MonoBehaviour
{
    public string EventMessageName;
    /// <summary>Screen pixels a finger may move before a tap or long press fails and a drag or pinch starts.</summary>
    public float MoveTolerance = 5f;

    protected abstract string DefaultMessageName { get; }

    protected void Send(object gesture)
    {
        gameObject.SendMessage(string.IsNullOrEmpty(EventMessageName) ? DefaultMessageName : EventMessageName, gesture, SendMessageOptions.DontRequireReceiver);
    }
}

public class TapRecognizer : GestureRecognizer
{
    public int RequiredTaps = 1;
    public float MaxDelayBetweenTaps = 0.25f;
    /// <summary>Longest press that still counts as a tap; 0 for no limit.</summary>
    public float MaxDuration = 0f;

    int taps;
    bool failed;
    float lastTapTime, startTime;
    Vector2 firstPos;

    protected override string DefaultMessageName { get { return RequiredTaps > 1 ? "OnDoubleTap" : "OnTap"; } }

    void Update()
    {
        FingerGestures.Finger f = FingerGestures.Fingers[0];
        if (f.IsDown && !f.WasDown)
        {
            if (taps > 0 && (Time.time - lastTapTime > MaxDelayBetweenTaps || Vector2.Distance(f.Position, firstPos) > MoveTolerance)) taps = 0;
            if (taps == 0) { firstPos = f.Position; startTime = f.StarTime; }
            failed = FingerGestures.DownCount() > 1;
        }
        else if (f.IsDown)
        {
            if (FingerGestures.DownCount() > 1 || Vector2.Distance(f.Position, f.StartPosition) > MoveTolerance) failed = true;
        }
        else if (f.WasDown)
        {
            if (failed || (MaxDuration > 0f && Time.time - f.StarTime > MaxDuration)) { taps = 0; return; }
            taps++;
            lastTapTime = Time.time;
            if (taps >= RequiredTaps)
            {
                taps = 0;
                Send(new TapGesture { Position = f.Position, StartPosition = firstPos, ElapsedTime = Time.time - startTime, Taps = RequiredTaps });
            }
        }
        else if (taps > 0 && Time.time - lastTapTime > MaxDelayBetweenTaps) taps = 0;
    }
}

public class LongPressRecognizer : GestureRecognizer
{
    /// <summary>Seconds the finger must stay down.</summary>
    public float Duration = 1f;

    bool done;

    protected override string DefaultMessageName { get { return "OnLongPress"; } }

    void Update()
    {
        FingerGestures.Finger f = FingerGestures.Fingers[0];
        if (!f.IsDown || FingerGestures.DownCount() > 1 || Vector2.Distance(f.Position, f.StartPosition) > MoveTolerance)
        {
            done = f.IsDown;
            return;
        }
        if (!f.WasDown) done = false;
        if (!done && Time.time - f.StarTime >= Duration)
        {
            done = true;
            Send(new LongPressGesture { Position = f.Position, StartPosition = f.StartPosition, ElapsedTime = Time.time - f.StarTime });
        }
    }
}

/// <summary>Base of the continuous recognizers: Started once the fingers pass MoveTolerance, Updated on each move, Ended when
/// the number of fingers down changes.</summary>
public abstract class ContinuousRecognizer<T> : GestureRecognizer where T : ContinuousGesture, new()
{
    protected T current;

    protected abstract int FingerCount { get; }
    /// <summary>Starts the gesture when the fingers have gone far enough; fills it.</summary>
    protected abstract bool TryStart(FingerGestures.Finger[] f, T g);
    /// <summary>Fills an update; false when nothing moved.</summary>
    protected abstract bool Moved(FingerGestures.Finger[] f, T g);

    void Update()
    {
        FingerGestures.Finger[] f = FingerGestures.Fingers;
        bool fingersDown = FingerGestures.DownCount() == FingerCount;
        for (int i = 0; i < FingerCount; i++) fingersDown &= f[i].IsDown;
        float start = 0f;
        for (int i = 0; i < FingerCount; i++) start = Mathf.Max(start, f[i].StarTime);
        if (current == null)
        {
            if (!fingersDown) return;
            T g = new T { Phase = ContinuousGesturePhase.Started, ElapsedTime = Time.time - start };
            if (TryStart(f, g)) { current = g; Send(g); }
            return;
        }
        T next = new T { Phase = fingersDown ? ContinuousGesturePhase.Updated : ContinuousGesturePhase.Ended, ElapsedTime = Time.time - start, StartPosition = current.StartPosition, Position = current.Position };
        if (!fingersDown)
        {
            current = null;
            Ended(next);
            Send(next);
        }
        else if (Moved(f, next)) { current = next; Send(next); }
    }

    protected virtual void Ended(T g) { }

    protected static Vector2 Average(FingerGestures.Finger[] f, int n, bool start)
    {
        Vector2 sum = Vector2.zero;
        for (int i = 0; i < n; i++) sum += start ? f[i].StartPosition : f[i].Position;
        return sum / n;
    }
}

public class DragRecognizer : ContinuousRecognizer<DragGesture>
{
    public int RequiredFingerCount = 1;

    protected override int FingerCount { get { return RequiredFingerCount; } }
    protected override string DefaultMessageName { get { return RequiredFingerCount > 1 ? "OnDoubleDrag" : "OnDrag"; } }

    protected override bool TryStart(FingerGestures.Finger[] f, DragGesture g)
    {
        g.StartPosition = Average(f, FingerCount, true);
        g.Position = Average(f, FingerCount, false);
        g.DeltaMove = g.Position - g.StartPosition;
        return g.DeltaMove.magnitude > MoveTolerance;
    }

    protected override bool Moved(FingerGestures.Finger[] f, DragGesture g)
    {
        g.Position = Average(f, FingerCount, false);
        g.DeltaMove = g.Position - current.Position;
        return g.DeltaMove != Vector2.zero;
    }
}

public class PinchRecognizer : ContinuousRecognizer<PinchGesture>
{
    protected override int FingerCount { get { return 2; } }
    protected override string DefaultMessageName { get { return "OnPinch"; } }

    protected override bool TryStart(FingerGestures.Finger[] f, PinchGesture g)
    {
        g.StartPosition = Average(f, 2, true);
        g.Position = Average(f, 2, false);
        g.Gap = Vector2.Distance(f[0].Position, f[1].Position);
        g.Delta = g.Gap - Vector2.Distance(f[0].StartPosition, f[1].StartPosition);
        return Mathf.Abs(g.Delta) > MoveTolerance;
    }

    protected override bool Moved(FingerGestures.Finger[] f, PinchGesture g)
    {
        g.Position = Average(f, 2, false);
        g.Gap = Vector2.Distance(f[0].Position, f[1].Position);
        g.Delta = g.Gap - current.Gap;
        return g.Delta != 0f;
    }

    protected override void Ended(PinchGesture g) { g.Gap = current == null ? g.Gap : current.Gap; }
}

/// <summary>Sends OnFingerDown / OnFingerUp / OnFingerMove for each finger that goes down, comes up or moves.</summary>
public abstract class FingerEventDetector<T> : GestureRecognizer where T : FingerEvent, new()
{
    protected abstract bool Happened(FingerGestures.Finger f);

    void Update()
    {
        foreach (FingerGestures.Finger f in FingerGestures.Fingers)
            if (Happened(f)) Send(new T { Finger = f, Position = f.Position });
    }
}

public class FingerDownDetector : FingerEventDetector<FingerDownEvent>
{
    protected override string DefaultMessageName { get { return "OnFingerDown"; } }
    protected override bool Happened(FingerGestures.Finger f) { return f.IsDown && !f.WasDown; }
}

public class FingerUpDetector : FingerEventDetector<FingerUpEvent>
{
    protected override string DefaultMessageName { get { return "OnFingerUp"; } }
    protected override bool Happened(FingerGestures.Finger f) { return !f.IsDown && f.WasDown; }
}

public class FingerMotionDetector : FingerEventDetector<FingerMotionEvent>
{
    protected override string DefaultMessageName { get { return "OnFingerMove"; } }
    protected override bool Happened(FingerGestures.Finger f) { return f.IsDown && f.WasDown && f.Position != f.PreviousPosition; }
}
