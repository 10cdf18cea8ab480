// Stand-in for FingerGestures: the finger, drag, pinch and swipe events, recognised from Input's touches.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Recognises gestures from the touches that Input reports (which the host gives), once a frame, and
/// raises them as static events: a finger down, moving and up; a one-finger drag (begin, move, end) once
/// the finger has moved past a few pixels; a swipe when a quick one-finger stroke ends; a two-finger pinch
/// (begin, move with the change of distance, end). The object that reads the input is made when the first
/// handler subscribes.
/// </summary>
public class FingerGestures : MonoBehaviour
{
    public enum SwipeDirection
    {
        Right,
        Left,
        Up,
        Down,
    }

    /// <summary>One finger: whether it is down, where, and where and when it came down.</summary>
    public class Finger
    {
        public Finger(int index)
        {
            Index = index;
        }

        public bool IsDown { get; internal set; }

        public Vector2 Position { get; internal set; }

        internal int Index { get; private set; }

        internal Vector2 StartPosition { get; set; }

        internal float StartTime { get; set; }

        internal bool Moved { get; set; }
    }

    public delegate void FingerDownEventHandler(int fingerIndex, Vector2 fingerPos);

    public delegate void FingerUpEventHandler(int fingerIndex, Vector2 fingerPos, float timeHeldDown);

    public delegate void FingerDragMoveEventHandler(int fingerIndex, Vector2 fingerPos, Vector2 delta);

    public delegate void DragBeginEventHandler(Vector2 fingerPos, Vector2 startPos);

    public delegate void DragMoveEventHandler(Vector2 fingerPos, Vector2 delta);

    public delegate void DragEndEventHandler(Vector2 fingerPos);

    public delegate void PinchEventHandler(Vector2 fingerPos1, Vector2 fingerPos2);

    public delegate void PinchMoveEventHandler(Vector2 fingerPos1, Vector2 fingerPos2, float delta);

    public delegate void SwipeEventHandler(Vector2 startPos, SwipeDirection direction, float velocity);

    /// <summary>Pixels a finger moves before it drags.</summary>
    private const float DragThreshold = 5f;

    /// <summary>Pixels that the fingers' distance changes before they pinch.</summary>
    private const float PinchThreshold = 5f;

    /// <summary>A swipe is at least this long, in pixels, and at most this quick, in seconds.</summary>
    private const float SwipeMinDistance = 50f;
    private const float SwipeMaxDuration = 0.5f;

    private const int MaxFingers = 5;

    private static readonly Finger[] fingers = CreateFingers();
    private static readonly List<Finger> touches = new List<Finger>();

    private static FingerGestures instance;
    private static FingerDownEventHandler fingerDown;
    private static FingerUpEventHandler fingerUp;
    private static FingerDragMoveEventHandler fingerDragMove;
    private static DragBeginEventHandler dragBegin;
    private static DragMoveEventHandler dragMove;
    private static DragEndEventHandler dragEnd;
    private static PinchEventHandler pinchBegin;
    private static PinchMoveEventHandler pinchMove;
    private static PinchEventHandler pinchEnd;
    private static SwipeEventHandler swipe;

    private static bool dragging;
    private static bool pinching;
    private static float pinchStartDistance;
    private static float pinchDistance;
    private static Vector2 pinchFirst;
    private static Vector2 pinchSecond;

    public static event FingerDownEventHandler OnFingerDown
    {
        add { EnsureInstance(); fingerDown += value; }
        remove { fingerDown -= value; }
    }

    public static event FingerUpEventHandler OnFingerUp
    {
        add { EnsureInstance(); fingerUp += value; }
        remove { fingerUp -= value; }
    }

    public static event FingerDragMoveEventHandler OnFingerDragMove
    {
        add { EnsureInstance(); fingerDragMove += value; }
        remove { fingerDragMove -= value; }
    }

    public static event DragBeginEventHandler OnDragBegin
    {
        add { EnsureInstance(); dragBegin += value; }
        remove { dragBegin -= value; }
    }

    public static event DragMoveEventHandler OnDragMove
    {
        add { EnsureInstance(); dragMove += value; }
        remove { dragMove -= value; }
    }

    public static event DragEndEventHandler OnDragEnd
    {
        add { EnsureInstance(); dragEnd += value; }
        remove { dragEnd -= value; }
    }

    public static event PinchEventHandler OnPinchBegin
    {
        add { EnsureInstance(); pinchBegin += value; }
        remove { pinchBegin -= value; }
    }

    public static event PinchMoveEventHandler OnPinchMove
    {
        add { EnsureInstance(); pinchMove += value; }
        remove { pinchMove -= value; }
    }

    public static event PinchEventHandler OnPinchEnd
    {
        add { EnsureInstance(); pinchEnd += value; }
        remove { pinchEnd -= value; }
    }

    public static event SwipeEventHandler OnSwipe
    {
        add { EnsureInstance(); swipe += value; }
        remove { swipe -= value; }
    }

    /// <summary>The fingers that are down.</summary>
    public static IList<Finger> Touches
    {
        get { return touches.AsReadOnly(); }
    }

    public static Finger GetFinger(int index)
    {
        return index >= 0 && index < MaxFingers ? fingers[index] : null;
    }

    private static Finger[] CreateFingers()
    {
        var created = new Finger[MaxFingers];
        for (int i = 0; i < MaxFingers; ++i)
        {
            created[i] = new Finger(i);
        }
        return created;
    }

    private static void EnsureInstance()
    {
        if (instance == null)
        {
            var go = new GameObject("FingerGestures");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<FingerGestures>();
        }
    }

    protected virtual void Update()
    {
        int count = Mathf.Min(Input.touchCount, MaxFingers);
        for (int i = 0; i < MaxFingers; ++i)
        {
            Finger finger = fingers[i];
            if (i < count)
            {
                Vector2 position = Input.GetTouch(i).position;
                if (!finger.IsDown)
                {
                    PutDown(finger, position);
                }
                else if (position != finger.Position)
                {
                    Move(finger, position);
                }
            }
            else if (finger.IsDown)
            {
                LiftUp(finger);
            }
        }
        UpdatePinch();
    }

    private static void PutDown(Finger finger, Vector2 position)
    {
        finger.IsDown = true;
        finger.Position = position;
        finger.StartPosition = position;
        finger.StartTime = Time.realtimeSinceStartup;
        finger.Moved = false;
        touches.Add(finger);
        if (touches.Count == 2)
        {
            pinchStartDistance = Vector2.Distance(touches[0].Position, touches[1].Position);
        }
        if (touches.Count > 1 && dragging)
        {
            EndDrag(touches[0].Position);
        }
        if (fingerDown != null)
        {
            fingerDown(finger.Index, position);
        }
    }

    private static void Move(Finger finger, Vector2 position)
    {
        Vector2 delta = position - finger.Position;
        finger.Position = position;
        if (!finger.Moved && (position - finger.StartPosition).magnitude < DragThreshold)
        {
            return;
        }
        finger.Moved = true;
        if (fingerDragMove != null)
        {
            fingerDragMove(finger.Index, position, delta);
        }
        if (touches.Count != 1)
        {
            return;
        }
        if (!dragging)
        {
            dragging = true;
            if (dragBegin != null)
            {
                dragBegin(position, finger.StartPosition);
            }
        }
        else if (dragMove != null)
        {
            dragMove(position, delta);
        }
    }

    private static void LiftUp(Finger finger)
    {
        bool wasOnlyFinger = touches.Count == 1;
        finger.IsDown = false;
        touches.Remove(finger);
        float heldDown = Time.realtimeSinceStartup - finger.StartTime;
        if (fingerUp != null)
        {
            fingerUp(finger.Index, finger.Position, heldDown);
        }
        if (dragging && wasOnlyFinger)
        {
            EndDrag(finger.Position);
        }
        Vector2 stroke = finger.Position - finger.StartPosition;
        if (wasOnlyFinger && stroke.magnitude >= SwipeMinDistance && heldDown <= SwipeMaxDuration && swipe != null)
        {
            SwipeDirection direction = Mathf.Abs(stroke.x) >= Mathf.Abs(stroke.y)
                ? (stroke.x > 0f ? SwipeDirection.Right : SwipeDirection.Left)
                : (stroke.y > 0f ? SwipeDirection.Up : SwipeDirection.Down);
            swipe(finger.StartPosition, direction, stroke.magnitude / Mathf.Max(heldDown, 0.001f));
        }
    }

    private static void EndDrag(Vector2 position)
    {
        dragging = false;
        if (dragEnd != null)
        {
            dragEnd(position);
        }
    }

    private static void UpdatePinch()
    {
        if (touches.Count != 2)
        {
            if (pinching)
            {
                pinching = false;
                if (pinchEnd != null)
                {
                    pinchEnd(pinchFirst, pinchSecond);
                }
            }
            return;
        }
        Vector2 first = touches[0].Position;
        Vector2 second = touches[1].Position;
        float distance = Vector2.Distance(first, second);
        pinchFirst = first;
        pinchSecond = second;
        if (!pinching)
        {
            if (Mathf.Abs(distance - pinchStartDistance) < PinchThreshold)
            {
                return;
            }
            pinching = true;
            pinchDistance = distance;
            if (pinchBegin != null)
            {
                pinchBegin(first, second);
            }
            return;
        }
        float change = distance - pinchDistance;
        pinchDistance = distance;
        if (change != 0f && pinchMove != null)
        {
            pinchMove(first, second, change);
        }
    }
}
