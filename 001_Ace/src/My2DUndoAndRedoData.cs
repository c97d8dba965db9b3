/*
 * Holds one undo/redo step. type says which operation was recorded, and the other fields carry the
 * data that operation needs. That data ranges from single point, wall, room, product, door, window
 * or hole DTOs to lists of added and deleted points, walls, products and scene objects, plus group
 * data. The class sets no defaults, so any field a recorder does not assign stays null, and the
 * Vector3 points stay zero.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 2D撤销/重做的一步：操作类型和操作前的数据（CHouse2D_UndoAndRedo.InsertUndoAndRedo 记录）
/// </summary>
public class My2DUndoAndRedoData
{
    public UndoOrRedoType type;
    /// <summary>
    /// 自由画墙的两点
    /// </summary>
    public Vector3 firstPoint;
    public Vector3 secondPoint;
    public RoomPointDto pointDto;
    public RoomPointDto currentPointDto;
    public RoomWallDto wallDto;
    public RoomWallDto currentWallDto;
    public RoomDto roomDto;
    public RoomProductDto productDto;
    public RoomProductDto beddingDto;
    public RoomProductDto lastBeddingDto;
    public RoomWallDoorDto doorDto;
    public RoomWallWindowDto winDto;
    public RoomWallHoleDto holeDto;
    public List<RoomPointDto> addPoints;
    public List<RoomPointDto> delPoints;
    public List<RoomWallDto> addWalls;
    public List<RoomWallDto> delWalls;
    public List<RoomProductDto> delProducts;
    public List<RoomProductDto> onCurrentProducts;
    public List<RoomDto> currentRooms;
    public List<GameObject> delPointGObjs;
    public List<GameObject> delWallGObjs;
    public HouseGroupProduct houseGroupPro;
    public HouseProAround houseProAround;
    public List<HouseGroupProduct> houseGroupProList;
}

/// <summary>
/// 撤销或重做
/// </summary>
public enum UndoOrRedoStatus
{
    /// <summary>
    /// By declaration order UndoStatus is 0 and RedoStatus is 1.
    /// </summary>
    UndoStatus,
    RedoStatus,
}

/// <summary>
/// 撤销/重做记录的操作类型
/// </summary>
public enum UndoOrRedoType
{
    /// <summary>
    /// Values are numbered from 0 in declaration order, so inserting a member in the middle
    /// renumbers every later one.
    /// </summary>
    DrawRoomPoint,
    DrawRectRoom,
    BiHeRoom,
    DeleteRoom,
    DeletePoint,
    MovePoint,
    MoveWall,
    DeleteWall,
    SplitWall,
    ChangeThickness,
    AddFloor,
    AddFurniture,
    DeleteFurniture,
    MoveFurniture,
    RotationFurniture,
    MirrorFurniture,
    AddDoorOrWin,
    ReplaceDoorWin,
    MoveDoorOrWin,
    MirrorDoorOrWin,
    DeleteDoorOrWin,
    ChangeDoorOrWin,
    AddGroup,
    MoveGroup,
    MirrorGroup,
    DeleteGroup,
    CopyGroup,
    RotationGroup,
    SplitGroup,
    CreateAround,
    ModifyAround,
    ModifyAroundAngle,
    ChangeSuCai,
    FreeDrawAddFirstPoint,
    FreeDrawAddSecondPoint,
    FreeDrawAddPoint,
    FreeDrawBiHe,
    FreeDrawChangeWallLength,
}
