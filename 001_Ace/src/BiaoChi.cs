/// <summary>
/// Plain holder of four GUID strings: two object GUIDs and two BiaoChi GUIDs.
/// </summary>
public class BiaoChi
{
    public BiaoChi()
    {

    }
	public string OBJ1GUID { get; set; }
	public string OBJ2GUID { get; set; }
	public string BiaoChiGUID1 { get; set; }
	public string BiaoChiGUID2 { get; set; }
}
