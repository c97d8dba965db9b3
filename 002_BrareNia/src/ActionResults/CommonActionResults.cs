/*
 * Defines the result objects that drawing operations return to callers. CommonActionResult carries
 * the success flag, the error text and the caught exception. Each subclass adds what its operation
 * changed, such as affected walls, rooms, marks or attachments, and lists of GUIDs to delete or
 * refresh. Most setters are internal, so code outside the assembly can read these results but not
 * fill them. The Invoke extension runs an operation against a result object and records whether it
 * threw, which gives every subclass the same success and failure path.
 */
using BrareNia.Attachment;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BrareNia.ActionResults
{
    /// <summary>
    /// Carries the BoxPointToLine entries found by a query; Results stays null until the producing
    /// operation assigns it.
    /// </summary>
    public class GetRelatedWallsResult : CommonActionResult
    {
        public List<BoxPointToLine> Results { get; internal set; }

    }

    /// <summary>
    /// Result of adding a point to a line; both SuggestionClosingPoints and isAntiClockwise are
    /// left for the operation to fill, and isAntiClockwise defaults to false.
    /// </summary>
    public class AddPointToLineActionResult : CommonActionResult
    {
        /// <summary>
        /// 顺时针点坐标列表
        /// </summary>
        public List<Vector3> SuggestionClosingPoints { get; internal set; }
        /// <summary>
        /// 是否逆时针
        /// </summary>
        public bool isAntiClockwise { get; set; }
    }

    /// <summary>
    /// 设置墙体距离操作结果
    /// </summary>
    public class SetWallDistanceActionResult : CommonActionResult
    {
        /// <summary>
        /// 操作成功且尚有墙体需要设置时，调用方需要跳转到的下一面墙体
        /// </summary>
        public GaiaWall NextWall { get; set; }
        /// <summary>
        /// 是否所有墙体的设置都已完成
        /// </summary>
        public bool AreAllWallsDistancesSet { get; set; }
        /// <summary>
        /// GUIDs of rooms the caller should redraw after the distance change; unlike most members
        /// its setter is public, and it starts null.
        /// </summary>
        public List<string> refreshRoomGUIDs { get; set; }
    }

    /// <summary>
    /// GUID替换结果
    /// </summary>
    public class ReplaceGUIDActionResult : CommonActionResult
    {
        /// <summary>
        /// 替换完成后的DataContext XML字符串
        /// </summary>
        public string NewDataContextXmlString { get; set; }
    }

    /// <summary>
    /// 开始制图结果
    /// </summary>
    public class StartDrawingResult : CommonActionResult
    {
        /// <summary>
        /// 制图过程中，本操作受影响的墙体
        /// </summary>
        public GaiaWall AffactedWall { get; internal set; }

        /// <summary>
        /// 制图过程中，本操作受影响的门
        /// </summary>
        public DoubleFaceAttachment AffatedDoor { get; internal set; }

        /// <summary>
        /// 制图过程中，本操作受影响的房间
        /// </summary>
        public GaiaRoom AffactedRoom { get; internal set; }
    }

    /// <summary>
    /// 房间地标操作结果
    /// </summary>
    public class ManagerRoomFloorMarkResult : CommonActionResult
    {
        /// <summary>
        /// 操作影响的地标
        /// </summary>
        public RoomFloorMark AffactedRoomFloorMark { get; internal set; }
    }

    /// <summary>
    /// 房间操作结果
    /// </summary>
    public class ManagerRoomResult : CommonActionResult
    {
        /// <summary>
        /// 操作影响的房间
        /// </summary>
        public GaiaRoom AffactedRoom { get; internal set; }

    }

    /// <summary>
    /// 墙标操作结果
    /// </summary>
    public class ManagerWallMarkResult : CommonActionResult
    {
        /// <summary>
        /// 操作影响的墙标
        /// </summary>
        public WallMark AffactedWallMark { get; internal set; }

        /// <summary>
        /// 操作导致需要删除的墙标
        /// </summary>
        public List<string> deleteWallMarkGUIDs { get; internal set; }

        /// <summary>
        /// 操作导致需要删除的墙
        /// </summary>
        public List<string> deleteWallGUIDs { get; internal set; }

        /// <summary>
        /// 操作导致需要删除的房间
        /// </summary>
        public List<string> deleteRoomGUIDs { get; internal set; }

        /// <summary>
        /// Rooms to redraw after the wall-mark change; no constructor creates this list, so it is
        /// null unless the operation sets it.
        /// </summary>
        public List<string> refreshRoomGUIDs { get; set; }

    }

    /// <summary>
    /// 双面附着物操作结果
    /// </summary>
    public class ManagerDoubleFaceAttachment : CommonActionResult
    {

        /// <summary>
        /// Creates the affected and delete lists up front so the operation can Add to them directly
        /// and callers can iterate them even when nothing changed; refreshRoomGUIDs and Attachment
        /// are not initialised here.
        /// </summary>
        public ManagerDoubleFaceAttachment()
        {
            AffactedWalls = new List<GaiaWall>();
            deleteWallGUIDs = new List<string>();

            deleteRoomGUIDs = new List<string>();
            deleteWallMarkGUIDs = new List<string>();
        }
        /// <summary>
        /// 操作影响的墙体
        /// </summary>
        public List<GaiaWall> AffactedWalls { get; internal set; }

        /// <summary>
        /// 双向附着物为门窗时，墙体有一个勾连点处于连通状态或者两个勾连点相同，则需要删除关联的墙，删除后的墙可获得重新赋值
        /// </summary>
        public List<string> deleteWallGUIDs { get; internal set; }
        /// <summary>
        /// 操作导致需要删除的房间
        /// </summary>
        public List<string> deleteRoomGUIDs { get; internal set; }

        /// <summary>
        /// 操作导致需要删除的墙标
        /// </summary>
        public List<string> deleteWallMarkGUIDs { get; internal set; }
        /// <summary>
        /// 操作影响的双面附着物
        /// </summary>
        public DoubleFaceAttachment Attachment { get; internal set; }

        public List<string> refreshRoomGUIDs { get; set; }
    }

    /// <summary>
    /// 评论操作结果
    /// </summary>
    public class ManagerCommentResult : CommonActionResult
    {
        /// <summary>
        /// 操作影响的评论
        /// </summary>
        public Comment AffactedComment { get; internal set; }
    }


    /// <summary>
    /// 横梁操作结果
    /// </summary>
    public class ManagerWallMManagerBeamResultarkResult : CommonActionResult
    {
        /// <summary>
        /// 操作影响的横梁
        /// </summary>
        public Beam AffactedBeam { get; internal set; }
    }

    /// <summary>
    /// 删除弧形墙后的操作结果
    /// </summary>
    public class DeleteArcWallActionResult : CommonActionResult
    {
        /// <summary>
        /// Both GUID lists start empty, so a result with nothing deleted reports empty lists rather
        /// than null.
        /// </summary>
        public DeleteArcWallActionResult()
        {
            deleteWallMarkGUIDs = new List<string>();
            deleteWallGUIDs = new List<string>();
        }

        public List<string> deleteWallGUIDs { get; set; }

        public List<string> deleteWallMarkGUIDs { get; set; }

    }

    /// <summary>
    /// 墙添加弧形墙后的操作
    /// </summary>
    public class AddArcWallActionResult : CommonActionResult
    {
        /// <summary>
        /// refreshWalls and deleteWallMarkGUIDs start empty; deleteWallGUID holds a single GUID and
        /// stays null until the operation sets it.
        /// </summary>
        public AddArcWallActionResult()
        {
            refreshWalls = new List<GaiaWall>();
            deleteWallMarkGUIDs = new List<string>();

        }

        public string deleteWallGUID { get; set; }

        public List<GaiaWall> refreshWalls { get; set; }

        public List<string> deleteWallMarkGUIDs { get; set; }

    }

    public class GetPolygonFourPointsResult : CommonActionResult
    {
        public List<Vector3> ListPoints { get; set; }
    }

    public class GetCadOutLinesResult : CommonActionResult
    {
        public List<CadLine> CadLines { get; set; }
    }

    public class IsPointInRoomResult : CommonActionResult
    {
        /// <summary>
        /// Only meaningful when IsSuccess is true; if the action throws before setting it, it keeps
        /// its earlier value, which is false by default.
        /// </summary>
        public bool IsInRoom { get; internal set; }
    }

    /// <summary>
    /// 所有的向数据提供方法的返回结果的基类，应附加公共的属性
    /// </summary>
    public class CommonActionResult
    {
        /// <summary>
        /// 返回操作是否成功
        /// </summary>
        public bool IsSuccess { get; internal set; }

        /// <summary>
        /// 返回操作中的错误描述
        /// </summary>
        public string ErrorMessage { get; internal set; }

        /// <summary>
        /// The innermost exception captured by Invoke, kept alongside ErrorMessage so callers can
        /// inspect its type and stack trace; it is null after a successful Invoke.
        /// </summary>
        public Exception Exception { get; internal set; }
    }


    /// <summary>
    /// Holds the Invoke helper, which gives every result type the same way of turning a thrown
    /// exception into failure fields.
    /// </summary>
    public static class ActionResultExtesion
    {
        /// <summary>
        /// Runs action and writes its outcome onto actionResult. Exceptions are caught here and do
        /// not reach the caller, so callers must check IsSuccess. All three fields are reset on
        /// each call, so a result object reused for a second Invoke does not keep an earlier error.
        /// </summary>
        public static void Invoke(this CommonActionResult actionResult, Action action)
        {
            try
            {
                action();
                // Success is recorded only after action returns, so an exception partway through
                // leaves IsSuccess false.
                actionResult.IsSuccess = true;
                actionResult.ErrorMessage = null;
                actionResult.Exception = null;


            }
            catch (Exception e)
            {
                while (e.InnerException != null) e = e.InnerException;

                // The loop above walks to the innermost InnerException so that the message
                // describes the root cause. For example, an InvalidOperationException wrapping an
                // ArgumentException reports the ArgumentException's message and stores that
                // exception.
                actionResult.IsSuccess = false;
                actionResult.ErrorMessage = e.Message;
                actionResult.Exception = e;
            }
        }
    }

}
