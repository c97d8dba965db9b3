/*
 * Data holders for door, window and hole openings in a wall: MyDoorWinInWall wraps one opening
 * with its double-face attachment and left margin, MyDoorWinInWallPoints collects points with
 * relation flags, and MyDoorWinInWallSortData carries an opening's bottom point, margins, height
 * and GUID for ordering.
 */
using System.Collections.Generic;
using BrareNia;
using UnityEngine;

public class MyDoorWinInWall {
    public RoomWallWindowDto _myWin { get; set; }
    public RoomWallDoorDto _myDoor { get; set; }
    public RoomWallHoleDto _myHole { get; set; }

    public BrareNia.Attachment.DoubleFaceAttachment doubleFaceAttachment { get; set; }
    public double marginLeft { get; set; }
}

public class MyDoorWinInWallPoints {
    public List<MyDoorWinInWallPointAndRelation> pointsAndRelation = new List<MyDoorWinInWallPointAndRelation>();
}

public class MyDoorWinInWallPointAndRelation {

    public Vector3 point { get; set; }
    public bool nexePointRelation { get; set; }
    public bool isBegin { get; set; }//是根据墙壁轴线划分的正反面
}

public class MyDoorWinInWallSortData
{
    public Vector3 bottomPoint { get; set; }
    public MyDoorWinInWall doorWinData { get; set; }
    /// <summary>
    /// Same meaning as isBegin on MyDoorWinInWallPointAndRelation: which side of the wall axis the
    /// opening's face belongs to.
    /// </summary>
    public bool isBegin { get; set; }
    public float mLeft { get; set; }
    public string guid { get; set; }
    public float marginFloor { get; set; }
    public float height { get; set; }
    public float marginTop { get; set; }
}
