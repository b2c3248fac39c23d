// Stand-in for the FingerGestures plug-in: the static finger events the game listens to; the host
// raises them from its drag command.
using StandIn;
using UnityEngine;

/// <summary>
/// Each raise here passes finger index 0, so this stub reports one finger only, while the
/// FingerGestures plug-in gives each touching finger its own index.
/// </summary>
public static class FingerGestures
{
    public delegate void FingerDownEventHandler(int fingerIndex, Vector2 fingerPos);
    public delegate void FingerDragBeginEventHandler(int fingerIndex, Vector2 fingerPos, Vector2 startPos);
    public delegate void FingerDragMoveEventHandler(int fingerIndex, Vector2 fingerPos, Vector2 delta);
    public delegate void FingerDragEndEventHandler(int fingerIndex, Vector2 fingerPos);

    public static event FingerDownEventHandler OnFingerDown;
    public static event FingerDragBeginEventHandler OnFingerDragBegin;
    public static event FingerDragMoveEventHandler OnFingerDragMove;
    public static event FingerDragEndEventHandler OnFingerDragEnd;

    static FingerGestures()
    {
        Engine.Cleared += () =>
        {
            OnFingerDown = null;
            OnFingerDragBegin = null;
            OnFingerDragMove = null;
            OnFingerDragEnd = null;
        };
    }

    public static void RaiseFingerDown(Vector2 pos) => OnFingerDown?.Invoke(0, pos);
    public static void RaiseDragBegin(Vector2 pos, Vector2 start) => OnFingerDragBegin?.Invoke(0, pos, start);
    public static void RaiseDragMove(Vector2 pos, Vector2 delta) => OnFingerDragMove?.Invoke(0, pos, delta);
    public static void RaiseDragEnd(Vector2 pos) => OnFingerDragEnd?.Invoke(0, pos);
}
