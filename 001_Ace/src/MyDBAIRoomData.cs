/// <summary>
/// 本地数据库里的智能房间记录 (CSencesController.fnGetAIRoomData 返回); ProductIDs 为逗号分隔的产品ID.
/// </summary>
public class MyDBAIRoomData
{
    public string ProductIDs { get; set; }
}
