/*
 * Holds a suggestion for closing free-drawn walls into a room: the current point, the point it can
 * join, and an optional corner point.
 */
using UnityEngine;

/// <summary>
/// 自由画墙时可闭合成房间的建议：当前点、可连接的点、建议点
/// </summary>
public class ClosePathDto
{
    public RoomPointDto curPoint;
    public RoomPointDto closePoint;
    public bool haveSuggestion;
    public Vector2 suggestionPoint;
    public int curNum;
}
