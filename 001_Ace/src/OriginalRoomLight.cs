/// <summary>
/// Keeps two JSON strings, one for room light and one for sun, under a room GUID.
/// </summary>
public class OriginalRoomLight
    {
    public OriginalRoomLight()
    {

    }
    public string originalRoomLightJson { get; set; }
    public string originalRoomSunJson { get; set; }
    public string roomGUID { get; set; }
}
