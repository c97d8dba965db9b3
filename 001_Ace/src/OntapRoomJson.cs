/// <summary>
/// 选中房间时回传给壳的房间类型、风格ID和智能房间ID
/// </summary>
public class OntapRoomJson
{
    /// <summary>
    /// All three properties are strings, so the IDs are serialized as text.
    /// </summary>
    public string RoomType { get; set; }
    public string StyleID { get; set; }
    public string AIRoomID { get; set; }
}
