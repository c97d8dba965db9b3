using System.Collections.Generic;

/// <summary>
/// 本地数据库里的智能房间记录 (CSencesController.fnGetAIRoomData 返回): 智能房间所在的方案(HouseLayoutSolutionDto JSON)
/// 与其中房间的GUID; ProductIDs 为逗号分隔的产品ID(房间的家具与地面天花).
/// </summary>
public class MyDBAIRoomData
{
    public string GUID { get; set; }
    public string Name { get; set; }
    public string ImageUrl { get; set; }
    public string ProductIDs { get; set; }
    public string RoomGUID { get; set; }
    public string HouseLayoutSolutionJson { get; set; }
}

/// <summary>
/// 服务器上的智能房间
/// </summary>
public class AIRoomsResponseData : defaultAddData
{
    public List<MyDBAIRoomData> Result { get; set; }
}
