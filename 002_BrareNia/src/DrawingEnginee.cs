/*
 * Maintains an editable floor plan held in Result, a DrawingResult whose DataContext stores
 * houses, rooms, points, walls, openings and marks. Each public edit builds a result object and
 * runs its work through SafeCall. SafeCall clones Result first and gives the clone to a
 * TransactionalVariableScope along with a rollback callback. After a successful run it pushes that
 * pre-edit clone to the redo/undo manager, which Undo and Redo swap back in. Validation failures
 * are thrown as DrawingEngineeException from inside the work. Rooms are drawn with Start, then
 * AddPointToRoom calls, then CloseRoom; later rooms start with CreateNewRoom once the current room
 * is closed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using BrareNia.ActionResults;
using BrareNia.Attachment;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using System.IO;
using System.Diagnostics;

namespace BrareNia
{
    /// <summary>
    /// Owns one DrawingResult and one redo/undo manager. The constructor is private, so instances
    /// come from CreateInstance, WakeupFromStandardXML or Wakeup. CanReDo and CanUnDo are
    /// implemented explicitly, so they are reachable only through an IReDoUndoStatus reference,
    /// while Redo, Undo and ClearRedoUndoStacks are ordinary public methods. Wall geometry is
    /// edited by splitting walls into chains of shorter walls and merging them back; openings, wall
    /// columns and arc walls all rely on that split/merge pair defined further down.
    /// </summary>
    public class DrawingEnginee : IReDoUndoStatus
    {
        /// <summary>
        /// Data version of the loaded plan. Wakeup reads it from the Version element's Version
        /// attribute, or uses 1 when that element is absent. WakeupFromStandardXML never sets it,
        /// so it keeps the int default of 0 there. Only code in this class can change it because
        /// the setter is private.
        /// </summary>
        [DataMember]
        public int Version { get; private set; }

        /// <summary>
        /// Text paired with Version. Wakeup uses "1.0" when the XML has no Version element.
        /// ToString writes the literals 1 and "1.0" rather than these two properties, so a save and
        /// reload always comes back as version 1.
        /// </summary>
        [DataMember]
        public string VersionDescription { get; private set; }

        /// <summary>
        /// Sink for replayable call scripts built by the edit methods. It is the callAPILog
        /// argument of CreateInstance. When it is null, IsCallingLogRequired is false and the
        /// StringBuilder blocks that build those scripts are skipped entirely.
        /// </summary>
        private Action<string> _WriteAPILog;
        /// <summary>
        /// General log sink, taken from the writeLog argument of CreateInstance. WriteLog forwards
        /// to it only when it is not null. The same delegate is also stored in the static
        /// WriteLogContext.WriteLog.
        /// </summary>
        private Action<string> _WriteCalLog;

        /// <summary>
        /// Rlecord all redo undo stack
        /// </summary>
        private IRedoUndoManager mRedoUndoManager;

        /// <summary>
        /// The live plan state that every edit reads and mutates. It can be replaced in three ways:
        /// by the SafeCall rollback callback, by Undo and Redo, and by the Wakeup factories. A
        /// reference to Result held across any of those calls may no longer be the engine's current
        /// Result.
        /// </summary>
        public DrawingResult Result
        {
            get;
            private set;
        }

        /// <summary>
        /// function_1 : start to draw room
        /// </summary>
        public StartDrawingResult Start(UnityEngine.Vector3 from, UnityEngine.Vector3 to, List<UnityEngine.Vector3> closingFlagPoints, Specification3 doorSpcification, int offsetOfLineStartingPoint, int heightFromGround, bool mirrorX, bool mirrorZ, Specification3 displayDoorSpcification)
        {
            // Begins the very first room together with its entrance door. It creates a new house,
            // a room, a first wall from `from` to `to`, and a door attached to that wall's face
            // side at offsetOfLineStartingPoint. The wall's display distance is the door length
            // times ten; for example, a door spec with Length 90 displays as 900. The room, wall
            // and door are placed on the result, and the room becomes current.
            var result = new StartDrawingResult();
            SafeCall(result, () =>
            {
                // Only legal on an empty plan. Any room already in Result makes this throw, so a
                // second call cannot start another house over the first one.
                if (Result.Rooms.Count() > 0)
                    throw new DrawingEngineeException("非法的函数调用，只有画户型图第一步才可以调用这个方法.");
                // Only x and z are compared, so two points that differ only in y count as the same
                // point. For example, (5,0,5) and (5,10,5) are rejected.
                if (from.x == to.x && from.z == to.z)
                    throw new DrawingEngineeException("开始点和结束点，不能是同一个点");

                // The data context receives a brand-new house before any geometry is created.
                // Everything created below belongs to this house.
                GaiaHouse house = new GaiaHouse();
                Result.DataContext.SetHouse(house);

                // closingFlagPoints are handed to the new room unchanged; this method performs no
                // check on them.
                GaiaRoom _room = GaiaRoom.CreateRoom(Result.DataContext, closingFlagPoints);
                GaiaPoint fromPoint = GaiaPoint.CreatePoint(Result.DataContext, from);
                GaiaPoint toPoint = GaiaPoint.CreatePoint(Result.DataContext, to);

                // The wall runs from `from` to `to`. Offsets on it, such as
                // offsetOfLineStartingPoint, are measured from `from`. Elsewhere this class
                // locates an offset by walking from a wall's StartingPoint toward its EndingPoint.
                GaiaWall _line = GaiaWall.CreateWall(fromPoint, toPoint);
                _line.setWallDisplayDistance(doorSpcification.Length * 10, false);
                // The fifth argument is true here. createDoublefaceAttachmentOneWall and
                // createDoublefaceAttachmentTwoWall pass false in that position and null for the
                // display spec, while this call passes the mirror flags and
                // displayDoorSpcification straight through.
                DoubleFaceAttachment door = DoubleFaceAttachment.CreateAttachment(_line.DataContext, AttachmentType.Door, doorSpcification, heightFromGround, true, mirrorX, mirrorZ, displayDoorSpcification);
                // The door is set as the room's entrance before it is attached to the wall. The
                // wall joins the room only after the door is attached.
                _room.SetEntrance(door);
                door.AttachToFaceWall(_line, offsetOfLineStartingPoint);
                _line.AddToRoom(_room);
                // `from` becomes the room's first point. CloseRoom later builds the closing wall
                // back to it, and SuggestionClosingPointManager is given it as the target point.
                _room.SetFirstPoint(fromPoint);
                result.AffactedRoom = _room;
                result.AffactedWall = _line;
                result.AffatedDoor = door;
                // Setting the current room is what lets the CurrentRoom checks in AddPointToRoom
                // and CloseRoom pass for this room.
                Result.SetCurrentRoom(_room);
            });
            return result;
        }

        /// <summary>
        /// Same sequence as the overload above, but without an entrance door and without setting a
        /// display distance. It validates the plan and the endpoints, creates a house, a room and
        /// the first wall, records the first point, and makes the room current.
        /// </summary>
        public StartDrawingResult Start(Vector3 from, Vector3 to, List<Vector3> closingFlagPoints)
        {
            StartDrawingResult result = new StartDrawingResult();
            GaiaPoint _point = new GaiaPoint();
            _point.HasRender = true;
            GaiaPoint _clonepoint = _point.Clone();
            SafeCall(result, () =>
            {
                if (IsCallingLogRequired)
                {
                }

                // These are the same two rules as the door overload: the plan must have no rooms
                // yet, and the endpoints must differ in x or z.
                if (Result.Rooms.Count() > 0)
                    throw new DrawingEngineeException("非法的函数调用，只有画户型图第一步才可以调用这个方法.");
                if (from.x == to.x && from.z == to.z)
                    throw new DrawingEngineeException("开始点和结束点，不能是同一个点");

                GaiaHouse house = new GaiaHouse();
                Result.DataContext.SetHouse(house);

                GaiaRoom _room = GaiaRoom.CreateRoom(Result.DataContext, closingFlagPoints);
                GaiaPoint fromPoint = GaiaPoint.CreatePoint(Result.DataContext, from);
                GaiaPoint toPoint = GaiaPoint.CreatePoint(Result.DataContext, to);

                GaiaWall _line = GaiaWall.CreateWall(fromPoint, toPoint);
                _line.AddToRoom(_room);
                _room.SetFirstPoint(fromPoint);
                result.AffactedRoom = _room;
                result.AffactedWall = _line;
                Result.SetCurrentRoom(_room);
            });
            return result;
        }

        /// <summary>
        /// 进入文字变更第二阶段，删除掉墙柱和烟道
        /// </summary>
        public CommonActionResult EnterDecorationChangeWallColumnAndflue()
        {
            // Walks every wall mark in the data context and deletes those of type WallColumn or
            // Flue. Marks of any other type are left in place. Only the marks are deleted here;
            // the wall shapes built around columns and flues are not rebuilt.
            CommonActionResult result = new CommonActionResult();
            SafeCall(result, () =>
            {
                List<WallMark> wallMarks = this.Result.DataContext.GetWallMarks();
                // The loop runs backwards. If Delete removes the mark from the same list
                // GetWallMarks returned, the indices that are still to be visited stay valid.
                for (int i = wallMarks.Count - 1; i >= 0; i--)
                {
                    WallMark _mark = wallMarks[i];
                    if (_mark.WallMarkType == WallMarkType.WallColumn || _mark.WallMarkType == WallMarkType.Flue)
                    {
                        _mark.Delete();
                    }
                }
            });


            return result;
        }

        /// <summary>
        /// Passes the height straight to Result.House.SetHeight; this method does no range check.
        /// Because the call goes through SafeCall, a throw from SetHeight leaves no undo entry.
        /// </summary>
        public CommonActionResult SetHouseHeigt(int height)
        {
            var result = new CommonActionResult();
            SafeCall(result, () =>
            {
                if (IsCallingLogRequired)
                {
                }
                this.Result.House.SetHeight(height);
            });
            return result;
        }

        /// <summary>
        /// function_2: add point to the Room
        /// 
        /// 当方法调用后，必须要调用这个方法的返回值的AffectedRoom来刷新当前要操作的房间
        /// </summary>
        public AddPointToLineActionResult AddPointToRoom(GaiaRoom room, GaiaPoint fromPoint, Vector3 pointF)
        {
            // This line is written on every call through the static WriteLogContext, independently
            // of the optional API log sink.
            WriteLogContext.WriteLog("add point to room");
            AddPointToLineActionResult result = new AddPointToLineActionResult();
            SafeCall(result, () =>
            {
                // The requested point is snapped relative to fromPoint before anything else. The
                // API log, every crossing test and the created point all use the snapped position,
                // not the raw input.
                pointF = Vector3Extensions.CalibrationVector3(fromPoint.ToVector3(), pointF);
                // When an API log sink exists, builds a small script that looks up the room and
                // point by GUID and repeats this call.
                if (IsCallingLogRequired)
                {
                    StringBuilder strBinarycalRoom = new StringBuilder();
                    strBinarycalRoom.AppendLine(" var room =objDrawingEnginee.Result.DataContext.GetRoom(\"" + room.GUID + "\");");
                    strBinarycalRoom.AppendLine(" var fromPoint = objDrawingEnginee.Result.DataContext.GetPoint(\"" + fromPoint.GUID + "\");");
                    strBinarycalRoom.AppendLine(" var pointF = new PointF(" + pointF.x.ToString() + "f," + pointF.y.ToString() + "f);");
                    strBinarycalRoom.AppendLine("objDrawingEnginee.AddPointToRoom(room,fromPoint,pointF);");
                    WriteAPILog(strBinarycalRoom.ToString());
                }

                // fromPoint must belong to the room argument. The two checks that follow look at
                // CurrentRoom instead of the room argument.
                if (!room.GetPoints().Contains(fromPoint))
                    throw new DrawingEngineeException("Point不属于这个房间.");

                if (Result.CurrentRoom == null)
                    throw new DrawingEngineeException("必须先调用start process方法");

                // Points can be added only while the current room is open. CloseRoom is what flags
                // a room as closed.
                if (Result.CurrentRoom.IsClosed)
                    throw new DrawingEngineeException("当前area已闭合.");

                Vector3 fromV3 = new Vector3((float)fromPoint.X, (float)fromPoint.Y, (float)fromPoint.Z);

                // The new segment fromPoint→pointF is tested against every wall in the data
                // context, not only this room's walls. A throw inside ForEach stops the loop and
                // fails the whole edit.
                List<GaiaWall> _levels = Result.DataContext.GetWalls();
                _levels.ForEach((_line) =>
                {
                    // First test: rejects the new segment if it properly crosses an existing wall.
                    bool isInter = Vector3Extensions.CheckLineIntersection(_line.StartingPoint.ToVector3(), _line.EndingPoint.ToVector3(), fromPoint.ToVector3(), pointF);
                    if (isInter)
                        throw new DrawingEngineeException("Point 出现交叉");
                    // Second test: rejects the new end point if it lies on an existing wall.
                    if (Vector3Extensions.CheckPointInSegment(_line.StartingPoint.ToVector3(), _line.EndingPoint.ToVector3(), pointF))
                    {
                        throw new DrawingEngineeException("Point 出现交叉");
                    }
                    // Third test: rejects the new segment if an existing wall's starting point
                    // lies on it. Only StartingPoint is tested here.
                    if (Vector3Extensions.CheckPointInSegment(fromPoint.ToVector3(), pointF, _line.StartingPoint.ToVector3()))
                    {
                        throw new DrawingEngineeException("Point 出现交叉");
                    }
                });

                // Takes the wall that ends at fromPoint. If that wall has no openings and pointF
                // lies on its line, the wall is lengthened instead of a new wall being added. For
                // example, a last wall (0,0)→(100,0) with pointF at (150,0) ends up as one wall
                // (0,0)→(150,0).
                GaiaWall endPointWall = fromPoint.GetEndPointWall();
                if (endPointWall.GetDoubleFaceAttachments().Count == 0 && Vector3Extensions.ThreePointInLine(endPointWall.StartingPoint.ToVector2(), endPointWall.EndingPoint.ToVector2(), new Vector2(pointF.x, pointF.z)))
                {
                    // The shared end point is moved in place. This branch creates no new point and
                    // no new wall.
                    endPointWall.EndingPoint.MoveTo(pointF);
                    // Whether it was lengthened or newly created, the wall is compared with
                    // parallel walls that carry one-sided openings. A matching segment may then be
                    // carved into it for such an opening.
                    CheckExistingDoubleFaceAttachmentsCanAdditionalWall(endPointWall);
                }
                else
                {
                    // Otherwise a new point and a new wall are created. InsertPoint receives
                    // fromPoint as the anchor for the new point in the data context's point order.
                    GaiaPoint toPoint = GaiaPoint.CreatePoint(Result.DataContext, pointF);
                    GaiaWall _line = GaiaWall.CreateWall(fromPoint, toPoint);
                    _line.AddToRoom(room);
                    Result.DataContext.InsertPoint(fromPoint, toPoint);
                    CheckExistingDoubleFaceAttachmentsCanAdditionalWall(_line);
                }

                // Computes suggested closing points from the current room's first point and the
                // point just added. isAntiClockwise is filled by the manager as an out value.
                SuggestionClosingPointManager scpManager = new SuggestionClosingPointManager(Result.DataContext, Result.CurrentRoom, Result.CurrentRoom.FirstProint.ToVector3(), pointF);
                bool isAntiClockwise = false;
                result.SuggestionClosingPoints = scpManager.GetSuggestionPoints(out isAntiClockwise);
                result.isAntiClockwise = isAntiClockwise;
                // The room argument becomes current after a successful add.
                Result.SetCurrentRoom(room);
            });
            return result;
        }

        /// <summary>
        /// For openings on walls parallel to `wall` that still lack one side, carves a segment out
        /// of `wall` the opening's length at the opening's position and attaches the missing side
        /// to it. The search distance for parallel walls comes from FindMaxWidth over all openings.
        /// Windows, bay windows and French windows without a back wall get a back segment. Doorways
        /// and passes without a face wall get a face segment. After each carve, `wall` starts at
        /// the carved segment's end, so later matches carve from the shortened wall.
        /// </summary>
        private void CheckExistingDoubleFaceAttachmentsCanAdditionalWall(GaiaWall wall)
        {
            int findMaxWidth = FindDoubleFaceAttachmentMaxWidth.FindMaxWidth(Result.DataContext.GetDoubleFaceAttachments());
            List<GaiaWall> parallelWalls = FindingParallelWallsManager.FindWalls(wall, findMaxWidth, Result.DataContext.GetRooms());
            foreach (var _parallelWall in parallelWalls)
            {
                foreach (var _attachment in _parallelWall.GetDoubleFaceAttachments())
                {
                    // Candidates in this branch are window-type openings whose back GUID is still
                    // null, meaning only their face side is attached.
                    if ((_attachment.Type == AttachmentType.Window || _attachment.Type == AttachmentType.BayWindow || _attachment.Type == AttachmentType.FrenchWindow) && _attachment.AttachedWallBackGUID == null)
                    {
                        // Walks the stored face-side offset from the parallel wall's start toward
                        // its end. Elsewhere in this class openings are attached at Length / 2 on
                        // a segment exactly their length, so this point marks the opening's middle
                        // on the parallel wall.
                        Vector3 doorStartPoint = UnityEngine.Vector3.MoveTowards(_parallelWall.StartingPoint.ToVector3(), _parallelWall.EndingPoint.ToVector3(), _attachment.OffsetOfFaceWallLineStartingPoint);
                        // Drops a perpendicular from that middle point onto `wall`'s line. The
                        // result carries whether a foot exists, the distance, and the foot point.
                        var verticalResult = Vector3Extensions.GetVerticalResult(doorStartPoint,
                            wall.StartingPoint.ToVector3(), wall.EndingPoint.ToVector3());
                        // The carve is accepted only when three things hold. A perpendicular must
                        // exist, the walls must be no further apart than the opening's Width, and
                        // the foot must be more than Length/2 from both ends of `wall`, so the
                        // segment fits strictly inside. Example: Length 80 on a wall from x=0 to
                        // x=300 with the foot at x=100 gives 100 > 40 and 200 > 40, so x=60..140
                        // is cut.
                        if (verticalResult.HasFoundPerpendicular &&
                            verticalResult.Distance <= _attachment.Specification.Width //距离小于门宽度
                            && UnityEngine.Vector3.Distance(verticalResult.VerticalPoint, wall.EndingPoint.ToVector3()) > _attachment.Specification.Length / 2
                            && UnityEngine.Vector3.Distance(verticalResult.VerticalPoint, wall.StartingPoint.ToVector3()) > _attachment.Specification.Length / 2)
                        {
                            // The two new points sit half the opening's length either side of the
                            // foot: the first toward `wall`'s start and the second toward its end.
                            // They are inserted in chain order after the wall's start.
                            GaiaPoint door_StartPoint = GaiaPoint.CreatePoint(Result.DataContext, UnityEngine.Vector3.MoveTowards(verticalResult.VerticalPoint, wall.StartingPoint.ToVector3(), _attachment.Specification.Length / 2));
                            Result.DataContext.InsertPoint(wall.StartingPoint, door_StartPoint);
                            GaiaPoint door_EndPoint = GaiaPoint.CreatePoint(Result.DataContext, UnityEngine.Vector3.MoveTowards(verticalResult.VerticalPoint, wall.EndingPoint.ToVector3(), _attachment.Specification.Length / 2));
                            Result.DataContext.InsertPoint(door_StartPoint, door_EndPoint);

                            // The piece from `wall`'s original start to the first new point
                            // becomes its own wall, inserted after the wall that precedes `wall`.
                            // Its display distance is floor(length×10); for example, a length of
                            // 60.4 displays as 604.
                            GaiaWall door_lastWall = GaiaWall.CreateWall(wall.StartingPoint, door_StartPoint);
                            door_lastWall.AddToRoom(wall.Room);
                            door_lastWall.setWallDisplayDistance(Mathf.FloorToInt(UnityEngine.Vector3.Distance(wall.StartingPoint.ToVector3(), door_StartPoint.ToVector3()) * 10), false);
                            Result.DataContext.InsertWall(wall.GetLastWall(), door_lastWall);
                            // The middle wall spans exactly the opening's length. It is the wall
                            // that receives the opening's back side below.
                            GaiaWall door_Wall = GaiaWall.CreateWall(door_StartPoint, door_EndPoint);
                            door_Wall.AddToRoom(wall.Room);
                            door_Wall.setWallDisplayDistance(Mathf.FloorToInt(UnityEngine.Vector3.Distance(door_StartPoint.ToVector3(), door_EndPoint.ToVector3()) * 10), false);
                            Result.DataContext.InsertWall(door_lastWall, door_Wall);
                            // `wall` keeps only the tail because its start is moved to the second
                            // new point. This must come after door_lastWall and GetLastWall were
                            // used, since both read `wall`'s old start.
                            wall.ChangeWallStartingPoint(door_EndPoint);
                            // Attaches at half the middle wall's real length, truncated to int.
                            // For example, a real length of 80.0 gives offset 40, so the opening
                            // sits centred on its new segment.
                            float door_offsetOfFaceWallStartingPoint = door_Wall.GetWallRealDistance() / 2f;
                            _attachment.AttachToBackWall(door_Wall, (int)door_offsetOfFaceWallStartingPoint);
                        }

                    }
                    else if ((_attachment.Type == AttachmentType.DoorWay || _attachment.Type == AttachmentType.Pass) && _attachment.AttachedWallFaceGUID == null)
                    {
                        // Doorways and passes follow the same carving. They read the back-side
                        // offset to find the middle point and attach the face side instead.
                        Vector3 door_StartPoint = UnityEngine.Vector3.MoveTowards(_parallelWall.StartingPoint.ToVector3(), _parallelWall.EndingPoint.ToVector3(), _attachment.OffsetOfBackWallLineStartingPoint);
                        var verticalResult = Vector3Extensions.GetVerticalResult(door_StartPoint, wall.StartingPoint.ToVector3(), wall.EndingPoint.ToVector3());
                        if (verticalResult.HasFoundPerpendicular &&
                            verticalResult.Distance <= _attachment.Specification.Width //距离小于门宽度
                            && UnityEngine.Vector3.Distance(verticalResult.VerticalPoint, wall.EndingPoint.ToVector3()) > _attachment.Specification.Length / 2
                            && UnityEngine.Vector3.Distance(verticalResult.VerticalPoint, wall.StartingPoint.ToVector3()) > _attachment.Specification.Length / 2
                            )
                        {
                            GaiaPoint door_StartPointD = GaiaPoint.CreatePoint(Result.DataContext, UnityEngine.Vector3.MoveTowards(verticalResult.VerticalPoint, wall.StartingPoint.ToVector3(), _attachment.Specification.Length / 2));
                            Result.DataContext.InsertPoint(wall.StartingPoint, door_StartPointD);
                            GaiaPoint door_EndPoint = GaiaPoint.CreatePoint(Result.DataContext, UnityEngine.Vector3.MoveTowards(verticalResult.VerticalPoint, wall.EndingPoint.ToVector3(), _attachment.Specification.Length / 2));
                            Result.DataContext.InsertPoint(door_StartPointD, door_EndPoint);
                            GaiaWall door_lastWall = GaiaWall.CreateWall(wall.StartingPoint, door_StartPointD);
                            door_lastWall.AddToRoom(wall.Room);
                            door_lastWall.setWallDisplayDistance(Mathf.FloorToInt(UnityEngine.Vector3.Distance(wall.StartingPoint.ToVector3(), door_StartPointD.ToVector3()) * 10), false);
                            Result.DataContext.InsertWall(wall.GetLastWall(), door_lastWall);
                            GaiaWall door_Wall = GaiaWall.CreateWall(door_StartPointD, door_EndPoint);
                            door_Wall.AddToRoom(wall.Room);
                            door_Wall.setWallDisplayDistance(Mathf.FloorToInt(UnityEngine.Vector3.Distance(door_StartPointD.ToVector3(), door_EndPoint.ToVector3()) * 10), false);
                            Result.DataContext.InsertWall(door_lastWall, door_Wall);
                            wall.ChangeWallStartingPoint(door_EndPoint);
                            float door_offsetOfFaceWallStartingPoint = door_Wall.GetWallRealDistance() / 2f;
                            // Attaching the face side to the middle segment completes an opening
                            // that so far had only a back wall.
                            _attachment.AttachToFaceWall(door_Wall, (int)door_offsetOfFaceWallStartingPoint);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Deletes a room and everything in it, in this order: floor marks, wall marks, then
        /// points, walls and openings, and finally the room itself. Afterwards the last room in the
        /// data context's list becomes current. If no room remains, CurrentRoom is left as it was.
        /// </summary>
        public CommonActionResult DeleteRoom(GaiaRoom room)
        {
            CommonActionResult result = new CommonActionResult();
            SafeCall(result, () =>
            {
                room.DeleteAllFloorMark();
                room.DeleteAllWallMark();
                room.DeleteAllPointAndLineAndDoubleFace();
                room.Delete();
                List<GaiaRoom> rooms = Result.DataContext.GetRooms();
                if (rooms.Count > 0)
                    Result.SetCurrentRoom(rooms[rooms.Count - 1]);
            });
            return result;

        }

        /// <summary>
        /// function_3: close the room
        /// 
        /// 必须要使用当callback 调用返回值的AffectedRoomValue来刷新当前要操作的房间
        /// </summary>
        public CommonActionResult CloseRoom(GaiaRoom room, GaiaPoint fromPoint, Vector3 pointF)
        {
            // Adds the user's final point and then the closing wall back to the first point, and
            // flags the room closed. Compared with AddPointToRoom, pointF is not snapped, and only
            // proper crossings are tested, not points lying on walls. No closing suggestions are
            // returned.
            CommonActionResult result = new CommonActionResult();
            SafeCall(result, () =>
            {
                if (IsCallingLogRequired)
                {
                    StringBuilder strBinarycloseRoom = new StringBuilder();
                    strBinarycloseRoom.AppendLine(" var room =objDrawingEnginee.Result.DataContext.GetRoom(\"" + room.GUID + "\");");
                    strBinarycloseRoom.AppendLine(" var fromPoint = objDrawingEnginee.Result.DataContext.GetPoint(\"" + fromPoint.GUID + "\");");
                    strBinarycloseRoom.AppendLine(" var pointF = new PointF(" + pointF.x.ToString() + "f," + pointF.y.ToString() + "f);");
                    strBinarycloseRoom.AppendLine("objDrawingEnginee.AddPointToRoom(room,fromPoint,pointF);");
                    WriteAPILog(strBinarycloseRoom.ToString());
                }

                // These are the same membership and open-room checks as AddPointToRoom.
                if (!room.GetPoints().Contains(fromPoint))
                    throw new DrawingEngineeException("Point不属于这个房间.");

                if (Result.CurrentRoom == null)
                    throw new DrawingEngineeException("必须先调用start process方法");

                if (Result.CurrentRoom.IsClosed)
                    throw new DrawingEngineeException("当前area已闭合.");


                Vector3 fromV3 = new Vector3((float)fromPoint.X, (float)fromPoint.Y, (float)fromPoint.Z);

                // First crossing check: the segment fromPoint→pointF must not cross any wall in
                // the data context.
                List<GaiaWall> _levels = Result.DataContext.GetWalls();
                _levels.ForEach((_line) =>
                {
                    bool isInter = Vector3Extensions.CheckLineIntersection(_line.StartingPoint.ToVector3(), _line.EndingPoint.ToVector3(), fromPoint.ToVector3(), pointF);
                    if (isInter)
                        throw new DrawingEngineeException("Point 出现交叉.");
                });
                // Holds the point where the closing wall will start. It is either the moved end of
                // a lengthened last wall or a newly created point.
                GaiaPoint enterpopint = null;

                // Uses the same collinear-extension rule as AddPointToRoom: an opening-free last
                // wall that pointF continues is lengthened rather than joined by a new wall.
                GaiaWall endPointWall = fromPoint.GetEndPointWall();
                if (endPointWall.GetDoubleFaceAttachments().Count == 0 && Vector3Extensions.ThreePointInLine(endPointWall.StartingPoint.ToVector2(), endPointWall.EndingPoint.ToVector2(), new Vector2(pointF.x, pointF.z)))
                {
                    endPointWall.EndingPoint.MoveTo(pointF);
                    CheckExistingDoubleFaceAttachmentsCanAdditionalWall(endPointWall);
                    enterpopint = endPointWall.EndingPoint;
                }
                else
                {
                    enterpopint = GaiaPoint.CreatePoint(Result.DataContext, pointF);
                    GaiaWall _line = GaiaWall.CreateWall(fromPoint, enterpopint);
                    _line.AddToRoom(room);
                    Result.DataContext.InsertPoint(fromPoint, enterpopint);
                    CheckExistingDoubleFaceAttachmentsCanAdditionalWall(_line);
                }

                // The room's first point is the closing target. Walls are re-read after the step
                // above so that any wall just added or carved is included in the test.
                Vector3 closingPoint = room.FirstProint.ToVector3();
                _levels = Result.DataContext.GetWalls().ToList();
                _levels.ForEach((_line) =>
                {
                    // Second crossing check: the closing segment from the new point to the first
                    // point must not cross any wall.
                    bool isInter = Vector3Extensions.CheckLineIntersection(_line.StartingPoint.ToVector3(), _line.EndingPoint.ToVector3(), enterpopint.ToVector3(), closingPoint);
                    if (isInter)
                        throw new DrawingEngineeException("Point 出现交叉.");
                });
                Vector3 firstPoint = room.FirstProint.ToVector3();
                _levels.ForEach((_line) =>
                {
                    bool isInter = Vector3Extensions.CheckLineIntersection(_line.StartingPoint.ToVector3(), _line.EndingPoint.ToVector3(), closingPoint, firstPoint);
                    if (isInter)
                        throw new DrawingEngineeException("Point 出现交叉.");
                });

                // The closing wall runs from the last point to the room's first point, which makes
                // the outline a closed polygon. It also gets the parallel-opening check before the
                // room is flagged closed and made current.
                GaiaWall _lastLine = GaiaWall.CreateWall(enterpopint, room.FirstProint);
                _lastLine.AddToRoom(room);
                CheckExistingDoubleFaceAttachmentsCanAdditionalWall(_lastLine);
                room.SetClosed();
                Result.SetCurrentRoom(room);
            });
            return result;
        }

        /// <summary>
        /// 把所有的门已经记录了重新计算和所有的墙都被记录为没有改动.
        /// </summary>
        private void SetAllAttachmentRoomNeedChangeAndAllRoomIsChanged()
        {
            // Clears the per-edit cascade flags before a resize. It sets both need-change flags on
            // every opening and both size-changed and refresh flags on every room, all to false,
            // skipping null entries. Callers run it before SafeCall, so the snapshot already has
            // the flags cleared. roomRefresh, read by getRefreshRoomGUIDs, and
            // roomWallIsChangedSize, checked in setRoomPointByChangedGaiaWalls, therefore start
            // false for each edit.
            var allDoor = Result.DataContext.GetDoubleFaceAttachments();
            foreach (DoubleFaceAttachment _door in allDoor)
            {
                if (_door == null)
                {
                    continue;
                }
                _door.backRoomNeedChange = false;
                _door.faceRoomNeedChange = false;
            }

            List<GaiaRoom> rooms = Result.DataContext.GetRooms();
            foreach (GaiaRoom _room in rooms)
            {
                if (_room == null)
                {
                    continue;
                }
                _room.roomWallIsChangedSize = false;
                _room.roomRefresh = false;
            }
        }



        /// <summary>
        /// 通过墙和值设置墙的长度 以及设置之后需要改变的属性
        /// </summary>
        /// <param name="translationRoom">是否需要移动房间,true移动，false不移动</param>
        private void ChangedDoubleFaceAttachmentOrWallMarkSetWallSize(GaiaRoom room, GaiaWall wall, int distance, int displayDistance, bool translationRoom, bool isUserSet)
        {
            //将墙设置适应值
            SetWallDistanceManager sManager = new SetWallDistanceManager(room, wall, distance, displayDistance);
            // Filled by SetWallDistance_Version2 with the walls whose geometry it changed. The
            // checks below allow it to come back null or empty.
            List<GaiaWall> changedGaiaWalls;
            sManager.SetWallDistance_Version2(out changedGaiaWalls, isUserSet);
            //根据值改变相邻门的位置
            if (translationRoom)
            {
                // When the room is being translated, every wall in the room counts as changed, and
                // each one gets setWallDoubleFaceChangeRoomStatus. This replaces whatever list the
                // manager returned.
                changedGaiaWalls = room.GetWalls();
                foreach (var _wa in changedGaiaWalls)
                {
                    _wa.setWallDoubleFaceChangeRoomStatus();
                }
            }

            // With changed walls present, openings, wall marks and floor marks follow them, and
            // then rooms linked through openings are adjusted.
            if (changedGaiaWalls != null && changedGaiaWalls.Count > 0)
            {
                room.changeAllDoubleFaceAttachmentByChangedWall(changedGaiaWalls);
                //根据值改变相邻标记的位置
                room.moveAllWallMarkByChangedWall(changedGaiaWalls);

                room.moveAllFloorMark();

                // This call can come back into this method for another room with translationRoom
                // true. setRoomPointByChangedGaiaWalls skips rooms already flagged
                // roomWallIsChangedSize.
                setRoomPointByChangedGaiaWalls(changedGaiaWalls);
            }
        }

        /// <summary>
        /// For each opening on the changed walls whose other side is flagged to follow, moves the
        /// room on that other side and then resizes its attached wall to the opening's length. The
        /// face side is checked first, so an opening flagged on both sides is handled for its face
        /// side only. Rooms whose roomWallIsChangedSize is already true are skipped.
        /// </summary>
        private void setRoomPointByChangedGaiaWalls(List<GaiaWall> changedGaiaWalls)
        {
            //囤积需要移动的房间
            foreach (var _wall in changedGaiaWalls)
            {
                List<DoubleFaceAttachment> doubleFaceAttachments = _wall.GetDoubleFaceAttachments();
                foreach (var _doubleFaceAttachment in doubleFaceAttachments)
                {
                    if (_doubleFaceAttachment.faceRoomNeedChange && _doubleFaceAttachment.AttachedWallFaceGUID != null)
                    {
                        GaiaWall attachWall = Result.DataContext.GetWall(_doubleFaceAttachment.AttachedWallFaceGUID);
                        if (attachWall != null && attachWall.Room != null && !attachWall.Room.roomWallIsChangedSize)
                        {
                            // The order is translate, then resize. The room is shifted so its
                            // attached wall lines up opposite the opening's other wall, and the
                            // resize with translationRoom true then treats all its walls as
                            // changed. The display value is Length×10; for example, 90 gives 900.
                            translationRoomPointByAttachment(attachWall, _doubleFaceAttachment, true);
                            ChangedDoubleFaceAttachmentOrWallMarkSetWallSize(attachWall.Room, attachWall, _doubleFaceAttachment.Specification.Length, _doubleFaceAttachment.Specification.Length * 10, true, true);
                        }
                    }
                    else if (_doubleFaceAttachment.backRoomNeedChange && _doubleFaceAttachment.AttachedWallBackGUID != null)
                    {
                        GaiaWall attachWall = Result.DataContext.GetWall(_doubleFaceAttachment.AttachedWallBackGUID);
                        if (attachWall != null && attachWall.Room != null && !attachWall.Room.roomWallIsChangedSize)
                        {
                            // This is the back-side counterpart. isFaceWall false makes
                            // translationRoomPointByAttachment take the face wall as the
                            // reference.
                            translationRoomPointByAttachment(attachWall, _doubleFaceAttachment, false);
                            ChangedDoubleFaceAttachmentOrWallMarkSetWallSize(attachWall.Room, attachWall, _doubleFaceAttachment.Specification.Length, _doubleFaceAttachment.Specification.Length * 10, true, true);
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Returns GUIDs of the rooms in Result.Rooms whose roomRefresh flag is set, in list order,
        /// and an empty list when none is set. Cascading edits clear those flags first, so the list
        /// covers only the current edit.
        /// </summary>
        private List<String> getRefreshRoomGUIDs()
        {
            List<String> guids = new List<string>();
            List<GaiaRoom> rooms = Result.Rooms;
            foreach (GaiaRoom _room in rooms)
            {
                if (_room.roomRefresh)
                {
                    guids.Add(_room.GUID);
                }
            }
            return guids;
        }

        /// <summary>
        /// 根据属性移动所有的点
        /// </summary>
        private void translationRoomPointByAttachment(GaiaWall wall, DoubleFaceAttachment attachment, bool isFaceWall)
        {
            // Moves every point of `wall`'s room in two shifts. The first shift brings `wall`'s
            // centre to a target point opposite the opening's other wall. The second shift moves
            // the room along `wall` by half the difference between the wall's length and the
            // opening's length.
            UnityEngine.Vector3 wallCenterPoint = wall.GetWallCenterPoint();

            // The reference wall is the opening's other side: the back wall when `wall` is the
            // face wall, and the face wall otherwise.
            GaiaWall backRoomWall = null;
            //寻找新的位置。
            if (isFaceWall)
            {
                backRoomWall = Result.DataContext.GetWall(attachment.AttachedWallBackGUID);
            }
            else
            {
                backRoomWall = Result.DataContext.GetWall(attachment.AttachedWallFaceGUID);
            }
            bool isInterSection = false;
            Vector2 newPoint = new Vector2(0, 0);
            //计算是否预交叉
            if (Math.Abs(wall.GetWallCenterPoint().x - backRoomWall.GetWallCenterPoint().x) < 1f
                || Math.Abs(wall.GetWallCenterPoint().z - backRoomWall.GetWallCenterPoint().z) < 1f)
            {
                // This branch runs when the two centres agree within 1 unit on x or on z. The
                // target starts at the reference centre and moves Width away from `wall`'s centre
                // (a negative MoveTowards distance moves away). If that lands inside the reference
                // room, Width toward `wall` is used instead. Example: reference centre (0,0,0),
                // wall centre (0,0,500), Width 24 gives (0,0,−24), or (0,0,24) if the first lies
                // inside the room.
                UnityEngine.Vector3 horiPoint = backRoomWall.GetWallCenterPoint();
                UnityEngine.Vector3 newHoriPoint = UnityEngine.Vector3.MoveTowards(horiPoint, wallCenterPoint, -attachment.Specification.Width);
                if (backRoomWall.Room.CheckPointInRoom(newHoriPoint))
                {
                    newHoriPoint = UnityEngine.Vector3.MoveTowards(horiPoint, wallCenterPoint, attachment.Specification.Width);
                    newPoint = new Vector2(newHoriPoint.x, newHoriPoint.z);
                }
                else
                {
                    newPoint = new Vector2(newHoriPoint.x, newHoriPoint.z);
                }
            }
            else
            {
                // Otherwise the target is the perpendicular foot from the reference centre onto
                // `wall`'s line, extended beyond its ends if needed.
                newPoint = Vector3Extensions.GetVerticalIntersectionPointExtensionCord(wall.StartingPoint.ToVector2(), wall.EndingPoint.ToVector2(), new Vector2(backRoomWall.GetWallCenterPoint().x, backRoomWall.GetWallCenterPoint().z), out isInterSection);
            }
            // v goes from the target to `wall`'s centre, and its y is kept equal so only x and z
            // shift. Subtracting v from every point lands `wall`'s centre on the target. Example:
            // centre (100,0,50) and target (80,0,50) give v = (20,0,0), so every point moves 20
            // toward −x.
            Vector3 v = wallCenterPoint - new UnityEngine.Vector3(newPoint.x, wallCenterPoint.y, newPoint.y);
            List<GaiaPoint> _points = wall.Room.GetPoints();
            foreach (var _p in _points)
            {
                UnityEngine.Vector3 nodelocation = _p.ToVector3() - v;
                _p.MoveTo(nodelocation);
            }

            // Second shift: with d = (real length − opening Length)/2, v points d back along
            // `wall`, so subtracting it moves every point d in the start-to-end direction.
            // Example: real length 120 and opening 80 give a shift of 20. The wall position is
            // read again here, after the first move.
            v = wall.StartingPoint.ToVector3() - UnityEngine.Vector3.MoveTowards(wall.StartingPoint.ToVector3(), wall.EndingPoint.ToVector3(), (wall.GetWallRealDistance() - attachment.Specification.Length) / 2f);
            foreach (var _p in _points)
            {
                UnityEngine.Vector3 nodelocation = _p.ToVector3() - v;
                _p.MoveTo(nodelocation);
            }
        }

        public SetWallDistanceActionResult SetWallDistance(GaiaRoom room, GaiaWall wall, int distance, int displayDistance)
        {
            // Cascade flags are reset before SafeCall, so the snapshot taken inside it already has
            // them cleared.
            SetAllAttachmentRoomNeedChangeAndAllRoomIsChanged();
            SetWallDistanceActionResult result = new SetWallDistanceActionResult();
            SafeCall(result, () =>
            {
                if (IsCallingLogRequired)
                {
                    StringBuilder strBinarySetWallDistance = new StringBuilder();
                    strBinarySetWallDistance.AppendLine(" var room =objDrawingEnginee.Result.DataContext.GetRoom(\"" + room.GUID + "\");");
                    strBinarySetWallDistance.AppendLine(" var wall = objDrawingEnginee.Result.DataContext.GetWall(\"" + wall.GUID + "\");");
                    strBinarySetWallDistance.AppendLine("var distance = " + distance.ToString() + ";");
                    strBinarySetWallDistance.AppendLine("objDrawingEnginee.SetWallDistance(room,wall,distance);");
                    WriteAPILog(strBinarySetWallDistance.ToString());
                }

                //检查墙是否在room里面
                if (!room.GetWalls().Exists(t => t == wall))
                    throw new DrawingEngineeException("墙不属于这个房间.");

                //将墙设置适应值
                SetWallDistanceManager sManager = new SetWallDistanceManager(room, wall, distance, displayDistance);
                // The walls the manager actually moved while applying `distance`, which may be
                // null or empty.
                List<GaiaWall> changedGaiaWalls;
                // isUserSet is true here. The follow-up below is the same as
                // ChangedDoubleFaceAttachmentOrWallMarkSetWallSize without translation: openings,
                // wall marks and floor marks follow the changed walls, then rooms linked through
                // openings are moved.
                sManager.SetWallDistance_Version2(out changedGaiaWalls, true);
                //根据值改变相邻门的位置
                if (changedGaiaWalls != null && changedGaiaWalls.Count > 0)
                {
                    room.changeAllDoubleFaceAttachmentByChangedWall(changedGaiaWalls);
                    //根据值改变相邻标记的位置
                    room.moveAllWallMarkByChangedWall(changedGaiaWalls);
                    room.moveAllFloorMark();

                    setRoomPointByChangedGaiaWalls(changedGaiaWalls);

                }

                //查看是否有下一道墙
                result.NextWall = room.GetNextWall(wall);
                //是否所有的墙都设置了长度。
                result.AreAllWallsDistancesSet = !room.GetWalls().Exists(t => !t.MeasureDistance.HasValue);
                // After the cascade, every room flagged for refresh has its wall-beam widths
                // recomputed, because its walls may have moved.
                result.refreshRoomGUIDs = getRefreshRoomGUIDs();
                foreach (String _guid in result.refreshRoomGUIDs)
                {
                    GaiaRoom roomt = Result.DataContext.GetRoom(_guid);
                    roomt.setRoomAllWallBeamWidth();
                }

                Result.SetCurrentRoom(room);
            });
            return result;
        }

        /**
         * 调整拖动时记录的 线段 的起点和终点
         * 移动拖动时的线段的起点和终点
         * */
        public CommonActionResult DragWallEndSetPoint(GaiaPoint startPoint, GaiaPoint endPoint, UnityEngine.Vector2 _newStartV2, UnityEngine.Vector2 _newEndV2)
        {
            CommonActionResult result = new CommonActionResult();
            SafeCall(result, () =>
            {
                startPoint.MoveTo(new UnityEngine.Vector3(_newStartV2.x, 0, _newStartV2.y));
                endPoint.MoveTo(new UnityEngine.Vector3(_newEndV2.x, 0, _newEndV2.y));

            });

            return result;
        }


        /// <summary>
        /// 检测移动线段端点的时候是否合法
        /// </summary>
        public bool CheckDragWallMovingPositionIsLegal(GaiaWall curWall, GaiaWall lastWall, GaiaWall nextWall, int minLength, UnityEngine.Vector3 fixV3, UnityEngine.Vector3 curStartV3, UnityEngine.Vector3 curEndV3)
        {
            // Decides whether curWall may be shifted by fixV3 while its previous and next walls
            // keep their far ends and stretch to follow. Tests run in stages, and once isMovePoint
            // turns false nothing sets it back. The stages are neighbour minimum length, neighbour
            // direction reversal, then clearance of the new path from all other points and walls.
            // New positions are curStartV3/curEndV3 plus fixV3, using their x and y components as
            // plan coordinates.
            bool isMovePoint = true;

            // curWall's current end points in plan coordinates (X, Z). They give the original
            // direction used by the later non-axis tests.
            Vector2 _curStartPoint = new Vector2((float)curWall.StartingPoint.X, (float)curWall.StartingPoint.Z);
            Vector2 _curEndPoint = new Vector2((float)curWall.EndingPoint.X, (float)curWall.EndingPoint.Z);

            // Previous-wall tests run only when there is a previous wall.
            if (lastWall != null)
            {
                Vector2 _lastStartPoint = new Vector2((float)lastWall.StartingPoint.X, (float)lastWall.StartingPoint.Z);
                Vector2 _lastEndPoint = new Vector2((float)lastWall.EndingPoint.X, (float)lastWall.EndingPoint.Z);


                // Where curWall's start will be after the move, which is also where the previous
                // wall's end will be.
                Vector2 _NewStartVector2 = new Vector2(curStartV3.x + fixV3.x, curStartV3.y + fixV3.y);
                // The previous wall's far end, its StartingPoint, stays put. Moving closer than
                // minLength rejects the move. Example: lastWall start (0,0) with the new start at
                // (30,0) and minLength 50 gives 30 < 50, so the move is rejected.
                if (Vector2.Distance(_lastStartPoint, _NewStartVector2) < minLength)
                {
                    isMovePoint = false;
                }

                #region 判断之前的线段是不是越线（和原来的比较变更后的和上一线段是不是一个方向），超过就不能移动

                // Direction test. Both vectors point from the moving end toward the fixed start;
                // Vector2 differences become Vector3 with z 0, and only x and y are inspected. The
                // move is rejected if the x signs strictly differ, or if they agree but the y
                // signs strictly differ. Example: lastStart (0,0), lastEnd (100,0), new start
                // (−20,0) gives original (−100,0) and new (20,0), which is rejected because the
                // wall would fold past its own start.
                if (isMovePoint)
                {
                    //原始方向
                    Vector3 _orginVirect = _lastStartPoint - _lastEndPoint;
                    //新方向
                    Vector3 _newVirect = _lastStartPoint - _NewStartVector2;

                    //归一化
                    Vector3 _orginVirectFix = _orginVirect.normalized;
                    Vector3 _newVirectFix = _newVirect.normalized;

                    //线段x方向
                    if (_orginVirectFix.x >= 0 && _newVirect.x >= 0)
                    {
                        if (_orginVirectFix.y > 0 && _newVirect.y < 0)
                        {
                            isMovePoint = false;
                        }
                        else if (_orginVirectFix.y < 0 && _newVirect.y > 0)
                        {
                            isMovePoint = false;
                        }
                    }
                    else if (_orginVirectFix.x <= 0 && _newVirect.x <= 0)
                    {
                        if (_orginVirectFix.y > 0 && _newVirect.y < 0)
                        {
                            isMovePoint = false;
                        }
                        else if (_orginVirectFix.y < 0 && _newVirect.y > 0)
                        {
                            isMovePoint = false;
                        }
                    }
                    else if (_orginVirectFix.x > 0 && _newVirect.x < 0)
                    {
                        isMovePoint = false;

                    }
                    else if (_orginVirectFix.x < 0 && _newVirect.x > 0)
                    {
                        isMovePoint = false;
                    }
                }
                #endregion
            }

            // Next-wall tests mirror the previous-wall ones. They are skipped when an earlier test
            // already failed or there is no next wall, and nextWall's EndingPoint is the fixed far
            // end.
            if (isMovePoint && nextWall != null)
            {
                Vector2 _nextStartPoint = new Vector2((float)nextWall.StartingPoint.X, (float)nextWall.StartingPoint.Z);
                Vector2 _nextEndPoint = new Vector2((float)nextWall.EndingPoint.X, (float)nextWall.EndingPoint.Z);


                Vector2 _NewEndVector2 = new Vector2(curEndV3.x + fixV3.x, curEndV3.y + fixV3.y);
                // The next wall is rejected if its new length, from curWall's new end to its fixed
                // end, would fall below minLength.
                if (Vector2.Distance(_NewEndVector2, _nextEndPoint) < minLength)
                {
                    isMovePoint = false;
                }

                #region 判断之前的线段是不是越线（和原来的比较变更后的和上一线段是不是一个方向），超过就不能移动

                if (isMovePoint)
                {
                    //原始方向
                    Vector3 _orginVirect = _nextStartPoint - _nextEndPoint;
                    //新方向
                    Vector3 _newVirect = _NewEndVector2 - _nextEndPoint;

                    //归一化
                    Vector3 _orginVirectFix = _orginVirect.normalized;
                    Vector3 _newVirectFix = _newVirect.normalized;

                    //线段x方向
                    if (_orginVirectFix.x >= 0 && _newVirect.x >= 0)
                    {
                        if (_orginVirectFix.y > 0 && _newVirect.y < 0)
                        {
                            isMovePoint = false;
                        }
                        else if (_orginVirectFix.y < 0 && _newVirect.y > 0)
                        {
                            isMovePoint = false;
                        }
                    }
                    else if (_orginVirectFix.x <= 0 && _newVirect.x <= 0)
                    {
                        if (_orginVirectFix.y > 0 && _newVirect.y < 0)
                        {
                            isMovePoint = false;
                        }
                        else if (_orginVirectFix.y < 0 && _newVirect.y > 0)
                        {
                            isMovePoint = false;
                        }
                    }
                    else if (_orginVirectFix.x > 0 && _newVirect.x < 0)
                    {
                        isMovePoint = false;

                    }
                    else if (_orginVirectFix.x < 0 && _newVirect.x > 0)
                    {
                        isMovePoint = false;
                    }
                }
                #endregion

            }

            //判断移动后的线段，移动之后的起点和结束点是不是会在非上一条和下一条下线段夹角中产生，如果产生表示出线了，就不能移动
            //判断是不是在线的延长线上
            if (isMovePoint)
            {
                // Clearance stage around the previous wall. If the angle AnglefromLine gives from
                // lastWall's start to the new start truncates to a multiple of 90, for example
                // 90.6 → 90 but 89.9 → 89, the path lastStart→newStart→newEnd→next end is checked
                // directly. Otherwise the moved line is first clipped against the previous wall's
                // line.
                if (lastWall != null)
                {
                    // Despite its name, this holds lastWall's StartingPoint, the fixed far end of
                    // the previous wall.
                    Vector2 _lastEndPoint = new Vector2((float)lastWall.StartingPoint.X, (float)lastWall.StartingPoint.Z);
                    Vector2 _newStartVector2 = new Vector2((float)curStartV3.x + fixV3.x, (float)curStartV3.y + fixV3.y);
                    float _lineAnagle = Vector3Extensions.AnglefromLine(new Vector3(_lastEndPoint.x, 0, _lastEndPoint.y), new Vector3(_newStartVector2.x, 0, _newStartVector2.y));
                    if ((int)_lineAnagle % 90 == 0)
                    {
                        Vector2 _newLineStartVector2 = new Vector2((float)curStartV3.x + fixV3.x, (float)curStartV3.y + fixV3.y);
                        Vector2 _newLineEndVector2 = new Vector2((float)curEndV3.x + fixV3.x, (float)curEndV3.y + fixV3.y);
                        Vector3 _lastWallStartVector3 = new Vector3(lastWall.StartingPoint.X, 0, lastWall.StartingPoint.Z);
                        Vector3 _arg1 = new Vector3(_newLineStartVector2.x, 0, _newLineStartVector2.y);
                        Vector3 _arg2 = new Vector3(_newLineStartVector2.x, 0, _newLineStartVector2.y);
                        Vector3 _arg3 = new Vector3(_newLineEndVector2.x, 0, _newLineEndVector2.y);
                        Vector3 _arg4 = new Vector3(_newLineEndVector2.x, 0, _newLineEndVector2.y);
                        // Without a next wall, the third segment collapses to the new end point
                        // itself.
                        Vector3 _nextWallEndVector3 = nextWall == null ? _arg4 : new Vector3(nextWall.EndingPoint.X, 0, nextWall.EndingPoint.Z);
                        //判断所有的满足条件的线段
                        List<GaiaPoint> points = Result.DataContext.GetPoints();
                        for (int i = 0; i < points.Count; i++)
                        {
                            GaiaPoint point = points[i];
                            if (point.GUID != lastWall.StartingPoint.GUID && point.GUID != lastWall.EndingPoint.GUID && point.GUID != curWall.StartingPoint.GUID && point.GUID != curWall.EndingPoint.GUID && point.GUID != nextWall?.StartingPoint.GUID && point.GUID != nextWall?.EndingPoint.GUID)
                            {
                                float distance = Vector3Extensions.GetPointToLineDistance(point.ToVector3(), _lastWallStartVector3, _arg1);
                                if (distance <= minLength)
                                {
                                    isMovePoint = false;
                                    break;
                                }
                                distance = Vector3Extensions.GetPointToLineDistance(point.ToVector3(), _arg2, _arg3);
                                if (distance <= minLength)
                                {
                                    isMovePoint = false;
                                    break;
                                }
                                distance = Vector3Extensions.GetPointToLineDistance(point.ToVector3(), _arg4, _nextWallEndVector3);
                                if (distance <= minLength)
                                {
                                    isMovePoint = false;
                                    break;
                                }
                            }
                        }
                        if (isMovePoint)
                        {
                            // Every wall other than the three must keep both new end points more
                            // than minLength away and must not cross the moved segment. The first
                            // failure ends the loop.
                            List<GaiaWall> wallLins = Result.DataContext.GetWalls();
                            for (int j = 0; j < wallLins.Count; j++)
                            {
                                GaiaWall _wallline = wallLins[j];
                                if (_wallline.GUID == curWall.GUID || _wallline.GUID == lastWall.GUID || _wallline.GUID == nextWall?.GUID)
                                {
                                    continue;
                                }
                                else
                                {
                                    float randomD = Vector3Extensions.GetPointToLineDistance(_arg2, _wallline.StartingPoint.ToVector3(), _wallline.EndingPoint.ToVector3());
                                    if (randomD <= minLength)
                                    {
                                        isMovePoint = false;
                                        break;
                                    }
                                    randomD = Vector3Extensions.GetPointToLineDistance(_arg3, _wallline.StartingPoint.ToVector3(), _wallline.EndingPoint.ToVector3());
                                    if (randomD <= minLength)
                                    {
                                        isMovePoint = false;
                                        break;
                                    }
                                    bool intery = Vector3Extensions.CheckLineIntersection(_arg2, _arg3, _wallline.StartingPoint.ToVector3(), _wallline.EndingPoint.ToVector3());
                                    if (intery)
                                    {
                                        isMovePoint = false;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Non-axis case: the previous wall keeps its direction, so its new end is
                        // where the moved line meets the previous wall's line
                        // (TwoLineInteraction). curWall's new extent runs from that intersection
                        // to the new end.
                        Vector2 _newLastEndVector2 = new Vector2((float)lastWall.EndingPoint.X, (float)lastWall.EndingPoint.Z);
                        Vector2 _newLastStartVector2 = new Vector2((float)curStartV3.x + fixV3.x, (float)curStartV3.y + fixV3.y);
                        Vector2 _newLastEndVector22 = new Vector2((float)curEndV3.x + fixV3.x, (float)curEndV3.y + fixV3.y);
                        Vector2 _arg2 = Vector3Extensions.TwoLineInteraction(_newLastStartVector2, _newLastEndVector22, _lastEndPoint, _newLastEndVector2);
                        float _newWallLength = Vector2.Distance(_arg2, _newLastEndVector22);
                        // The trimmed wall, from the intersection to the new end, must still be at
                        // least minLength.
                        if (_newWallLength < minLength)
                        {
                            isMovePoint = false;
                        }
                        if (isMovePoint)
                        {
                            // Rejects the move if the trimmed wall points the opposite way to
                            // curWall's current direction, using the same x/y sign rules as above.
                            Vector3 _originalVirect = _curEndPoint - _curStartPoint;
                            Vector3 _newVirect = _newLastEndVector22 - _arg2;
                            Vector3 _originalFixVirect = _originalVirect.normalized;
                            Vector3 _newFixVirect = _newVirect.normalized;
                            if (_originalFixVirect.x >= 0 && _newVirect.x >= 0)
                            {
                                if (_originalFixVirect.y > 0 && _newVirect.y < 0)
                                {
                                    isMovePoint = false;
                                }
                                else if (_originalFixVirect.y < 0 && _newVirect.y > 0)
                                {
                                    isMovePoint = false;
                                }
                            }
                            else if (_originalFixVirect.x <= 0 && _newVirect.x <= 0)
                            {
                                if (_originalFixVirect.y > 0 && _newVirect.y < 0)
                                {
                                    isMovePoint = false;
                                }
                                else if (_originalFixVirect.y < 0 && _newVirect.y > 0)
                                {
                                    isMovePoint = false;
                                }
                            }
                            else if (_originalFixVirect.x > 0 && _newVirect.x < 0)
                            {
                                isMovePoint = false;

                            }
                            else if (_originalFixVirect.x < 0 && _newVirect.x > 0)
                            {
                                isMovePoint = false;
                            }
                        }
                        if (isMovePoint)
                        {
                            // The clearance against unrelated walls uses the trimmed segment from
                            // the intersection to the new end.
                            Vector3 _arg1 = new Vector3(_arg2.x, 0, _arg2.y);
                            Vector3 _arg3 = new Vector3(_newLastEndVector22.x, 0, _newLastEndVector22.y);
                            List<GaiaWall> wallLins = Result.DataContext.GetWalls();
                            for (int j = 0; j < wallLins.Count; j++)
                            {
                                GaiaWall _wallline = wallLins[j];
                                if (_wallline.GUID == curWall.GUID || _wallline.GUID == lastWall.GUID || _wallline.GUID == nextWall?.GUID)
                                {
                                    continue;
                                }
                                else
                                {
                                    float randomD = Vector3Extensions.GetPointToLineDistance(_arg1, _wallline.StartingPoint.ToVector3(), _wallline.EndingPoint.ToVector3());
                                    if (randomD <= minLength)
                                    {
                                        isMovePoint = false;
                                        break;
                                    }
                                    randomD = Vector3Extensions.GetPointToLineDistance(_arg3, _wallline.StartingPoint.ToVector3(), _wallline.EndingPoint.ToVector3());
                                    if (randomD <= minLength)
                                    {
                                        isMovePoint = false;
                                        break;
                                    }
                                    bool intery = Vector3Extensions.CheckLineIntersection(_arg1, _arg3, _wallline.StartingPoint.ToVector3(), _wallline.EndingPoint.ToVector3());
                                    if (intery)
                                    {
                                        isMovePoint = false;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                // Clearance stage around the next wall. It runs even if the previous-wall block
                // has already failed, but it can only set isMovePoint to false, so the result is
                // unaffected.
                if (nextWall != null)
                {
                    Vector2 _newEndVector2 = new Vector2((float)curEndV3.x + fixV3.x, (float)curEndV3.y + fixV3.y);
                    Vector2 _nextEndPoint = new Vector2((float)nextWall.EndingPoint.X, (float)nextWall.EndingPoint.Z);
                    // Here the angle is taken from the new end to the next wall's fixed end, and
                    // it uses the same truncated multiple-of-90 test.
                    float _lineAnagle = Vector3Extensions.AnglefromLine(new Vector3(_newEndVector2.x, 0, _newEndVector2.y), new Vector3(_nextEndPoint.x, 0, _nextEndPoint.y));
                    if ((int)_lineAnagle % 90 == 0)
                    {
                        Vector2 _newLineStartVector2 = new Vector2((float)curStartV3.x + fixV3.x, (float)curStartV3.y + fixV3.y);
                        Vector2 _newLineEndVector2 = new Vector2((float)curEndV3.x + fixV3.x, (float)curEndV3.y + fixV3.y);
                        // Without a previous wall, the first segment of the path collapses to the
                        // new start point.
                        Vector3 _lastWallStartVector3 = lastWall == null ? new Vector3(_newLineStartVector2.x, 0, _newLineStartVector2.y) : new Vector3(lastWall.StartingPoint.X, 0, lastWall.StartingPoint.Z);
                        Vector3 _arg1 = new Vector3(_newLineStartVector2.x, 0, _newLineStartVector2.y);
                        Vector3 _arg2 = new Vector3(_newLineStartVector2.x, 0, _newLineStartVector2.y);
                        Vector3 _arg3 = new Vector3(_newLineEndVector2.x, 0, _newLineEndVector2.y);
                        Vector3 _arg4 = new Vector3(_newLineEndVector2.x, 0, _newLineEndVector2.y);
                        Vector3 _nextWallEndVector3 = new Vector3(nextWall.EndingPoint.X, 0, nextWall.EndingPoint.Z);
                        //判断所有的满足条件的线段
                        List<GaiaPoint> points = Result.DataContext.GetPoints();
                        for (int i = 0; i < points.Count; i++)
                        {
                            GaiaPoint point = points[i];
                            if (point.GUID != lastWall?.StartingPoint.GUID && point.GUID != lastWall?.EndingPoint.GUID && point.GUID != curWall.StartingPoint.GUID && point.GUID != curWall.EndingPoint.GUID && point.GUID != nextWall.StartingPoint.GUID && point.GUID != nextWall.EndingPoint.GUID)
                            {
                                float distance = Vector3Extensions.GetPointToLineDistance(point.ToVector3(), _lastWallStartVector3, _arg1);
                                if (distance <= minLength)
                                {
                                    isMovePoint = false;
                                    break;
                                }
                                distance = Vector3Extensions.GetPointToLineDistance(point.ToVector3(), _arg2, _arg3);
                                if (distance <= minLength)
                                {
                                    isMovePoint = false;
                                    break;
                                }
                                distance = Vector3Extensions.GetPointToLineDistance(point.ToVector3(), _arg4, _nextWallEndVector3);
                                if (distance <= minLength)
                                {
                                    isMovePoint = false;
                                    break;
                                }
                            }
                        }
                        if (isMovePoint)
                        {
                            List<GaiaWall> wallLins = Result.DataContext.GetWalls();
                            for (int j = 0; j < wallLins.Count; j++)
                            {
                                GaiaWall _wallline = wallLins[j];
                                if (_wallline.GUID == curWall.GUID || _wallline.GUID == lastWall?.GUID || _wallline.GUID == nextWall.GUID)
                                {
                                    continue;
                                }
                                else
                                {
                                    float randomD = Vector3Extensions.GetPointToLineDistance(_arg2, _wallline.StartingPoint.ToVector3(), _wallline.EndingPoint.ToVector3());
                                    if (randomD <= minLength)
                                    {
                                        isMovePoint = false;
                                        break;
                                    }
                                    randomD = Vector3Extensions.GetPointToLineDistance(_arg3, _wallline.StartingPoint.ToVector3(), _wallline.EndingPoint.ToVector3());
                                    if (randomD <= minLength)
                                    {
                                        isMovePoint = false;
                                        break;
                                    }
                                    bool intery = Vector3Extensions.CheckLineIntersection(_arg2, _arg3, _wallline.StartingPoint.ToVector3(), _wallline.EndingPoint.ToVector3());
                                    if (intery)
                                    {
                                        isMovePoint = false;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {

                        // Non-axis case: the moved line is intersected with the next wall's line.
                        // The moved wall then runs from the new start to that intersection and
                        // must be at least minLength long.
                        Vector2 _nextStartPoint = new Vector2((float)nextWall.StartingPoint.X, (float)nextWall.StartingPoint.Z);
                        Vector2 _newNextStartVector2 = new Vector2((float)curStartV3.x + fixV3.x, (float)curStartV3.y + fixV3.y);
                        Vector2 _newNextEndVector22 = new Vector2((float)curEndV3.x + fixV3.x, (float)curEndV3.y + fixV3.y);
                        Vector2 _arg2 = Vector3Extensions.TwoLineInteraction(_newNextStartVector2, _newNextEndVector22, _nextStartPoint, _nextEndPoint);
                        float _newWallLength = Vector2.Distance(_newNextStartVector2, _arg2);
                        if (_newWallLength < minLength)
                        {
                            isMovePoint = false;
                        }
                        if (isMovePoint)
                        {
                            // Rejects the move if the trimmed wall, from the new start to the
                            // intersection, reverses curWall's current direction.
                            Vector3 _originalVirect = _curEndPoint - _curStartPoint;
                            Vector3 _newVirect = _arg2 - _newNextStartVector2;
                            Vector3 _originalFixVirect = _originalVirect.normalized;
                            Vector3 _newFixVirect = _newVirect.normalized;
                            if (_originalFixVirect.x >= 0 && _newVirect.x >= 0)
                            {
                                if (_originalFixVirect.y > 0 && _newVirect.y < 0)
                                {
                                    isMovePoint = false;
                                }
                                else if (_originalFixVirect.y < 0 && _newVirect.y > 0)
                                {
                                    isMovePoint = false;
                                }
                            }
                            else if (_originalFixVirect.x <= 0 && _newVirect.x <= 0)
                            {
                                if (_originalFixVirect.y > 0 && _newVirect.y < 0)
                                {
                                    isMovePoint = false;
                                }
                                else if (_originalFixVirect.y < 0 && _newVirect.y > 0)
                                {
                                    isMovePoint = false;
                                }
                            }
                            else if (_originalFixVirect.x > 0 && _newVirect.x < 0)
                            {
                                isMovePoint = false;

                            }
                            else if (_originalFixVirect.x < 0 && _newVirect.x > 0)
                            {
                                isMovePoint = false;
                            }
                        }
                        // Unrelated walls must clear both ends of the trimmed segment by more than
                        // minLength and must not cross it.
                        if (isMovePoint)
                        {
                            Vector3 _arg1 = new Vector3(_newNextStartVector2.x, 0, _newNextStartVector2.y);
                            Vector3 _arg3 = new Vector3(_arg2.x, 0, _arg2.y);
                            List<GaiaWall> wallLins = Result.DataContext.GetWalls();
                            for (int j = 0; j < wallLins.Count; j++)
                            {
                                GaiaWall _wallline = wallLins[j];
                                if (_wallline.GUID == curWall.GUID || _wallline.GUID == lastWall?.GUID || _wallline.GUID == nextWall.GUID)
                                {
                                    continue;
                                }
                                else
                                {
                                    float randomD = Vector3Extensions.GetPointToLineDistance(_arg1, _wallline.StartingPoint.ToVector3(), _wallline.EndingPoint.ToVector3());
                                    if (randomD <= minLength)
                                    {
                                        isMovePoint = false;
                                        break;
                                    }
                                    randomD = Vector3Extensions.GetPointToLineDistance(_arg3, _wallline.StartingPoint.ToVector3(), _wallline.EndingPoint.ToVector3());
                                    if (randomD <= minLength)
                                    {
                                        isMovePoint = false;
                                        break;
                                    }
                                    bool intery = Vector3Extensions.CheckLineIntersection(_arg1, _arg3, _wallline.StartingPoint.ToVector3(), _wallline.EndingPoint.ToVector3());
                                    if (intery)
                                    {
                                        isMovePoint = false;
                                        break;
                                    }
                                }
                            }
                        }

                        // Last test: unrelated points must clear the path
                        // lastStart→newStart→intersection→next end. Without a previous wall, the
                        // first segment collapses to the new start.
                        if (isMovePoint)
                        {

                            Vector3 _lastWallStartVector3 = lastWall == null ? new Vector3(_newNextStartVector2.x, 0, _newNextStartVector2.y) : new Vector3(lastWall.StartingPoint.X, 0, lastWall.StartingPoint.Z);
                            Vector3 _arg1 = new Vector3(_newNextStartVector2.x, 0, _newNextStartVector2.y);
                            Vector3 _lineStart = new Vector3(_newNextStartVector2.x, 0, _newNextStartVector2.y);
                            Vector3 _arg3 = new Vector3(_arg2.x, 0, _arg2.y);
                            Vector3 _arg4 = new Vector3(_arg2.x, 0, _arg2.y);
                            Vector3 _nextWallEndVector3 = new Vector3(nextWall.EndingPoint.X, 0, nextWall.EndingPoint.Z);
                            //判断所有的满足条件的线段
                            List<GaiaPoint> points = Result.DataContext.GetPoints();
                            for (int i = 0; i < points.Count; i++)
                            {
                                GaiaPoint point = points[i];
                                if (point.GUID != lastWall?.StartingPoint.GUID && point.GUID != lastWall?.EndingPoint.GUID && point.GUID != curWall.StartingPoint.GUID && point.GUID != curWall.EndingPoint.GUID && point.GUID != nextWall.StartingPoint.GUID && point.GUID != nextWall.EndingPoint.GUID)
                                {
                                    float distance = Vector3Extensions.GetPointToLineDistance(point.ToVector3(), _lastWallStartVector3, _arg1);
                                    if (distance <= minLength)
                                    {
                                        isMovePoint = false;
                                        break;
                                    }
                                    distance = Vector3Extensions.GetPointToLineDistance(point.ToVector3(), _lineStart, _arg3);
                                    if (distance <= minLength)
                                    {
                                        isMovePoint = false;
                                        break;
                                    }
                                    distance = Vector3Extensions.GetPointToLineDistance(point.ToVector3(), _arg4, _nextWallEndVector3);
                                    if (distance <= minLength)
                                    {
                                        isMovePoint = false;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // True only when every stage that ran left the move allowed.
            return isMovePoint;
        }

        /// <summary>
        /// Starts another room from an existing opening. The current room must be closed, and
        /// neither endpoint may lie inside a closed room. It then creates a room with one wall from
        /// `from` to `to` and attaches the opening's face side to it at offsetOfWallStartingPoint.
        /// The wall displays specification.Length×10, with the opening's isSetted passed along.
        /// Unlike Start, no new house is created, and the new room becomes current.
        /// </summary>
        public CommonActionResult CreateNewRoom(DoubleFaceAttachment attachment, Vector3 from, Vector3 to, Specification3 specification, List<Vector3> closingFalgPoints, int offsetOfWallStartingPoint)
        {
            CommonActionResult result = new CommonActionResult();
            // Applied to each closed room: builds that room's polygon from its points and throws
            // if `from` or `to` lies inside it.
            Action<GaiaRoom> _actionclass = (_room) =>
            {
                List<GaiaPoint> points = _room.GetPoints();
                List<Vector3> vectors = new List<Vector3>();
                points.ForEach((_point) => vectors.Add(_point.ToVector3()));
                if (Vector3Extensions.IsInPolygon(from, vectors))
                    throw new DrawingEngineeException("门在其他房间内,不能画房间.");
                if (Vector3Extensions.IsInPolygon(to, vectors))
                    throw new DrawingEngineeException("门在其他房间内,不能画房间.");
            };
            SafeCall(result, () =>
            {
                // A closed current room is required. An open room has to be finished with
                // CloseRoom before a new one can start.
                if (Result.CurrentRoom == null)
                    throw new DrawingEngineeException("非法的函数调用.");
                if (!Result.CurrentRoom.IsClosed)
                    throw new DrawingEngineeException("必须先封合，才可以先画房间");


                //检测要开始的点是否在一个闭合区域之内
                //新的一个房间的起点和终点是否有一个点在别的房间内
                List<GaiaRoom> _rooms = Result.DataContext.GetRooms().Where(t => t.IsClosed).ToList();
                _rooms.ForEach(_actionclass);


                GaiaPoint _stPoint = GaiaPoint.CreatePoint(Result.DataContext, from);
                GaiaPoint _endPoint = GaiaPoint.CreatePoint(Result.DataContext, to);

                GaiaRoom _room = GaiaRoom.CreateRoom(Result.DataContext, closingFalgPoints);
                GaiaWall _line = GaiaWall.CreateWall(_stPoint, _endPoint);
                _line.setWallDisplayDistance(specification.Length * 10, attachment.isSetted);
                _line.AddToRoom(_room);
                // The given opening's face side is attached to the new wall.
                attachment.AttachToFaceWall(_line, offsetOfWallStartingPoint);
                _room.SetFirstPoint(_stPoint);
                Result.SetCurrentRoom(_room);
            });
            return result;
        }

        /// <summary>
        /// 更改这个房间类型
        /// </summary>
        public ManagerRoomResult SetRoomTypeStryleHeight(GaiaRoom room, Int32 rType, Int32 rStyle, Int32 rHeight)
        {
            // Requires a room and a height above zero; for example, rHeight 0 or −5 throws. Type,
            // style and height are stored together, and the room is returned on the result.
            ManagerRoomResult result = new ManagerRoomResult();
            SafeCall(result, () =>
            {
                if (room == null)
                    throw new DrawingEngineeException("没有选择房间.");
                if (rHeight <= 0)
                    throw new DrawingEngineeException("房间高度必须大于0");

                room.SetRoomTypeStryleHeight(rType, rStyle, rHeight);
                result.AffactedRoom = room;
            });
            return result;
        }

        /// <summary>
        /// Same as CreateNewRoom without an opening or display distance. It requires a closed
        /// current room, rejects endpoints inside closed rooms, and starts a one-wall room that
        /// becomes current.
        /// </summary>
        public CommonActionResult TransformationCreateNewRoom(Vector3 from, Vector3 to, List<Vector3> closingFalgPoints)
        {
            CommonActionResult result = new CommonActionResult();
            Action<GaiaRoom> _actionclass = (_room) =>
            {
                List<GaiaPoint> points = _room.GetPoints();
                List<Vector3> vectors = new List<Vector3>();
                points.ForEach((_point) => vectors.Add(_point.ToVector3()));
                if (Vector3Extensions.IsInPolygon(from, vectors))
                    throw new DrawingEngineeException("起点在一个闭合区域之内.");
                if (Vector3Extensions.IsInPolygon(to, vectors))
                    throw new DrawingEngineeException("络点在一个闭合区域之内.");
            };
            SafeCall(result, () =>
            {
                if (Result.CurrentRoom == null)
                    throw new DrawingEngineeException("非法的函数调用.");
                if (!Result.CurrentRoom.IsClosed)
                    throw new DrawingEngineeException("必须先封合，才可以先画房间");


                //检测要开始的点是否在一个闭合区域之内
                //新的一个房间的起点和终点是否有一个点在别的房间内
                List<GaiaRoom> _rooms = Result.DataContext.GetRooms().Where(t => t.IsClosed).ToList();
                _rooms.ForEach(_actionclass);


                GaiaPoint _stPoint = GaiaPoint.CreatePoint(Result.DataContext, from);
                GaiaPoint _endPoint = GaiaPoint.CreatePoint(Result.DataContext, to);

                GaiaRoom _room = GaiaRoom.CreateRoom(Result.DataContext, closingFalgPoints);
                GaiaWall _line = GaiaWall.CreateWall(_stPoint, _endPoint);
                _line.AddToRoom(_room);
                _room.SetFirstPoint(_stPoint);
                Result.SetCurrentRoom(_room);
            });
            return result;
        }

        /// <summary>
        /// 改造功能用到的一个方法
        /// </summary>
        public AddPointToLineActionResult TransformationAddPointToRoom(GaiaRoom room, GaiaPoint fromPoint, Vector3 pointF)
        {
            // A lighter AddPointToRoom with the same membership and open-room checks. It skips
            // snapping, crossing tests, collinear extension, InsertPoint and closing suggestions,
            // and just appends a new point and wall. The suggestion fields of the result keep
            // their defaults.
            AddPointToLineActionResult result = new AddPointToLineActionResult();
            SafeCall(result, () =>
            {
                if (IsCallingLogRequired)
                {
                    StringBuilder strBinarycalRoom = new StringBuilder();
                    strBinarycalRoom.AppendLine(" var room =objDrawingEnginee.Result.DataContext.GetRoom(\"" + room.GUID + "\");");
                    strBinarycalRoom.AppendLine(" var fromPoint = objDrawingEnginee.Result.DataContext.GetPoint(\"" + fromPoint.GUID + "\");");
                    strBinarycalRoom.AppendLine(" var pointF = new PointF(" + pointF.x.ToString() + "f," + pointF.y.ToString() + "f);");
                    strBinarycalRoom.AppendLine("objDrawingEnginee.AddPointToRoom(room,fromPoint,pointF);");
                    WriteAPILog(strBinarycalRoom.ToString());
                }

                if (!room.GetPoints().Contains(fromPoint))
                    throw new DrawingEngineeException("Point不属于这个房间.");

                if (Result.CurrentRoom == null)
                    throw new DrawingEngineeException("必须先调用start process方法");

                if (Result.CurrentRoom.IsClosed)
                    throw new DrawingEngineeException("当前area已闭合.");

                Vector3 fromV3 = new Vector3((float)fromPoint.X, (float)fromPoint.Y, (float)fromPoint.Z);

                List<GaiaWall> _levels = Result.DataContext.GetWalls();

                GaiaPoint toPoint = GaiaPoint.CreatePoint(Result.DataContext, pointF);
                GaiaWall _line = GaiaWall.CreateWall(fromPoint, toPoint);
                _line.AddToRoom(room);

                Result.SetCurrentRoom(room);
            });
            return result;
        }

        public IsPointInRoomResult IsPointInRoom(GaiaRoom room, Vector3 point)
        {
            // Calls result.Invoke directly instead of SafeCall, so this query takes no snapshot
            // and pushes nothing onto the undo stack.
            IsPointInRoomResult result = new IsPointInRoomResult();
            result.Invoke(() =>
            {
                result.IsInRoom = Vector3Extensions.IsInRoom(point, room);
            });
            return result;
        }

        /// <summary>
        /// 获取建议的闭合点。
        /// </summary>
        public AddPointToLineActionResult GetSuggestionClosingPoints(GaiaRoom room)
        {
            // Read-only and outside SafeCall. The room argument supplies the last point, while
            // CurrentRoom and its first point go to the manager, matching what AddPointToRoom
            // returns after adding that point.
            AddPointToLineActionResult result = new AddPointToLineActionResult();
            result.Invoke(() =>
            {
                Vector3 pointF = room.GetLastPoint().ToVector3();
                SuggestionClosingPointManager scpManager = new SuggestionClosingPointManager(Result.DataContext, Result.CurrentRoom, Result.CurrentRoom.FirstProint.ToVector3(), pointF);
                bool isAntiClockwise = false;
                result.SuggestionClosingPoints = scpManager.GetSuggestionPoints(out isAntiClockwise);
                result.isAntiClockwise = isAntiClockwise;
            });
            return result;
        }

        /// <summary>
        /// 判断某个点与线段关系
        /// </summary>
        /// <param name="curPoint">当前点</param>
        /// <param name="lineStart">线段起点</param>
        /// <param name="lineEnd">线段终点</param>
        public bool getPointIsInLine(Vector2 curPoint, Vector2 lineStart, Vector2 lineEnd)
        {
            // Returns ThreePointInLine's answer with the arguments in the order lineStart,
            // curPoint, lineEnd.
            if (Vector3Extensions.ThreePointInLine(lineStart, curPoint, lineEnd))
            {
                return true;
            }
            return false;
        }

        #region 静态方法

        /// <summary>
        /// Replace GUID in XML string
        /// </summary>
        public static ReplaceGUIDActionResult ReplaceGUID(string dataContextXmlString, string guid, string newGUID)
        {
            // Plain text replacement: every occurrence of guid anywhere in the XML string becomes
            // newGUID, not just occurrences in GUID fields. It is static, needs no engine and
            // creates no undo entry. Any exception is logged with its stack trace and thrown on to
            // result.Invoke.
            ReplaceGUIDActionResult result = new ReplaceGUIDActionResult();
            result.Invoke(() =>
            {
                try
                {
                    dataContextXmlString = dataContextXmlString.Replace(guid, newGUID);
                }
                catch (Exception ex)
                {

                    WriteLogContext.WriteLog(ex.Message + ex.StackTrace);
                    throw ex;
                }

                result.NewDataContextXmlString = dataContextXmlString;
            });
            return result;
        }

        /// <summary>
        /// 获取CAD点线
        /// </summary>
        /// <param name="offset">偏移量（单位：毫米)</param>
        public static GetCadOutLinesResult GetCadLines(List<GaiaRoom> rooms, int offset)
        {
            // Static and read-only: the rooms and offset go into a CadDrawHelp, and the lines it
            // computes are returned.
            GetCadOutLinesResult result = new GetCadOutLinesResult();
            result.Invoke(() =>
            {
                CadDrawHelp cadHelp = new CadDrawHelp(rooms, offset);
                result.CadLines = cadHelp.GetCadLines();
            });
            return result;
        }


        /// <summary>
        /// 获取PolygonFourPoints
        /// </summary>
        /// <param name="offset">偏移量（单位：毫米)</param>
        public static GetPolygonFourPointsResult GetPolygonFourPoints(List<GaiaRoom> rooms, int offset)
        {
            // Same as GetCadLines, but returns CadDrawHelp's four-point polygons.
            GetPolygonFourPointsResult result = new GetPolygonFourPointsResult();
            result.Invoke(() =>
            {
                CadDrawHelp cadHelp = new CadDrawHelp(rooms, offset);
                result.ListPoints = cadHelp.GetPolygonFourPoints();
            });
            return result;
        }
        #endregion


        /// <summary>
        /// Splits `wall` so that a middle wall exactly specification.Length long is centred at
        /// offsetOfStartingPoint from its start. It then deletes the original wall and its marks
        /// and returns the middle wall. A wall already within 1 unit of that length is returned
        /// untouched. Offsets are clamped so the segment stays inside the wall. A clamped side gets
        /// a zero-length piece in the normal mode and no piece in L-window mode. Deleted mark GUIDs
        /// are returned through the out list.
        /// </summary>
        private GaiaWall AddDoubleFaceAttachmentOrWallMarkSplitWall(GaiaWall wall, Specification3 specification, int offsetOfStartingPoint, out List<String> deleteWallMarkGUIDs, bool isLWin)
        {

            //找到需要的点和墙面。
            GaiaPoint curDoorStart = wall.StartingPoint;
            Vector3 curDoorStartV3 = wall.StartingPoint.ToVector3();
            GaiaPoint curDoorEnd = wall.EndingPoint;
            Vector3 curDoorEndV3 = wall.EndingPoint.ToVector3();
            deleteWallMarkGUIDs = new List<string>();
            float _wallDistance = Vector3.Distance(curDoorStartV3, curDoorEndV3);
            // The early return keeps the original wall and its marks. deleteWallMarkGUIDs is
            // already an empty list on this path.
            if (Math.Abs(_wallDistance - specification.Length) < 1f)
            {
                //长相同，不需要产生新的墙的处理
                return wall;
            }
            bool isCreateFirstAddPoint = true;
            bool isCreateSecondtAddPoint = true;

            // Start clamp: when the centre would push the segment past the wall's start, the
            // centre becomes Length/2 and no leading piece is needed. Integer division applies, so
            // Length 81 gives 40. Example: Length 80 with offset 10 gives offset 40.
            if (offsetOfStartingPoint < specification.Length / 2)
            {
                offsetOfStartingPoint = specification.Length / 2;
                isCreateFirstAddPoint = false;
            }
            // End clamp: when centre plus half the length passes the wall's end, the centre
            // becomes floor(wall length − Length/2). Example: wall 200, Length 80, offset 180
            // gives 220 > 200, so the offset becomes 160 and the segment ends at the wall's end.
            if (offsetOfStartingPoint + specification.Length / 2 > Vector3.Distance(curDoorEndV3, curDoorStartV3))
            {
                offsetOfStartingPoint = Mathf.FloorToInt(Vector3.Distance(curDoorEndV3, curDoorStartV3) - specification.Length / 2);
                isCreateSecondtAddPoint = false;
            }
            GaiaPoint firstAddPoint;
            GaiaWall lastDoorWall;

            Vector3 tempStVector3;
            // L-window mode creates the leading piece only when it has length. Otherwise the
            // middle piece starts at the wall's own start point, and the original wall serves as
            // the insertion anchor.
            if (isLWin)
            { //保存L形窗特殊处理。
                if (isCreateFirstAddPoint)
                {
                    // The leading piece ends at centre − Length/2 from the start. Example: offset
                    // 100 with Length 80 puts the new point 60 along the wall.
                    tempStVector3 = Vector3.MoveTowards(curDoorStartV3, curDoorEndV3, offsetOfStartingPoint - specification.Length / 2);
                    firstAddPoint = GaiaPoint.CreatePoint(Result.DataContext, tempStVector3);
                    lastDoorWall = GaiaWall.CreateWall(curDoorStart, firstAddPoint);
                    lastDoorWall.AddToRoom(wall.Room);
                    Result.DataContext.InsertWall(wall, lastDoorWall);
                    Result.DataContext.InsertPoint(curDoorStart, firstAddPoint);
                    if (!isCreateFirstAddPoint)
                    {
                        lastDoorWall.setWallDisplayDistance(0, true);
                    }
                }
                else
                {
                    firstAddPoint = curDoorStart;
                    lastDoorWall = wall;
                }
            }
            else
            {
                // Normal mode always creates a leading point and wall. When the start was clamped
                // they sit on the wall's start, giving a zero-length wall whose display distance
                // is set to 0.
                if (isCreateFirstAddPoint)
                {
                    tempStVector3 = Vector3.MoveTowards(curDoorStartV3, curDoorEndV3, offsetOfStartingPoint - specification.Length / 2);
                }
                else
                {
                    tempStVector3 = curDoorStartV3;
                }
                firstAddPoint = GaiaPoint.CreatePoint(Result.DataContext, tempStVector3);
                lastDoorWall = GaiaWall.CreateWall(curDoorStart, firstAddPoint);
                lastDoorWall.AddToRoom(wall.Room);
                Result.DataContext.InsertWall(wall, lastDoorWall);
                Result.DataContext.InsertPoint(curDoorStart, firstAddPoint);
                if (!isCreateFirstAddPoint)
                {
                    lastDoorWall.setWallDisplayDistance(0, true);
                }
            }



            GaiaWall backWall = null;
            Vector3 nextEndPoint = Vector3.zero;

            // Middle piece: from firstAddPoint to the point at centre + Length/2, displayed as
            // Length×10. A trailing wall joins it to the original end point.
            if (isLWin)
            {
                if (isCreateSecondtAddPoint)
                {
                    nextEndPoint = Vector3.MoveTowards(curDoorStartV3, curDoorEndV3, (offsetOfStartingPoint + specification.Length / 2));
                    GaiaPoint secTempPoint = GaiaPoint.CreatePoint(Result.DataContext, nextEndPoint);
                    backWall = GaiaWall.CreateWall(firstAddPoint, secTempPoint);
                    backWall.AddToRoom(wall.Room);
                    backWall.setWallDisplayDistance(specification.Length * 10, false);

                    Result.DataContext.InsertWall(lastDoorWall, backWall);
                    Result.DataContext.InsertPoint(firstAddPoint, secTempPoint);

                    GaiaWall uWall = GaiaWall.CreateWall(secTempPoint, curDoorEnd);
                    uWall.AddToRoom(wall.Room);
                    Result.DataContext.InsertWall(backWall, uWall);
                }
                else
                {
                    // L-window mode with the end clamped: the middle piece runs straight to the
                    // original end, and no trailing piece is made. Its display distance is not set
                    // here.
                    backWall = GaiaWall.CreateWall(firstAddPoint, curDoorEnd);
                    backWall.AddToRoom(wall.Room);
                    Result.DataContext.InsertWall(lastDoorWall, backWall);
                }
            }
            else
            {
                if (isCreateSecondtAddPoint)
                {
                    nextEndPoint = Vector3.MoveTowards(curDoorStartV3, curDoorEndV3, (offsetOfStartingPoint + specification.Length / 2));
                }
                else
                {
                    // With the end clamped in normal mode, the second point is created on the
                    // original end, so the trailing wall has zero length.
                    nextEndPoint = curDoorEndV3;
                }
                GaiaPoint secTempPoint = GaiaPoint.CreatePoint(Result.DataContext, nextEndPoint);
                backWall = GaiaWall.CreateWall(firstAddPoint, secTempPoint);
                backWall.AddToRoom(wall.Room);
                backWall.setWallDisplayDistance(specification.Length * 10, false);

                Result.DataContext.InsertWall(lastDoorWall, backWall);
                Result.DataContext.InsertPoint(firstAddPoint, secTempPoint);

                GaiaWall uWall = GaiaWall.CreateWall(secTempPoint, curDoorEnd);
                uWall.AddToRoom(wall.Room);
                Result.DataContext.InsertWall(backWall, uWall);
                // A zero-length trailing wall displays 0, matching the leading side.
                if (!isCreateSecondtAddPoint)
                {
                    uWall.setWallDisplayDistance(0, true);
                }
            }

            // The original wall's marks are deleted, with their GUIDs recorded, and are not
            // carried onto the new pieces. Then the original wall is deleted.
            List<WallMark> wallMarks = wall.GetRoomWallMarks();
            for (int i = wallMarks.Count - 1; i >= 0; i--)
            {
                WallMark _wMark = wallMarks[i];
                deleteWallMarkGUIDs.Add(_wMark.GUID);
                _wMark.Delete();
            }
            wall.Delete();
            wall = null;
            // The middle segment is returned because it is the wall callers attach an opening to
            // or turn into an arc.
            return backWall;
        }

        /// <summary>
        /// Rebuilds the walls around a column or flue mark before the caller deletes the mark. With
        /// two width walls, the column is a notch inside a straight run, and the run is rebuilt as
        /// one wall. With one width wall, the column sits in a corner, and the corner is rebuilt at
        /// the meeting point of the surrounding walls. Other marks on removed walls are deleted and
        /// reported, and the column mark itself is skipped.
        /// </summary>
        private void DeleteWallColumn(WallMark mask, out List<String> deleteWallGUIDs, out List<String> deleteRoomGUIDs, out List<String> deleteWallMarkGUIDs)
        {
            deleteWallGUIDs = new List<string>();
            deleteRoomGUIDs = new List<string>();
            deleteWallMarkGUIDs = new List<string>();
            List<GaiaWall> relationWalls = mask.getWallColumnWidthRelationWalls();
            // The room GUID is reported as affected on every path, including when the
            // relation-wall count is neither 1 nor 2 and nothing else changes.
            deleteRoomGUIDs.Add(mask.Wall.Room.GUID);
            GaiaRoom room = mask.Wall.Room;
            // Notch shape: outer start → side → column face → side → outer end, all cut from one
            // original wall.
            if (relationWalls.Count == 2)
            {
                GaiaPoint relationStartPoint = mask.Wall.StartingPoint;
                GaiaPoint relationEndPoint = mask.Wall.EndingPoint;
                deleteWallGUIDs.Add(mask.Wall.GUID);

                // Marks on the column wall are deleted, except the column mark itself, which the
                // caller deletes afterwards.
                List<WallMark> wallMarks = mask.Wall.GetRoomWallMarks();
                for (int i = wallMarks.Count - 1; i >= 0; i--)
                {
                    WallMark t = wallMarks[i];
                    if (t.GUID == mask.GUID)
                        continue;
                    deleteWallMarkGUIDs.Add(t.GUID);
                    t.Delete();
                }
                mask.Wall.Delete();

                GaiaPoint tempStart = null;
                GaiaPoint tempEnd = null;
                // While deleting the width walls, remembers the points just outside the notch.
                // tempStart is the start of the side wall ending at the column's start, and
                // tempEnd is the end of the side wall starting at the column's end.
                for (int i = relationWalls.Count - 1; i >= 0; i--)
                {
                    GaiaWall _wall = relationWalls[i];
                    deleteWallGUIDs.Add(_wall.GUID);
                    wallMarks = _wall.GetRoomWallMarks();
                    for (int t = wallMarks.Count - 1; t >= 0; t--)
                    {
                        WallMark _mask = wallMarks[t];
                        deleteWallMarkGUIDs.Add(_mask.GUID);
                        _mask.Delete();
                    }
                    if (_wall.StartingPoint.GUID == relationEndPoint.GUID)
                    {
                        tempEnd = _wall.EndingPoint;
                    }
                    if (_wall.EndingPoint.GUID == relationStartPoint.GUID)
                    {
                        tempStart = _wall.StartingPoint;
                    }
                    _wall.Delete();
                }
                // The column face's two corner points are removed from the data context.
                Result.DataContext.DeletePoint(relationStartPoint);
                Result.DataContext.DeletePoint(relationEndPoint);

                // The walls leading into and out of the notch are removed as well. Their far
                // points, realDetetePoint and realEndPoint, are kept so that one straight wall can
                // be rebuilt between them.
                GaiaWall startDeleteWall = tempStart.GetEndPointWall();
                GaiaPoint realDetetePoint = startDeleteWall.StartingPoint;
                deleteWallGUIDs.Add(startDeleteWall.GUID);
                wallMarks = startDeleteWall.GetRoomWallMarks();
                for (int i = wallMarks.Count - 1; i >= 0; i--)
                {
                    WallMark t = wallMarks[i];
                    if (t.GUID == mask.GUID)
                        continue;
                    deleteWallMarkGUIDs.Add(t.GUID);
                    t.Delete();
                }
                startDeleteWall.Delete();

                GaiaWall endDeleteWall = tempEnd.GetStartPointWall();
                GaiaPoint realEndPoint = endDeleteWall.EndingPoint;
                deleteWallGUIDs.Add(endDeleteWall.GUID);
                wallMarks = endDeleteWall.GetRoomWallMarks();
                for (int i = wallMarks.Count - 1; i >= 0; i--)
                {
                    WallMark t = wallMarks[i];
                    if (t.GUID == mask.GUID)
                        continue;
                    deleteWallMarkGUIDs.Add(t.GUID);
                    t.Delete();
                }
                endDeleteWall.Delete();

                Result.DataContext.DeletePoint(tempStart);
                Result.DataContext.DeletePoint(tempEnd);

                // Point sequences are renumbered before the replacement wall is inserted.
                Result.DataContext.RefreshAllPointsSequence();

                // One wall replaces the five removed ones: the column wall, two side walls and the
                // two outer walls. It is inserted after the wall that ends at its start point.
                GaiaWall newWall = GaiaWall.CreateWall(realDetetePoint, realEndPoint);
                newWall.AddToRoom(room);
                Result.DataContext.InsertWall(realDetetePoint.GetEndPointWall(), newWall);

            }
            else if (relationWalls.Count == 1)
            {
                // Corner shape: depending on whether the column wall follows or precedes the width
                // wall, the walls just outside the column on each side are picked.
                GaiaPoint relationStartPoint = mask.Wall.StartingPoint;
                GaiaPoint relationEndPoint = mask.Wall.EndingPoint;
                GaiaWall relationWall = relationWalls[0];
                GaiaWall deleteStartWall = null;
                GaiaWall deleteEndWall = null;
                List<BrareNia.Attachment.WallMark> wallMarks;
                // Reference equality on the point objects decides the orientation. If neither end
                // is shared, both walls stay null and the block below is skipped.
                if (mask.Wall.StartingPoint == relationWall.EndingPoint)
                {
                    deleteStartWall = relationWall.StartingPoint.GetEndPointWall();
                    deleteEndWall = mask.Wall.EndingPoint.GetStartPointWall();
                }
                else if (mask.Wall.EndingPoint == relationWall.StartingPoint)
                {
                    deleteStartWall = mask.Wall.StartingPoint.GetEndPointWall();
                    deleteEndWall = relationWall.EndingPoint.GetStartPointWall();
                }

                if (deleteStartWall != null && deleteEndWall != null)
                {
                    //根据最短距离，获取新的端点
                    Vector2 deleteWallStartPoint = deleteStartWall.StartingPoint.ToVector2();
                    Vector2 deleteWallEndPoint = deleteStartWall.EndingPoint.ToVector2();
                    Vector2 deleteStartWallStartPoint = deleteEndWall.StartingPoint.ToVector2();
                    Vector2 deleteStartWallEndPoint = deleteEndWall.EndingPoint.ToVector2();
                    Vector2 newPoint = Vector2.zero;
                    // Normally the new corner is where the two outer walls' lines intersect. If
                    // the start-side outer wall is shorter than 0.5, its line is unusable, so the
                    // corner comes from extending the end-side wall backwards by the distance from
                    // the previous point to the column start.
                    if (Vector2.Distance(deleteWallStartPoint, deleteWallEndPoint) < 0.5f)
                    {
                        GaiaPoint _lastPoint = mask.Wall.GetLastWall().StartingPoint;
                        newPoint = Vector2.MoveTowards(deleteStartWallStartPoint, deleteStartWallEndPoint, -Vector2.Distance(_lastPoint.ToVector2(), relationStartPoint.ToVector2()));
                    }
                    else if (Vector2.Distance(deleteStartWallStartPoint, deleteStartWallEndPoint) < 0.5f)
                    {
                        // Mirror case: a collapsed end-side outer wall is handled by extending the
                        // start-side wall past its end by the column wall's length.
                        newPoint = Vector2.MoveTowards(deleteWallEndPoint, deleteWallStartPoint, -Vector2.Distance(relationStartPoint.ToVector2(), relationEndPoint.ToVector2()));
                    }
                    else
                        newPoint = Vector3Extensions.TwoLineInteraction(deleteStartWall.StartingPoint.ToVector2(), deleteStartWall.EndingPoint.ToVector2(), deleteEndWall.StartingPoint.ToVector2(), deleteEndWall.EndingPoint.ToVector2());
                    GaiaPoint newgaiaPoint = GaiaPoint.CreatePoint(Result.DataContext, new Vector3(newPoint.x, 0, newPoint.y));
                    // The new corner is inserted after whichever outer wall's start has the
                    // smaller Sequence, that is, the one earlier in the chain.
                    if (deleteStartWall.StartingPoint.Sequence > deleteEndWall.StartingPoint.Sequence)
                    {
                        Result.DataContext.InsertPoint(deleteEndWall.StartingPoint, newgaiaPoint);
                    }
                    else
                    {
                        Result.DataContext.InsertPoint(deleteStartWall.StartingPoint, newgaiaPoint);
                    }
                    GaiaPoint startPoint = deleteStartWall.StartingPoint;
                    GaiaPoint endPoint = deleteEndWall.EndingPoint;
                    // Two walls, outer start→corner and corner→outer end, replace the four walls
                    // around the column.
                    GaiaWall firstWall = GaiaWall.CreateWall(startPoint, newgaiaPoint);
                    firstWall.AddToRoom(room);
                    Result.DataContext.InsertWall(deleteStartWall, firstWall);
                    GaiaWall endWall = GaiaWall.CreateWall(newgaiaPoint, endPoint);
                    endWall.AddToRoom(room);
                    Result.DataContext.InsertWall(firstWall, endWall);
                    wallMarks = deleteStartWall.GetRoomWallMarks();
                    for (int i = wallMarks.Count - 1; i >= 0; i--)
                    {
                        WallMark t = wallMarks[i];
                        if (t.GUID == mask.GUID)
                            continue;
                        deleteWallMarkGUIDs.Add(t.GUID);
                        t.Delete();
                    }
                    // Each removed wall's end point is deleted with it: start-side wall, width
                    // wall, column wall. The end-side wall is deleted without its end, which is
                    // the kept outer point.
                    Result.DataContext.DeletePoint(deleteStartWall.EndingPoint);
                    deleteWallGUIDs.Add(deleteStartWall.GUID);
                    deleteStartWall.Delete();

                    wallMarks = relationWall.GetRoomWallMarks();
                    for (int i = wallMarks.Count - 1; i >= 0; i--)
                    {
                        WallMark t = wallMarks[i];
                        if (t.GUID == mask.GUID)
                            continue;
                        deleteWallMarkGUIDs.Add(t.GUID);
                        t.Delete();
                    }
                    Result.DataContext.DeletePoint(relationWall.EndingPoint);
                    deleteWallGUIDs.Add(relationWall.GUID);
                    relationWall.Delete();

                    wallMarks = mask.Wall.GetRoomWallMarks();
                    for (int i = wallMarks.Count - 1; i >= 0; i--)
                    {
                        WallMark t = wallMarks[i];
                        if (t.GUID == mask.GUID)
                            continue;
                        deleteWallMarkGUIDs.Add(t.GUID);
                        t.Delete();
                    }
                    Result.DataContext.DeletePoint(mask.Wall.EndingPoint);
                    deleteWallGUIDs.Add(mask.Wall.GUID);
                    mask.Wall.Delete();

                    wallMarks = deleteEndWall.GetRoomWallMarks();
                    for (int i = wallMarks.Count - 1; i >= 0; i--)
                    {
                        WallMark t = wallMarks[i];
                        if (t.GUID == mask.GUID)
                            continue;
                        deleteWallMarkGUIDs.Add(t.GUID);
                        t.Delete();
                    }
                    deleteWallGUIDs.Add(deleteEndWall.GUID);
                    deleteEndWall.Delete();

                    Result.DataContext.RefreshAllPointsSequence();
                }
            }
        }


        /// <summary>
        /// 在改变房间的时候，会删除墙分割墙，返回的就是改换后的墙。
        /// </summary>
        private GaiaWall DeleteDoubleFaceAttachmentOrWallMarkSplitWall(GaiaWall curWall, out List<String> deleteWallGUIDs, out List<String> deleteRoomGUIDs, out List<String> deleteWallMarkGUIDs)
        {
            GaiaWall lastWall = curWall.GetLastWall();
            GaiaWall nextWall = curWall.GetNextWall();
            deleteWallGUIDs = new List<string>();
            deleteRoomGUIDs = new List<string>();
            deleteWallMarkGUIDs = new List<string>();
            deleteWallGUIDs.Add(curWall.GUID);
            deleteRoomGUIDs.Add(curWall.Room.GUID);

            GaiaPoint curDoorStart = curWall.StartingPoint;
            GaiaPoint curDoorEnd = curWall.EndingPoint;
            GaiaPoint lastStart = curDoorStart.GetLastPoint();
            GaiaPoint nextEnd = curDoorEnd.GetNextPoint();

            //检测前一后一级判断是否有三点在一线上
            bool isUselast = false;
            // The previous point, curWall's start and curWall's end being on one line means the
            // previous wall continues curWall.
            if (Vector3Extensions.ThreePointInLine(lastStart.ToVector2(), curDoorStart.ToVector2(), curDoorEnd.ToVector2()))
            {
                isUselast = true;
            }

            bool isUseNext = false;
            if (Vector3Extensions.ThreePointInLine(curDoorStart.ToVector2(), curDoorEnd.ToVector2(), nextEnd.ToVector2()))
            {
                isUseNext = true;
            }

            GaiaWall tepWall = null;
            if (isUselast && isUseNext)
            {
                // Both sides collinear: one wall spans from the previous point to the next point,
                // and both interior points are removed.
                tepWall = GaiaWall.CreateWall(lastStart, nextEnd);

                Result.DataContext.DeletePoint(curDoorStart); curDoorStart = null;
                Result.DataContext.DeletePoint(curDoorEnd); curDoorEnd = null;
            }
            else if (isUselast)
            {
                tepWall = GaiaWall.CreateWall(lastStart, curDoorEnd);

                Result.DataContext.DeletePoint(curDoorStart); curDoorStart = null;

            }
            else if (isUseNext)
            {
                tepWall = GaiaWall.CreateWall(curDoorStart, nextEnd);

                Result.DataContext.DeletePoint(curDoorEnd); curDoorEnd = null;
            }
            else
            {
                tepWall = curWall;
            }

            // The replacement is inserted after curWall while curWall still exists, so it takes
            // curWall's place in the chain.
            if (tepWall != curWall)
            {
                tepWall.AddToRoom(curWall.Room);
                Result.DataContext.InsertWall(curWall, tepWall);
            }
            Result.DataContext.RefreshAllPointsSequence();
            // curWall is deleted only when a merge happened. Its marks are deleted rather than
            // moved to the replacement.
            if (isUselast || isUseNext)
            {
                List<WallMark> wallMarks = curWall.GetRoomWallMarks();
                for (int i = wallMarks.Count - 1; i >= 0; i--)
                {
                    WallMark _mmark = wallMarks[i];
                    deleteWallMarkGUIDs.Add(_mmark.GUID);
                    _mmark.Delete();
                }
                curWall.Delete();
                curWall = null;
            }

            if (isUselast)
            {
                deleteWallGUIDs.Add(lastWall.GUID);
                List<WallMark> wallMarks = lastWall.GetRoomWallMarks();
                for (int i = wallMarks.Count - 1; i >= 0; i--)
                {
                    WallMark _mmark = wallMarks[i];
                    deleteWallMarkGUIDs.Add(_mmark.GUID);
                    _mmark.Delete();
                }
                lastWall.Delete();
                lastWall = null;

            }
            if (isUseNext)
            {
                deleteWallGUIDs.Add(nextWall.GUID);
                List<WallMark> wallMarks = nextWall.GetRoomWallMarks();
                for (int i = wallMarks.Count - 1; i >= 0; i--)
                {
                    WallMark _mmark = wallMarks[i];
                    deleteWallMarkGUIDs.Add(_mmark.GUID);
                    _mmark.Delete();
                }
                nextWall.Delete();
                nextWall = null;
            }
            return tepWall;
        }

        #region 散列的墙门的方法

        /// <summary>
        /// 添加门
        /// </summary>
        public ManagerDoubleFaceAttachment AddDoubleFaceAttachment(GaiaWall wall, AttachmentType doubleFaceAttachmentType, Specification3 specification, int offsetOfStartingPoint, int heightFromGround, bool isFace)
        {
            // Rejects a wall that already carries a column or flue, then splits the wall and
            // attaches a new opening on the requested side.
            ManagerDoubleFaceAttachment result = new ManagerDoubleFaceAttachment();
            SafeCall(result, () =>
            {
                if (wall.wallHaveWallColumn())
                {
                    throw new DrawingEngineeException("该墙面已经有墙柱或烟道,不能添加门、窗、垭口。");
                }
                createDoublefaceAttachmentOneWall(wall, doubleFaceAttachmentType, specification, offsetOfStartingPoint, heightFromGround, isFace, result);
            });
            return result;
        }

        /// <summary>
        /// Creates the opening and records the original wall's GUID as deleted. If the opening does
        /// not fit, it shrinks to the wall. The wall is then split so that a segment exactly the
        /// opening's length exists, and the requested side is attached at that segment's middle.
        /// </summary>
        private void createDoublefaceAttachmentOneWall(GaiaWall wall, AttachmentType doubleFaceAttachmentType, Specification3 specification, int offsetOfStartingPoint, int heightFromGround, bool isFace, ManagerDoubleFaceAttachment result)
        {
            DoubleFaceAttachment door = DoubleFaceAttachment.CreateAttachment(wall.DataContext, doubleFaceAttachmentType, specification, heightFromGround, false, false, false, null);
            // The display spec is set to the same object as the real spec.
            door.UpdUpdateSpecificationAndHeightFromGroundate(specification, heightFromGround, false, specification);
            // The original wall is reported as deleted even when the split returns it unchanged
            // because it already matched the length.
            result.deleteWallGUIDs.Add(wall.GUID);
            Vector2 wallStartPoint = new Vector2(wall.StartingPoint.X, wall.StartingPoint.Z);
            Vector2 wallEndPoint = new Vector2(wall.EndingPoint.X, wall.EndingPoint.Z);
            // When the wall is no longer than the opening, the shrunk length is written into
            // specification and the opening is centred. Example: a wall of 75.6 with an opening of
            // 90 gives Length 75 and offset 37.
            if (Vector2.Distance(wallStartPoint, wallEndPoint) <= specification.Length)
            {
                specification.Length = Mathf.FloorToInt(Vector2.Distance(wallStartPoint, wallEndPoint));
                offsetOfStartingPoint = specification.Length / 2;
            }
            //获取分隔墙体
            List<string> deleteWallMarkGUIDs;
            GaiaWall coveredDoorWall = AddDoubleFaceAttachmentOrWallMarkSplitWall(wall, specification, offsetOfStartingPoint, out deleteWallMarkGUIDs, false);
            // Union merges these GUIDs into the existing list without duplicates.
            result.deleteWallMarkGUIDs = result.deleteWallMarkGUIDs.Union(deleteWallMarkGUIDs).ToList();
            //activeWall为新分裂的需要增加door的道
            if (isFace)
                door.AttachToFaceWall(coveredDoorWall, specification.Length / 2);
            else
                door.AttachToBackWall(coveredDoorWall, specification.Length / 2);
            result.AffactedWalls.Add(coveredDoorWall);
            result.Attachment = door;
        }


        /// <summary>
        /// Adds an L-shaped window around a corner point. Both walls meeting at `point` must be
        /// free of columns, flues and openings before createDoubleFaceAttachmentLWinData builds it.
        /// </summary>
        public ManagerDoubleFaceAttachment AddDoubleFaceAttachmentLWin(GaiaPoint point, Specification3 LWinA_Specification, Specification3 LWinB_Specification, int heightFromGround)
        {
            ManagerDoubleFaceAttachment result = new ManagerDoubleFaceAttachment();
            SafeCall(result, () =>
            {
                if (point.GetStartPointWall().wallHaveWallColumnOrDoubleFaceAttachment() || point.GetEndPointWall().wallHaveWallColumnOrDoubleFaceAttachment())
                {
                    throw new DrawingEngineeException("该墙面已经有墙柱、烟道、门、窗、垭口。");
                }
                createDoubleFaceAttachmentLWinData(point, LWinA_Specification, LWinB_Specification, heightFromGround, result);
            });
            return result;
        }

        /// <summary>
        /// Splits the wall ending at the corner so its last LWinA length is a separate segment, and
        /// the wall starting at the corner so its first LWinB length is one, using L-window mode so
        /// no zero-length pieces appear at the corner. Only the A segment gets the window attached,
        /// on its face side at the middle. GUIDs are added without duplicates, because
        /// DragDoubleFaceAttachment may have filled the result already.
        /// </summary>
        private void createDoubleFaceAttachmentLWinData(GaiaPoint point, Specification3 LWinA_Specification, Specification3 LWinB_Specification, int heightFromGround, ManagerDoubleFaceAttachment result)
        {
            DoubleFaceAttachment LWindow = DoubleFaceAttachment.CreateAttachmentLWin(point.DataContext, LWinA_Specification, LWinB_Specification, heightFromGround);
            GaiaWall endPointWall = point.GetEndPointWall();
            GaiaWall startPointWall = point.GetStartPointWall();
            if (!result.deleteWallGUIDs.Contains(endPointWall.GUID))
            {
                result.deleteWallGUIDs.Add(endPointWall.GUID);
            }
            if (!result.deleteWallGUIDs.Contains(startPointWall.GUID))
            {
                result.deleteWallGUIDs.Add(startPointWall.GUID);
            }
            // Centre for part A sits 1 unit past the last valid centre, at real length − Length/2
            // + 1 from the start, so the split's end clamp fires. Example: wall 300 with Length 80
            // gives 261; 261+40 > 300 clamps it to 260, and no piece is created at the corner.
            Vector2 BENPoint = Vector2.MoveTowards(endPointWall.StartingPoint.ToVector2(), endPointWall.EndingPoint.ToVector2(), endPointWall.GetWallRealDistance() - LWinA_Specification.Length / 2 + 1);
            int offsetOfStartingPoint = Mathf.FloorToInt(Vector2.Distance(endPointWall.StartingPoint.ToVector2(), BENPoint));

            //获取分隔墙体
            List<string> deleteWallMarkGUIDs;
            GaiaWall coveredDoorWall = AddDoubleFaceAttachmentOrWallMarkSplitWall(endPointWall, LWinA_Specification, offsetOfStartingPoint, out deleteWallMarkGUIDs, true);


            List<string> deleteWallMarkGUIDs2;
            // Offset Length/2 − 1 is just below the start clamp, so the split snaps it to Length/2
            // and creates no piece at the corner.
            GaiaWall coveredDoorWall2 = AddDoubleFaceAttachmentOrWallMarkSplitWall(startPointWall, LWinB_Specification, LWinB_Specification.Length / 2 - 1, out deleteWallMarkGUIDs2, true);

            List<string> deleteWallMarkGUIDsL = deleteWallMarkGUIDs.Union(deleteWallMarkGUIDs2).ToList();
            result.deleteWallMarkGUIDs = result.deleteWallMarkGUIDs.Union(deleteWallMarkGUIDsL).ToList();
            //activeWall为新分裂的需要增加door的道
            LWindow.AttachToFaceWall(coveredDoorWall, LWinA_Specification.Length / 2);
            if (!result.AffactedWalls.Contains(coveredDoorWall))
            {
                result.AffactedWalls.Add(coveredDoorWall);
            }
            if (!result.AffactedWalls.Contains(coveredDoorWall2))
            {
                result.AffactedWalls.Add(coveredDoorWall2);
            }

            result.Attachment = LWindow;
        }


        /// <summary>
        /// 添加门
        /// </summary>
        public ManagerDoubleFaceAttachment AddDoubleFaceAttachment(GaiaWall facewall, GaiaWall backWall, AttachmentType doubleFaceAttachmentType, Specification3 specification, int offsetOfFaceWallStartingPoint, int offsetOffBackWallSartingPoint, int heightFromGround)
        {
            // The two-sided variant requires both walls to be free of columns and flues.
            ManagerDoubleFaceAttachment result = new ManagerDoubleFaceAttachment();
            SafeCall(result, () =>
            {
                if (facewall.wallHaveWallColumn())
                {
                    throw new DrawingEngineeException("该墙面已经有墙柱或烟道,不能添加门、窗、垭口。");
                }
                if (backWall.wallHaveWallColumn())
                {
                    throw new DrawingEngineeException("该墙面已经有墙柱或烟道,不能添加门、窗、垭口。");
                }
                createDoublefaceAttachmentTwoWall(facewall, backWall, doubleFaceAttachmentType, specification, offsetOfFaceWallStartingPoint, offsetOffBackWallSartingPoint, heightFromGround, result);
            });
            return result;
        }

        /// <summary>
        /// Builds an opening through two facing walls. It fits the length to both walls, derives
        /// the other wall's offset by perpendicular projection, splits each wall, and attaches the
        /// face and back sides to the two middle segments.
        /// </summary>
        private void createDoublefaceAttachmentTwoWall(GaiaWall facewall, GaiaWall backWall, AttachmentType doubleFaceAttachmentType, Specification3 specification, int offsetOfFaceWallStartingPoint, int offsetOffBackWallSartingPoint, int heightFromGround, ManagerDoubleFaceAttachment result)
        {
            result.deleteWallGUIDs.Add(facewall.GUID);
            result.deleteWallGUIDs.Add(backWall.GUID);
            DoubleFaceAttachment door = DoubleFaceAttachment.CreateAttachment(facewall.DataContext, doubleFaceAttachmentType, specification, heightFromGround, false, false, false, null);
            door.UpdUpdateSpecificationAndHeightFromGroundate(specification, heightFromGround, false, specification);
            //门的长度是否超过相对墙的长度
            Vector2 facePoint = new Vector2(facewall.StartingPoint.X, facewall.StartingPoint.Z);
            Vector2 faceEndPoint = new Vector2(facewall.EndingPoint.X, facewall.EndingPoint.Z);
            Vector2 backPoint = new Vector2(backWall.StartingPoint.X, backWall.StartingPoint.Z);
            Vector2 backEndPoint = new Vector2(backWall.EndingPoint.X, backWall.EndingPoint.Z);
            // If the opening is longer than either wall, it shrinks to the shorter wall's floored
            // length and is centred on that wall. The other wall's offset is the floored distance
            // to the projected centre. Example: face 200, back 70, Length 90 gives Length 70 and
            // back offset 35.
            if (specification.Length > Vector2.Distance(facePoint, faceEndPoint) || specification.Length > Vector2.Distance(backPoint, backEndPoint))
            {
                if (Vector2.Distance(facePoint, faceEndPoint) > Vector2.Distance(backPoint, backEndPoint))
                {
                    specification.Length = Mathf.FloorToInt(Vector2.Distance(backPoint, backEndPoint));
                    offsetOffBackWallSartingPoint = specification.Length / 2;
                    Vector2 tempDoorPoint = Vector2.MoveTowards(backPoint, backEndPoint, offsetOffBackWallSartingPoint);
                    VerticalResult ress = Vector3Extensions.GetVerticalResult(new Vector3(tempDoorPoint.x, 0, tempDoorPoint.y), new Vector3(facePoint.x, 0, facePoint.y), new Vector3(faceEndPoint.x, 0, faceEndPoint.y));
                    offsetOfFaceWallStartingPoint = Mathf.FloorToInt(Vector2.Distance(new Vector2(ress.VerticalPoint.x, ress.VerticalPoint.z), facePoint));
                }
                else
                {
                    specification.Length = Mathf.FloorToInt(Vector2.Distance(facePoint, faceEndPoint));
                    offsetOfFaceWallStartingPoint = specification.Length / 2;
                    Vector2 tempDoorPoint = Vector2.MoveTowards(facePoint, faceEndPoint, offsetOfFaceWallStartingPoint);
                    VerticalResult ress = Vector3Extensions.GetVerticalResult(new Vector3(tempDoorPoint.x, 0, tempDoorPoint.y), new Vector3(backPoint.x, 0, backPoint.y), new Vector3(backEndPoint.x, 0, backEndPoint.y));
                    offsetOffBackWallSartingPoint = Mathf.FloorToInt(Vector2.Distance(new Vector2(ress.VerticalPoint.x, ress.VerticalPoint.z), backPoint));
                }
            }
            else
            {
                // When the opening fits both walls, the back offset argument is overwritten by the
                // floored distance from the back wall's start to the foot of the face position.
                Vector2 tempDoorPoint = Vector2.MoveTowards(facePoint, faceEndPoint, offsetOfFaceWallStartingPoint);
                VerticalResult ress = Vector3Extensions.GetVerticalResult(new Vector3(tempDoorPoint.x, 0, tempDoorPoint.y), new Vector3(backPoint.x, 0, backPoint.y), new Vector3(backEndPoint.x, 0, backEndPoint.y));
                offsetOffBackWallSartingPoint = Mathf.FloorToInt(Vector2.Distance(new Vector2(ress.VerticalPoint.x, ress.VerticalPoint.z), backPoint));
            }
            //获取分隔墙体
            List<string> deleteWallMarkGUIDs;
            // The face wall is split and attached first, then the back wall, both with the same,
            // possibly shrunk, specification.
            GaiaWall coveredDoorWall = AddDoubleFaceAttachmentOrWallMarkSplitWall(facewall, specification, offsetOfFaceWallStartingPoint, out deleteWallMarkGUIDs, false);
            //activeWall为新分裂的需要增加door的道
            door.AttachToFaceWall(coveredDoorWall, specification.Length / 2);
            result.AffactedWalls.Add(coveredDoorWall);
            List<string> deleteWallMarkGUIDs2;
            GaiaWall coveredDoorWall2 = AddDoubleFaceAttachmentOrWallMarkSplitWall(backWall, specification, offsetOffBackWallSartingPoint, out deleteWallMarkGUIDs2, false);
            result.deleteWallMarkGUIDs = result.deleteWallMarkGUIDs.Union(deleteWallMarkGUIDs).Union(deleteWallMarkGUIDs2).ToList();
            door.AttachToBackWall(coveredDoorWall2, specification.Length / 2);
            result.AffactedWalls.Add(coveredDoorWall2);
            result.Attachment = door;
        }


        /// <summary>
        /// 更改门的方位和偏移量
        /// </summary>
        public CommonActionResult UpdateDoubleFaceAttachmentOffsetOfStartingPoint(DoubleFaceAttachment attachment, int offsetOfStartingPoint, bool isFace)
        {
            // Changes only the stored offset on the chosen side. Walls are neither split nor moved
            // here.
            CommonActionResult result = new CommonActionResult();
            SafeCall(result, () =>
            {
                if (isFace)
                    attachment.UpdateOffsetOfFaceWallStartingPoint(offsetOfStartingPoint);
                else
                    attachment.UpdateOffsetOfBackWallStartingPoint(offsetOfStartingPoint);
            });
            return result;
        }

        /// <summary>
        /// 更改门的长宽
        /// </summary>
        public ManagerDoubleFaceAttachment UpdateDoubleFaceAttachmentSpeication(DoubleFaceAttachment attachment, Specification3 specification, int? heightFromGround, bool mirrorX, bool mirrorZ, Specification3 displaySpecification)
        {
            // Resizing an opening also resizes the wall segment it occupies. After spec, height
            // and mirroring are updated, the attached wall is set to the new length, with its
            // display value from displaySpecification, and the cascade moves linked rooms. Flags
            // are reset first, so refreshRoomGUIDs covers only this edit.
            SetAllAttachmentRoomNeedChangeAndAllRoomIsChanged();

            ManagerDoubleFaceAttachment result = new ManagerDoubleFaceAttachment();
            SafeCall(result, () =>
            {

                if (IsCallingLogRequired)
                {
                    StringBuilder strBinaryupdateAttachment = new StringBuilder();
                    strBinaryupdateAttachment.AppendLine(" var attachment =this.Result.DataContext.GetDoubleFaceAttachment(\"" + attachment.GUID + "\");");
                    strBinaryupdateAttachment.AppendLine(" var specification = new AttachmentSpecification{\r\n                                Length =" + specification.Length + ",\r\n                                Width = " + specification.Width + ",\r\n                                Height = " + specification.Height + "};");

                    strBinaryupdateAttachment.AppendLine(" int? heightFromGround = null;");
                    if (heightFromGround.HasValue)
                        strBinaryupdateAttachment.AppendLine("heightFromGround=" + heightFromGround.Value + ";");
                    strBinaryupdateAttachment.AppendLine("objDrawingEnginee.UpdateDoubleFaceAttachmentSpeication(attachment,specification,offsetOfStartingPoint,heightFromGround);");
                    WriteAPILog(strBinaryupdateAttachment.ToString());
                }

                attachment.UpdUpdateSpecificationAndHeightFromGroundate(specification, heightFromGround, true, displaySpecification);
                attachment.UpdateMirror(mirrorX, mirrorZ);
                result.Attachment = attachment;
                // Only one side is resized directly, with the back wall preferred when both sides
                // exist.
                if (!string.IsNullOrEmpty(attachment.AttachedWallBackGUID))
                {
                    // Half the new length keeps the opening centred on its segment; for example,
                    // Length 90 gives offset 45.
                    attachment.UpdateOffsetOfBackWallStartingPoint(specification.Length / 2);
                    GaiaWall backWall = Result.DataContext.GetWall(attachment.AttachedWallBackGUID);
                    // translationRoom is false, so only the walls the manager changed cascade, not
                    // the whole room.
                    ChangedDoubleFaceAttachmentOrWallMarkSetWallSize(backWall.Room, backWall, specification.Length, displaySpecification.Length, false, true);
                    result.AffactedWalls.Add(backWall);
                }
                else if (!string.IsNullOrEmpty(attachment.AttachedWallFaceGUID))
                {
                    attachment.UpdateOffsetOfFaceWallStartingPoint(specification.Length / 2);
                    GaiaWall faceWall = Result.DataContext.GetWall(attachment.AttachedWallFaceGUID);
                    ChangedDoubleFaceAttachmentOrWallMarkSetWallSize(faceWall.Room, faceWall, specification.Length, displaySpecification.Length, false, true);
                    result.AffactedWalls.Add(faceWall);
                }
                result.refreshRoomGUIDs = getRefreshRoomGUIDs();
            });
            return result;
        }

        /// <summary>
        /// 拖动门结束之后更改门的长宽
        /// </summary>
        public ManagerDoubleFaceAttachment DragEndUpdateDoubleFaceattachmentSpeication(DoubleFaceAttachment attachment, Specification3 specification, Specification3 displaySpecification, bool moveToLeft)
        {
            ManagerDoubleFaceAttachment result = new ManagerDoubleFaceAttachment();
            SafeCall(result, () =>
            {
                // The length before the update, kept so that the difference can be handed to the
                // neighbouring wall. When the opening shrinks by d, the previous wall grows by d.
                int _length = attachment.Specification.Length;
                attachment.UpdUpdateSpecificationAndHeightFromGroundate(specification, attachment.HeightFromGround, true, displaySpecification);
                result.Attachment = attachment;

                //特殊处理
                if (moveToLeft)
                {//向左移
                    // Move-left case, back side: the back segment's previous wall absorbs the
                    // length difference. The set-state flags of both walls are read before the
                    // resize, and a wall that was not set is switched back afterwards.
                    if (!string.IsNullOrEmpty(attachment.AttachedWallBackGUID))
                    {
                        attachment.UpdateOffsetOfBackWallStartingPoint(specification.Length / 2);
                        GaiaWall curWall = Result.DataContext.GetWall(attachment.AttachedWallBackGUID);
                        GaiaWall lastWall = curWall.GetLastWall();
                        // These flags are read before the resize because the resize runs with
                        // isUserSet true.
                        bool lastIsSet = lastWall.isSetted;
                        bool curWallIsSet = curWall.isSetted;
                        // Example: a previous wall of 120.3, old length 90, new 70 gives
                        // ceil(140.3) = 141, displayed as 1410.
                        int _lastlinetoflue = Mathf.CeilToInt(lastWall.GetWallRealDistance() + (_length - specification.Length));
                        ChangedDoubleFaceAttachmentOrWallMarkSetWallSize(lastWall.Room, lastWall, _lastlinetoflue, _lastlinetoflue * 10, false, true);
                        result.AffactedWalls.Add(lastWall);

                        //设置值
                        if (!lastIsSet)
                        {
                            lastWall.setWallDisplayDistanceToFalse();
                        }
                        if (!curWallIsSet)
                        {
                            curWall.setWallDisplayDistanceToFalse();
                        }
                    }

                    // In the move-left case the face side is resized directly to the new length,
                    // not through its previous wall, and its display is set to Length×10.
                    if (!string.IsNullOrEmpty(attachment.AttachedWallFaceGUID))
                    {
                        attachment.UpdateOffsetOfFaceWallStartingPoint(specification.Length / 2);
                        GaiaWall faceWall = Result.DataContext.GetWall(attachment.AttachedWallFaceGUID);
                        bool faceWallIsSet = faceWall.isSetted;
                        ChangedDoubleFaceAttachmentOrWallMarkSetWallSize(faceWall.Room, faceWall, specification.Length, specification.Length * 10, false, true);
                        result.AffactedWalls.Add(faceWall);


                        faceWall.setWallDisplayDistance(specification.Length * 10, true);

                        //设置值
                        if (!faceWallIsSet)
                        {
                            faceWall.setWallDisplayDistanceToFalse();
                        }
                    }

                    // The back wall's display distance is then set again to the new length×10.
                    if (!string.IsNullOrEmpty(attachment.AttachedWallBackGUID))
                    {
                        attachment.UpdateOffsetOfBackWallStartingPoint(specification.Length / 2);
                        GaiaWall backWall = Result.DataContext.GetWall(attachment.AttachedWallBackGUID);
                        backWall.setWallDisplayDistance(specification.Length * 10, true);
                    }
                }
                else
                {//向右移
                    // The move-right case swaps roles: the face side's previous wall takes the
                    // difference, and the back side is resized directly.
                    if (!string.IsNullOrEmpty(attachment.AttachedWallFaceGUID))
                    {
                        attachment.UpdateOffsetOfFaceWallStartingPoint(specification.Length / 2);
                        GaiaWall curWall = Result.DataContext.GetWall(attachment.AttachedWallFaceGUID);
                        GaiaWall lastWall = curWall.GetLastWall();
                        bool lastIsSet = lastWall.isSetted;
                        bool curWallIsSet = curWall.isSetted;
                        int _lastlinetoflue = Mathf.CeilToInt(lastWall.GetWallRealDistance() + (_length - specification.Length));
                        ChangedDoubleFaceAttachmentOrWallMarkSetWallSize(lastWall.Room, lastWall, _lastlinetoflue, _lastlinetoflue * 10, false, true);
                        result.AffactedWalls.Add(lastWall);

                        //设置值
                        if (!lastIsSet)
                        {
                            lastWall.setWallDisplayDistanceToFalse();
                        }
                        if (!curWallIsSet)
                        {
                            curWall.setWallDisplayDistanceToFalse();
                        }
                    }

                    if (!string.IsNullOrEmpty(attachment.AttachedWallBackGUID))
                    {
                        attachment.UpdateOffsetOfBackWallStartingPoint(specification.Length / 2);
                        GaiaWall backWall = Result.DataContext.GetWall(attachment.AttachedWallBackGUID);
                        bool backWallIsSet = backWall.isSetted;
                        ChangedDoubleFaceAttachmentOrWallMarkSetWallSize(backWall.Room, backWall, specification.Length, specification.Length * 10, false, true);
                        result.AffactedWalls.Add(backWall);


                        backWall.setWallDisplayDistance(specification.Length * 10, true);

                        //设置值
                        if (!backWallIsSet)
                        {
                            backWall.setWallDisplayDistanceToFalse();
                        }
                    }

                    if (!string.IsNullOrEmpty(attachment.AttachedWallFaceGUID))
                    {
                        attachment.UpdateOffsetOfFaceWallStartingPoint(specification.Length / 2);
                        GaiaWall faceWall = Result.DataContext.GetWall(attachment.AttachedWallFaceGUID);
                        faceWall.setWallDisplayDistance(specification.Length * 10, true);
                    }
                }
                result.refreshRoomGUIDs = getRefreshRoomGUIDs();
            });
            return result;
        }

        /// <summary>
        /// 更改长宽
        /// </summary>
        public ManagerDoubleFaceAttachment UpdateDoubleFaceAttachmentLWinSpeication(DoubleFaceAttachment attachment, Specification3 Aspecification, Specification3 Bspecification, int? heightFromGround, Specification3 AdisplaySpecification, Specification3 BdisplaySpecification)
        {
            // L-window resize: part A sets the face wall's length, and part B sets the wall that
            // starts at the face wall's end, which is the other leg beyond the corner.
            SetAllAttachmentRoomNeedChangeAndAllRoomIsChanged();

            ManagerDoubleFaceAttachment result = new ManagerDoubleFaceAttachment();
            SafeCall(result, () =>
            {
                attachment.UpdUpdateLWinSpecificationAndHeightFromGroundate(Aspecification, heightFromGround, AdisplaySpecification, Bspecification, BdisplaySpecification);
                result.Attachment = attachment;

                attachment.UpdateOffsetOfFaceWallStartingPoint(Aspecification.Length / 2);
                GaiaWall faceWall = Result.DataContext.GetWall(attachment.AttachedWallFaceGUID);
                ChangedDoubleFaceAttachmentOrWallMarkSetWallSize(faceWall.Room, faceWall, Aspecification.Length, AdisplaySpecification.Length, false, true);
                result.AffactedWalls.Add(faceWall);

                GaiaWall nextWall = faceWall.EndingPoint.GetStartPointWall();
                ChangedDoubleFaceAttachmentOrWallMarkSetWallSize(nextWall.Room, nextWall, Bspecification.Length, BdisplaySpecification.Length, false, true);
                result.AffactedWalls.Add(nextWall);
                result.refreshRoomGUIDs = getRefreshRoomGUIDs();
            });
            return result;
        }

        /// <summary>
        /// 拖动结束之后设置L窗户的值
        /// </summary>
        public ManagerDoubleFaceAttachment DragEndUpdateDoubleFaceattachmentLWinSpeication(DoubleFaceAttachment attachment, Specification3 specification, Specification3 displaySpecification, bool moveToLeft)
        {
            ManagerDoubleFaceAttachment result = new ManagerDoubleFaceAttachment();
            SafeCall(result, () =>
            {

                // moveToLeft picks the dragged leg: true updates part A and false updates part B,
                // keeping the other part's spec. _orgLength is that leg's length before the
                // update.
                int _orgLength = 0;
                if (moveToLeft)
                {
                    _orgLength = attachment.Specification.Length;
                    attachment.UpdUpdateLWinSpecificationAndHeightFromGroundate(specification, attachment.HeightFromGround, displaySpecification, attachment.LWinBSpecification, attachment.LWinBDisplaySpecification);
                }
                else
                {
                    _orgLength = attachment.LWinBSpecification.Length;
                    attachment.UpdUpdateLWinSpecificationAndHeightFromGroundate(attachment.Specification, attachment.HeightFromGround, attachment.displaySpecification, specification, displaySpecification);
                }

                result.Attachment = attachment;
                if (moveToLeft)
                {
                    //公建设置成显示
                    GaiaWall curWall = Result.DataContext.GetWall(attachment.AttachedWallFaceGUID);
                    // When part A shrinks by d, the wall before the face wall grows by ceil(d),
                    // and the face wall is set to the new A length.
                    int subLLength = _orgLength - specification.Length;
                    GaiaWall lastWall = curWall.GetLastWall();
                    bool lastWallIsSet = lastWall.isSetted;
                    bool curWallIsSet = curWall.isSetted;
                    int _lastlinetoflue = Mathf.CeilToInt(lastWall.GetWallRealDistance() + subLLength);
                    ChangedDoubleFaceAttachmentOrWallMarkSetWallSize(lastWall.Room, lastWall, _lastlinetoflue, _lastlinetoflue * 10, false, true);
                    result.AffactedWalls.Add(lastWall);
                    attachment.UpdateOffsetOfFaceWallStartingPoint(specification.Length / 2);
                    ChangedDoubleFaceAttachmentOrWallMarkSetWallSize(curWall.Room, curWall, specification.Length, displaySpecification.Length, false, true);
                    result.AffactedWalls.Add(curWall);

                    //设置值
                    if (!lastWallIsSet)
                    {
                        lastWall.setWallDisplayDistanceToFalse();
                    }
                    if (!curWallIsSet)
                    {
                        curWall.setWallDisplayDistanceToFalse();
                    }
                }
                else
                {
                    //公建设置成显示
                    GaiaWall curWall = Result.DataContext.GetWall(attachment.AttachedWallFaceGUID);
                    // In the part B case, lastWall is the B leg itself, and the wall after it
                    // absorbs the difference.
                    GaiaWall lastWall = curWall.EndingPoint.GetStartPointWall();
                    GaiaWall nextWall = lastWall.GetNextWall();
                    bool lastWallIsSet = lastWall.isSetted;
                    bool nextWallIsSet = nextWall.isSetted;
                    int subLWinLength = _orgLength - specification.Length;
                    int _nextlinetoflue = Mathf.CeilToInt(nextWall.GetWallRealDistance() + subLWinLength);
                    ChangedDoubleFaceAttachmentOrWallMarkSetWallSize(lastWall.Room, lastWall, specification.Length, displaySpecification.Length, false, true);
                    result.AffactedWalls.Add(lastWall);


                    ChangedDoubleFaceAttachmentOrWallMarkSetWallSize(nextWall.Room, nextWall, _nextlinetoflue, _nextlinetoflue * 10, false, true);
                    result.AffactedWalls.Add(nextWall);
                    //设置值
                    if (!lastWallIsSet)
                    {
                        lastWall.setWallDisplayDistanceToFalse();
                    }
                    if (!nextWallIsSet)
                    {
                        nextWall.setWallDisplayDistanceToFalse();
                    }
                }
                result.refreshRoomGUIDs = getRefreshRoomGUIDs();
            });
            return result;
        }


        /// <summary>
        /// 删除门
        /// </summary>
        public ManagerDoubleFaceAttachment DeleteDoubleFaceAttachment(DoubleFaceAttachment attachment)
        {
            // Removes an opening and re-merges the split walls on every side it was attached to.
            // The returned GUID lists are unions of both sides' deletions.
            ManagerDoubleFaceAttachment result = new ManagerDoubleFaceAttachment();
            SafeCall(result, () =>
            {
                List<String> deleteWallGUIDs = new List<string>();
                List<String> deleteRoomGUIDs = new List<string>();
                List<String> deleteWallMarkGUIDs = new List<string>();

                List<String> deleteWallGUIDs_2 = new List<string>();
                List<String> deleteRoomGUIDs_2 = new List<string>();
                List<String> deleteWallMarkGUIDs_2 = new List<string>();
                // An L-window's legs are both found from its face wall: the face wall, and the
                // wall that starts at the face wall's end.
                if (attachment.Type == AttachmentType.LBayWindow)
                {
                    GaiaWall endDoem = Result.DataContext.GetWall(attachment.AttachedWallFaceGUID);
                    GaiaWall startDoem = endDoem.EndingPoint.GetStartPointWall();
                    GaiaWall facewall = DeleteDoubleFaceAttachmentOrWallMarkSplitWall(endDoem, out deleteWallGUIDs, out deleteRoomGUIDs, out deleteWallMarkGUIDs);
                    result.AffactedWalls.Add(facewall);
                    GaiaWall backWall = DeleteDoubleFaceAttachmentOrWallMarkSplitWall(startDoem, out deleteWallGUIDs_2, out deleteRoomGUIDs_2, out deleteWallMarkGUIDs_2);
                    result.AffactedWalls.Add(backWall);
                }
                else
                {
                    if (!string.IsNullOrEmpty(attachment.AttachedWallFaceGUID))
                    {
                        GaiaWall faceWall = Result.DataContext.GetWall(attachment.AttachedWallFaceGUID);
                        GaiaWall tempFaceWall = DeleteDoubleFaceAttachmentOrWallMarkSplitWall(faceWall, out deleteWallGUIDs, out deleteRoomGUIDs, out deleteWallMarkGUIDs);
                        result.AffactedWalls.Add(tempFaceWall);
                    }

                    if (!string.IsNullOrEmpty(attachment.AttachedWallBackGUID))
                    {
                        GaiaWall backWall = Result.DataContext.GetWall(attachment.AttachedWallBackGUID);
                        GaiaWall tempBwckWall = DeleteDoubleFaceAttachmentOrWallMarkSplitWall(backWall, out deleteWallGUIDs_2, out deleteRoomGUIDs_2, out deleteWallMarkGUIDs_2);
                        result.AffactedWalls.Add(tempBwckWall);
                    }
                }

                result.deleteWallGUIDs = deleteWallGUIDs.Union(deleteWallGUIDs_2).ToList();
                result.deleteRoomGUIDs = deleteRoomGUIDs.Union(deleteRoomGUIDs_2).ToList();
                result.deleteWallMarkGUIDs = deleteWallMarkGUIDs.Union(deleteWallMarkGUIDs_2).ToList();
                // The attachment is deleted only after the walls around it have been merged.
                attachment.Delete();
                result.Attachment = attachment;
            });
            return result;
        }
        /// <summary>
        /// 移动门
        /// </summary>
        public ManagerDoubleFaceAttachment DragDoubleFaceAttachment(DoubleFaceAttachment attachment, GaiaPoint point, GaiaWall addFaceWall, GaiaWall addBackWall, int offsetOfFaceWallStartingPoint, int offsetOffBackWallSartingPoint)
        {
            // Moves an opening by deleting it and creating a new one. It copies the specs, merges
            // the walls around the old position, deletes the old attachment, then creates the
            // opening on addFaceWall/addBackWall, or around `point` for an L-window.
            ManagerDoubleFaceAttachment result = new ManagerDoubleFaceAttachment();
            SafeCall(result, () =>
            {
                AttachmentType doubleFaceAttachmentType = attachment.Type;
                // Specs are copied field by field before the attachment is deleted, so the new
                // opening does not share the old opening's spec objects.
                Specification3 specification = new Specification3 { Width = attachment.Specification.Width, Length = attachment.Specification.Length, Height = attachment.Specification.Height };
                Specification3 displaySpecification = new Specification3 { Width = attachment.displaySpecification.Width, Length = attachment.displaySpecification.Length, Height = attachment.displaySpecification.Height };
                Specification3 LWinB_specification = new Specification3 { Width = attachment.LWinBSpecification.Width, Length = attachment.LWinBSpecification.Length, Height = attachment.LWinBSpecification.Height };
                Specification3 LWinB_displaySpecification = new Specification3 { Width = attachment.LWinBDisplaySpecification.Width, Length = attachment.LWinBDisplaySpecification.Length, Height = attachment.LWinBDisplaySpecification.Height };
                // A missing height becomes 0 for the new opening.
                int heightFromGround = 0;
                if (attachment.HeightFromGround.HasValue)
                {
                    heightFromGround = attachment.HeightFromGround.Value;
                }
                Vector3 _needWallLocaiton = Vector3.zero;
                Vector3 _needWallLocaiton2 = Vector3.zero;
                String _faceWallGUID = null;
                String _backWallGUID = null;
                // Target positions are captured as world points before any merge, because merging
                // can delete and replace the target walls.
                if (addFaceWall != null)
                {
                    _faceWallGUID = addFaceWall.GUID;
                    _needWallLocaiton = Vector3.MoveTowards(addFaceWall.StartingPoint.ToVector3(), addFaceWall.EndingPoint.ToVector3(), offsetOfFaceWallStartingPoint);
                    if (addFaceWall.wallHaveWallColumn())
                    {
                        throw new DrawingEngineeException("该墙面已经有墙柱或烟道,不能添加门、窗、垭口。");
                    }
                }
                if (addBackWall != null)
                {
                    _backWallGUID = addBackWall.GUID;
                    _needWallLocaiton2 = Vector3.MoveTowards(addBackWall.StartingPoint.ToVector3(), addBackWall.EndingPoint.ToVector3(), offsetOffBackWallSartingPoint);
                    if (addBackWall.wallHaveWallColumn())
                    {
                        throw new DrawingEngineeException("该墙面已经有墙柱或烟道,不能添加门、窗、垭口。");
                    }
                }

                List<String> deleteWallGUIDs = new List<string>();
                List<String> deleteRoomGUIDs = new List<string>();
                List<String> deleteWallMarkGUIDs = new List<string>();
                List<String> deleteWallGUIDs_2 = new List<string>();
                List<String> deleteRoomGUIDs_2 = new List<string>();
                List<String> deleteWallMarkGUIDs_2 = new List<string>();
                GaiaWall tempAddFaceWall = addFaceWall;
                GaiaWall tempAddBackWall = addBackWall;
                if (attachment.Type == AttachmentType.LBayWindow)
                {
                    GaiaWall endDoem = Result.DataContext.GetWall(attachment.AttachedWallFaceGUID);
                    GaiaWall startDoem = endDoem.EndingPoint.GetStartPointWall();
                    GaiaWall facewall = DeleteDoubleFaceAttachmentOrWallMarkSplitWall(endDoem, out deleteWallGUIDs, out deleteRoomGUIDs, out deleteWallMarkGUIDs);
                    result.AffactedWalls.Add(facewall);
                    GaiaWall backWall = DeleteDoubleFaceAttachmentOrWallMarkSplitWall(startDoem, out deleteWallGUIDs_2, out deleteRoomGUIDs_2, out deleteWallMarkGUIDs_2);
                    result.AffactedWalls.Add(backWall);
                }
                else
                {
                    if (!string.IsNullOrEmpty(attachment.AttachedWallFaceGUID))
                    {
                        GaiaWall faceWall = Result.DataContext.GetWall(attachment.AttachedWallFaceGUID);
                        GaiaWall tempFaceWall = DeleteDoubleFaceAttachmentOrWallMarkSplitWall(faceWall, out deleteWallGUIDs, out deleteRoomGUIDs, out deleteWallMarkGUIDs);
                        result.AffactedWalls.Add(tempFaceWall);
                        // If the merge deleted the target face wall, the merged replacement takes
                        // its place, and the offset is recomputed from the saved point and rounded
                        // up. Example: a point 37.2 from the new start gives 38.
                        if (_faceWallGUID != null)
                        {
                            if (deleteWallGUIDs.Contains(_faceWallGUID))
                            {
                                tempAddFaceWall = tempFaceWall;
                                offsetOfFaceWallStartingPoint = Mathf.CeilToInt(Vector3.Distance(tempAddFaceWall.StartingPoint.ToVector3(), _needWallLocaiton));
                            }
                        }
                        // Same remapping when the target back wall was merged into the face-side
                        // replacement.
                        if (_backWallGUID != null)
                        {
                            if (deleteWallGUIDs.Contains(_backWallGUID))
                            {
                                tempAddBackWall = tempFaceWall;
                                offsetOffBackWallSartingPoint = Mathf.CeilToInt(Vector3.Distance(tempAddBackWall.StartingPoint.ToVector3(), _needWallLocaiton2));
                            }
                        }
                    }

                    if (!string.IsNullOrEmpty(attachment.AttachedWallBackGUID))
                    {
                        GaiaWall backWall = Result.DataContext.GetWall(attachment.AttachedWallBackGUID);
                        GaiaWall tempBackWall = DeleteDoubleFaceAttachmentOrWallMarkSplitWall(backWall, out deleteWallGUIDs_2, out deleteRoomGUIDs_2, out deleteWallMarkGUIDs_2);
                        result.AffactedWalls.Add(tempBackWall);
                        // The back-side merge can also swallow either target wall, so both remaps
                        // are repeated against its replacement.
                        if (_faceWallGUID != null)
                        {
                            if (deleteWallGUIDs_2.Contains(_faceWallGUID))
                            {
                                tempAddFaceWall = tempBackWall;
                                offsetOfFaceWallStartingPoint = Mathf.CeilToInt(Vector3.Distance(tempAddFaceWall.StartingPoint.ToVector3(), _needWallLocaiton));
                            }
                        }
                        if (_backWallGUID != null)
                        {
                            if (deleteWallGUIDs_2.Contains(_backWallGUID))
                            {
                                tempAddBackWall = tempBackWall;
                                offsetOffBackWallSartingPoint = Mathf.CeilToInt(Vector3.Distance(tempAddBackWall.StartingPoint.ToVector3(), _needWallLocaiton2));
                            }
                        }
                    }
                }
                result.deleteWallGUIDs = deleteWallGUIDs.Union(deleteWallGUIDs_2).ToList();
                result.deleteRoomGUIDs = deleteRoomGUIDs.Union(deleteRoomGUIDs_2).ToList();
                result.deleteWallMarkGUIDs = deleteWallMarkGUIDs.Union(deleteWallMarkGUIDs_2).ToList();
                attachment.Delete();

                // L-windows are recreated at `point`, and the wall arguments play no part in that.
                if (doubleFaceAttachmentType == AttachmentType.LBayWindow)//创建L形窗户
                {
                    createDoubleFaceAttachmentLWinData(point, specification, LWinB_specification, heightFromGround, result);
                }
                else//非L形窗户创建
                {
                    // With both target walls, a two-sided opening is created. Otherwise only one
                    // side is created, with the face wall taking priority.
                    if (tempAddBackWall != null && tempAddFaceWall != null)
                    {
                        createDoublefaceAttachmentTwoWall(tempAddFaceWall, tempAddBackWall, doubleFaceAttachmentType,
                            specification, offsetOfFaceWallStartingPoint, offsetOffBackWallSartingPoint, heightFromGround, result);
                    }
                    else
                    {
                        if (tempAddFaceWall != null)
                        {
                            createDoublefaceAttachmentOneWall(tempAddFaceWall, doubleFaceAttachmentType, specification, offsetOfFaceWallStartingPoint, heightFromGround, true, result);
                        }
                        else if (tempAddBackWall != null)
                        {
                            createDoublefaceAttachmentOneWall(tempAddBackWall, doubleFaceAttachmentType, specification, offsetOffBackWallSartingPoint, heightFromGround, false, result);
                        }
                    }
                }

            });
            return result;
        }


        #endregion

        #region "房间地标"

        /// <summary>
        /// 添加地标
        /// </summary>
        public ManagerRoomFloorMarkResult AddRoomFloorMark(GaiaRoom room, RoomFloorMarkType markType, Vector3 position, Specification3 specification)
        {
            // Creates a floor mark in the room at the given position. Unlike MoveMark, no
            // inside-room check is made here.
            ManagerRoomFloorMarkResult result = new ManagerRoomFloorMarkResult();
            SafeCall(result, () =>
            {
                if (IsCallingLogRequired)
                {
                    StringBuilder strBinaryRoomFloorMark = new StringBuilder();
                    strBinaryRoomFloorMark.AppendLine(" var room =this.Result.DataContext.GetRoom(\"" + room.GUID + "\");");
                    strBinaryRoomFloorMark.AppendLine(" var markType =RoomFloorMarkType." + markType.ToString() + ";");
                    strBinaryRoomFloorMark.AppendLine(" var position = new Vector3(" + position.x.ToString() + "," + position.y.ToString() + ");");
                    strBinaryRoomFloorMark.Append("Specification2 specification=null;");
                    if (specification != null)
                        strBinaryRoomFloorMark.Append("  specification= new Specification2{Length=" + specification.Length.ToString() + ",Width=" + specification.Width.ToString() + "}; ");
                    strBinaryRoomFloorMark.AppendLine("objDrawingEnginee.AddRoomFloorMark(room,markType,position,specification);");
                    WriteAPILog(strBinaryRoomFloorMark.ToString());
                }

                RoomFloorMark mark = RoomFloorMark.CreateRoomFloorMark(Result.DataContext, room, markType, position, specification);

                result.AffactedRoomFloorMark = mark;
            });
            return result;
        }

        /// <summary>
        /// 更新地标属性
        /// </summary>
        public ManagerRoomFloorMarkResult UpdateRoomFloorMark(RoomFloorMark mask, Specification3 specification)
        {
            // Changes only the spec; the mark's position stays as it was.
            ManagerRoomFloorMarkResult result = new ManagerRoomFloorMarkResult();
            SafeCall(result, () =>
            {

                mask.UpdateSpecification(specification);
                result.AffactedRoomFloorMark = mask;
            });
            return result;
        }

        /// <summary>
        /// 删除地标
        /// </summary>
        public ManagerRoomFloorMarkResult DeleteRoomFloorMark(RoomFloorMark mask)
        {
            // Deletes the floor mark and returns it on the result.
            ManagerRoomFloorMarkResult result = new ManagerRoomFloorMarkResult();
            SafeCall(result, () =>
            {
                if (IsCallingLogRequired)
                {
                    StringBuilder strBinaryRoomFloorMark = new StringBuilder();
                    strBinaryRoomFloorMark.AppendLine(" var mask =this.Result.DataContext.GetRoomFloorMark(\"" + mask.GUID + "\");");
                    strBinaryRoomFloorMark.AppendLine("objDrawingEnginee.DeleteRoomFloorMark(mask);");
                    WriteAPILog(strBinaryRoomFloorMark.ToString());
                }
                mask.Delete();
                result.AffactedRoomFloorMark = mask;
            });

            return result;
        }

        /// <summary>
        /// 移动地标
        /// </summary>
        public CommonActionResult MoveMark(GaiaRoom room, RoomFloorMark mark, Vector3 newPosition)
        {
            // The new position must be inside the room, or the edit throws and leaves no undo
            // entry.
            CommonActionResult result = new CommonActionResult();
            SafeCall(result, () =>
            {
                if (!Vector3Extensions.IsInRoom(newPosition, room))
                    throw new DrawingEngineeException("点不在房间之内.");

                mark.Move(newPosition);

            });
            return result;
        }

        public GetRelatedWallsResult GetRoomFloowMarkRelatedWalls(GaiaRoom room, RoomFloorMark mark, List<BoxPoint> boxPoints)
        {
            // Runs through SafeCall, so, like an edit, it pushes a snapshot onto the undo stack.
            GetRelatedWallsResult result = new GetRelatedWallsResult();
            SafeCall(result, () =>
            {
                PointRelatedWallsManager manager = new PointRelatedWallsManager(room, boxPoints);
                result.Results = manager.GetPointWallDistances();
            });
            return result;
        }

        #endregion

        #region "墙地标"

        /// <summary>
        /// 添加墙地标
        /// </summary>
        public ManagerWallMarkResult AddWallMark(GaiaWall wall, WallMarkType markType, Vector3 position, Specification3 specification, GaiaWall widthWall)
        {
            // Handles three kinds of wall mark. Wall beams get a mark plus a width calculation.
            // Columns and flues reshape walls around them. Any other type is created through
            // CreateWallBeam without the width step.
            ManagerWallMarkResult result = new ManagerWallMarkResult();
            SafeCall(result, () =>
            {
                if (IsCallingLogRequired)
                {
                    StringBuilder strBinaryWallFloorMark = new StringBuilder();
                    strBinaryWallFloorMark.AppendLine(" var room =this.Result.DataContext.GetWall(\"" + wall.GUID + "\");");
                    strBinaryWallFloorMark.AppendLine(" var markType =WallMarkType." + markType.ToString() + ";");
                    strBinaryWallFloorMark.AppendLine(" var position = new Vector3(" + position.x.ToString() + "," + position.y.ToString() + ");");
                    strBinaryWallFloorMark.Append("Specification3 specification=null;");
                    if (specification != null)
                        strBinaryWallFloorMark.Append("  specification= new Specification3{Length=" + specification.Length.ToString() + ",Width=" + specification.Width.ToString() + ",Height=" + specification.Height.ToString() + "}; ");
                    strBinaryWallFloorMark.AppendLine("objDrawingEnginee.AddWallMark(room,markType,position,specification);");
                    WriteAPILog(strBinaryWallFloorMark.ToString());
                }
                WallMark mask;
                if (markType == WallMarkType.WallBeam)
                {
                    mask = WallMark.CreateWallBeam(Result.DataContext, wall, markType, position, specification);
                    mask.SetWallBeamWidth();
                }
                else if (markType == WallMarkType.WallColumn || markType == WallMarkType.Flue)
                {
                    // A wall accepts a column or flue only if it has none already and carries no
                    // openings.
                    if (wall.wallHaveWallColumn())
                    {
                        throw new DrawingEngineeException("该墙面已经有墙柱或烟道,不能再次添加.");
                    }
                    if (wall.GetDoubleFaceAttachments().Count > 0)
                    {
                        throw new DrawingEngineeException("该墙面已经有门、窗、垭口,不能添加.");
                    }
                    // The host wall, widthWall if given, and all their marks are reported as
                    // deleted before the builders run.
                    result.deleteWallGUIDs = new List<string>();
                    result.deleteWallGUIDs.Add(wall.GUID);
                    List<WallMark> wallMarks = wall.GetRoomWallMarks();
                    result.deleteWallMarkGUIDs = new List<string>();
                    wallMarks.ForEach(_wMark => result.deleteWallMarkGUIDs.Add(_wMark.GUID));
                    GaiaWall _createLengthWall = null;
                    List<GaiaWall> _createWidthWalls = null;
                    // With a widthWall, the column fills the corner between the two walls; without
                    // one, it is cut into the middle of `wall`.
                    if (widthWall != null)
                    {
                        result.deleteWallGUIDs.Add(widthWall.GUID);
                        wallMarks = widthWall.GetRoomWallMarks();
                        wallMarks.ForEach(_wMark => result.deleteWallMarkGUIDs.Add(_wMark.GUID));


                        addWallColumnCreateLengthAndWidthWall(wall, widthWall, position, specification, out _createLengthWall, out _createWidthWalls);
                    }
                    else
                    {
                        addWallColumnCreateLengthWall(wall, position, specification, out _createLengthWall, out _createWidthWalls);
                    }

                    // The column mark is placed on the new column wall, which records it as its
                    // length relation. The width walls record it as their width relation, and
                    // DeleteWallColumn and UpdateWallMark later follow these links.
                    mask = WallMark.CreateWallColumnOrflue(Result.DataContext, _createLengthWall, markType, position, specification);
                    _createLengthWall.setMyLengthRelationWallColumn(mask);
                    _createWidthWalls.ForEach(_w => _w.setMyWidthRelationWallColumn(mask));
                }
                else
                {
                    mask = WallMark.CreateWallBeam(Result.DataContext, wall, markType, position, specification);
                }

                result.AffactedWallMark = mask;
            });
            return result;
        }

        /// <summary>
        /// Cuts a Length×Width notch into lengthWall centred at position and replaces the wall with
        /// five: start→b, b→side, side→side (column face), side→c, c→end. It builds anything only
        /// when inward corner points are found on both sides. Otherwise nothing changes, and
        /// createLengthWall stays a fresh empty wall with an empty width list.
        /// </summary>
        private void addWallColumnCreateLengthWall(GaiaWall lengthWall, Vector3 position, Specification3 specification, out GaiaWall createLengthWall, out List<GaiaWall> createWidthWalls)
        {
            createLengthWall = new GaiaWall();
            createWidthWalls = new List<GaiaWall>();
            Vector2 _tStart = lengthWall.StartingPoint.ToVector2();
            Vector2 _ta = lengthWall.EndingPoint.ToVector2();
            // b and c sit half the column length either side of position along the wall, clamped
            // to the wall's ends. Example: position 100 along the wall with Length 40 gives 80 and
            // 120.
            Vector2 _tb = Vector2.MoveTowards(new Vector2(position.x, position.z), lengthWall.StartingPoint.ToVector2(), (float)(specification.Length / 2));
            if (Vector2.Distance(lengthWall.StartingPoint.ToVector2(), new Vector2(position.x, position.z)) < specification.Length / 2)
            {
                _tb = lengthWall.StartingPoint.ToVector2();
            }
            Vector2 _tc = Vector2.MoveTowards(new Vector2(position.x, position.z), lengthWall.EndingPoint.ToVector2(), (float)(specification.Length / 2));
            if (Vector2.Distance(lengthWall.EndingPoint.ToVector2(), new Vector2(position.x, position.z)) < (specification.Length / 2))
            {
                _tc = lengthWall.EndingPoint.ToVector2();

            }
            List<GaiaPoint> roomPoints = lengthWall.Room.GetPoints();
            List<Vector3> vectors = new List<Vector3>();
            roomPoints.ForEach(_point => vectors.Add(_point.ToVector3()));
            // GetLineExtendPoint returns four candidates offset by Width from the b–c line. The
            // first two are tried for b's side and the last two for c's side. A candidate is used
            // when it is inside the room polygon and not on the neighbouring wall.
            Vector2[] tempPoints = Vector3Extensions.GetLineExtendPoint(_tb, _tc, specification.Width);
            Vector3 _f = new Vector3(tempPoints[0].x, 0, tempPoints[0].y);
            Vector3 _g = new Vector3(tempPoints[1].x, 0, tempPoints[1].y);
            Vector3 _h = new Vector3(tempPoints[2].x, 0, tempPoints[2].y);
            Vector3 _i = new Vector3(tempPoints[3].x, 0, tempPoints[3].y);
            bool isHaveTa = false;
            Vector2 tLast = Vector2.zero;
            GaiaWall _lastWall = lengthWall.GetLastWall();
            if (Vector3Extensions.IsInPolygon(_f, vectors) && !Vector3Extensions.CheckPointInSegment(_lastWall.StartingPoint.ToVector3(), _lastWall.EndingPoint.ToVector3(), _f))
            {
                tLast = new Vector2(_f.x, _f.z);
                isHaveTa = true;
            }
            else if (Vector3Extensions.IsInPolygon(_g, vectors) && !Vector3Extensions.CheckPointInSegment(_lastWall.StartingPoint.ToVector3(), _lastWall.EndingPoint.ToVector3(), _g))
            {
                tLast = new Vector2(_g.x, _g.z);
                isHaveTa = true;
            }
            bool isHaveTc = false;
            Vector2 tNext = Vector2.zero;
            GaiaWall _nextWall = lengthWall.GetNextWall();
            if (Vector3Extensions.IsInPolygon(_h, vectors) && !Vector3Extensions.CheckPointInSegment(_nextWall.StartingPoint.ToVector3(), _nextWall.EndingPoint.ToVector3(), _h))
            {
                tNext = new Vector2(_h.x, _h.z);
                isHaveTc = true;
            }
            else if (Vector3Extensions.IsInPolygon(_i, vectors) && !Vector3Extensions.CheckPointInSegment(_nextWall.StartingPoint.ToVector3(), _nextWall.EndingPoint.ToVector3(), _i))
            {
                tNext = new Vector2(_i.x, _i.z);
                isHaveTc = true;
            }
            if (isHaveTc && isHaveTa)
            {
                // Walls are created and inserted in chain order, each after the previous new wall.
                // The two perpendicular sides are collected as width walls and display Width×10.
                GaiaPoint point1 = GaiaPoint.CreatePoint(Result.DataContext, new Vector3(_tb.x, 0, _tb.y));
                GaiaWall result2 = GaiaWall.CreateWall(lengthWall.StartingPoint, point1);
                result2.AddToRoom(lengthWall.Room);
                result2.setWallDisplayDistance(Mathf.FloorToInt(Vector3.Distance(lengthWall.StartingPoint.ToVector3(), point1.ToVector3()) * 10), false);
                Result.DataContext.InsertWall(lengthWall, result2);
                Result.DataContext.InsertPoint(lengthWall.StartingPoint, point1);

                GaiaPoint point2 = GaiaPoint.CreatePoint(Result.DataContext, new Vector3(tLast.x, 0, tLast.y));
                GaiaWall result1 = GaiaWall.CreateWall(point1, point2);
                result1.AddToRoom(lengthWall.Room);
                result1.setWallDisplayDistance(specification.Width * 10, false);
                Result.DataContext.InsertWall(result2, result1);
                Result.DataContext.InsertPoint(point1, point2);
                createWidthWalls.Add(result1);

                GaiaPoint point3 = GaiaPoint.CreatePoint(Result.DataContext, new Vector3(tNext.x, 0, tNext.y));
                GaiaWall createWall = GaiaWall.CreateWall(point2, point3);
                createWall.AddToRoom(lengthWall.Room);
                // The column face displays Length×10 and becomes createLengthWall.
                createWall.setWallDisplayDistance(specification.Length * 10, false);
                Result.DataContext.InsertWall(result1, createWall);
                Result.DataContext.InsertPoint(point2, point3);

                createLengthWall = createWall;

                GaiaPoint point4 = GaiaPoint.CreatePoint(Result.DataContext, new Vector3(_tc.x, 0, _tc.y));
                GaiaWall result3 = GaiaWall.CreateWall(point3, point4);
                result3.AddToRoom(lengthWall.Room);
                result3.setWallDisplayDistance(specification.Width * 10, false);
                Result.DataContext.InsertWall(createWall, result3);
                Result.DataContext.InsertPoint(point3, point4);
                createWidthWalls.Add(result3);
                GaiaWall result4 = GaiaWall.CreateWall(point4, lengthWall.EndingPoint);
                result4.AddToRoom(lengthWall.Room);
                result4.setWallDisplayDistance(Mathf.FloorToInt(Vector3.Distance(lengthWall.EndingPoint.ToVector3(), point4.ToVector3()) * 10), false);
                Result.DataContext.InsertWall(result3, result4);



                //删除旧线
                List<WallMark> wallMarks = lengthWall.GetRoomWallMarks();
                // The replaced wall's marks are deleted first, then the wall itself.
                for (int i = wallMarks.Count - 1; i >= 0; i--)
                {
                    WallMark _wMark = wallMarks[i];
                    _wMark.Delete();
                }
                lengthWall.Delete();
            }
        }

        /// <summary>
        /// Builds a corner column where lengthWall and widthWall meet. arg3 is the shared corner,
        /// arg1 is lengthWall's far end and arg5 is widthWall's far end. arg2 lies Length along
        /// lengthWall from the corner, arg6 lies Width along widthWall, and arg4 is the inner
        /// corner. Both walls become four: arg1–arg2, arg2–arg4 (width), arg4–arg6 (column face),
        /// arg6–arg5, and the shared corner point is deleted.
        /// </summary>
        private void addWallColumnCreateLengthAndWidthWall(GaiaWall lengthWall, GaiaWall widthWall, Vector3 position, Specification3 specification, out GaiaWall createLengthWall, out List<GaiaWall> createWidthWalls)
        {
            createLengthWall = new GaiaWall();
            createWidthWalls = new List<GaiaWall>();
            GaiaPoint arg1 = null;
            GaiaPoint arg3 = null;
            GaiaPoint arg5 = null;
            LengthWallAndWidthWallRelation _relation = LengthWallAndWidthWallRelation.LEndRelationWStart;

            // Which ends are shared, compared by reference, sets the direction in which the new
            // chain is built.
            if (lengthWall.StartingPoint == widthWall.EndingPoint)
            {
                arg1 = lengthWall.EndingPoint;
                arg3 = lengthWall.StartingPoint;
                arg5 = widthWall.StartingPoint;
                _relation = LengthWallAndWidthWallRelation.LStartRelationWEnd;
            }
            else if (lengthWall.EndingPoint == widthWall.StartingPoint)
            {
                arg1 = lengthWall.StartingPoint;
                arg3 = lengthWall.EndingPoint;
                arg5 = widthWall.EndingPoint;
                _relation = LengthWallAndWidthWallRelation.LEndRelationWStart;
            }
            Vector2 _lengthPoint = Vector2.MoveTowards(arg3.ToVector2(), arg1.ToVector2(), (float)specification.Length);
            Vector2 _result2 = Vector2.zero;
            // GetParlLine gives candidates offset by Width from the segment running from the
            // length point to the corner. If candidate [1] lies on the width wall, [0] becomes the
            // inner corner; otherwise, if [2] does, [3] is used.
            Vector2[] _parr = Vector3Extensions.GetParlLine(_lengthPoint, arg3.ToVector2(), specification.Width);
            Vector3 v1 = new Vector3(_parr[0].x, 0, _parr[0].y);
            Vector3 v2 = new Vector3(_parr[3].x, 0, _parr[3].y);
            Vector3 v3 = new Vector3(_parr[1].x, 0, _parr[1].y);
            Vector3 v4 = new Vector3(_parr[2].x, 0, _parr[2].y);

            if (Vector3Extensions.CheckPointInSegment(arg3.ToVector3(), arg5.ToVector3(), v3))
            {
                _result2 = new Vector2(v1.x, v1.z);
            }
            else if (Vector3Extensions.CheckPointInSegment(arg3.ToVector3(), arg5.ToVector3(), v4))
            {
                _result2 = new Vector2(v2.x, v2.z);
            }
            Vector2 _widthPoint = Vector2.MoveTowards(arg3.ToVector2(), arg5.ToVector2(), (float)specification.Width);
            GaiaPoint arg2 = GaiaPoint.CreatePoint(Result.DataContext, new Vector3(_lengthPoint.x, 0, _lengthPoint.y));
            GaiaPoint arg4 = GaiaPoint.CreatePoint(Result.DataContext, new Vector3(_result2.x, 0, _result2.y));
            GaiaPoint arg6 = GaiaPoint.CreatePoint(Result.DataContext, new Vector3(_widthPoint.x, 0, _widthPoint.y));
            // For LEndRelationWStart, the chain runs arg1→arg2→arg4→arg6→arg5, with each wall
            // inserted after the previous one.
            if (_relation == LengthWallAndWidthWallRelation.LEndRelationWStart)
            {
                GaiaWall startWall = GaiaWall.CreateWall(arg1, arg2);
                startWall.AddToRoom(lengthWall.Room);
                startWall.setWallDisplayDistance(Mathf.FloorToInt(Vector3.Distance(arg1.ToVector3(), arg2.ToVector3()) * 10), false);
                Result.DataContext.InsertWall(lengthWall, startWall);
                Result.DataContext.InsertPoint(arg1, arg2);
                GaiaWall result = GaiaWall.CreateWall(arg2, arg4);
                result.AddToRoom(lengthWall.Room);
                result.setWallDisplayDistance(Mathf.FloorToInt(Vector3.Distance(arg2.ToVector3(), arg4.ToVector3()) * 10), false);
                Result.DataContext.InsertWall(startWall, result);
                Result.DataContext.InsertPoint(arg2, arg4);
                createWidthWalls.Add(result);
                GaiaWall columnWall = GaiaWall.CreateWall(arg4, arg6);
                columnWall.AddToRoom(lengthWall.Room);
                columnWall.setWallDisplayDistance(Mathf.FloorToInt(Vector3.Distance(arg4.ToVector3(), arg6.ToVector3()) * 10), false);
                Result.DataContext.InsertWall(result, columnWall);
                Result.DataContext.InsertPoint(arg4, arg6);

                createLengthWall = columnWall;

                GaiaWall endWall = GaiaWall.CreateWall(arg6, arg5);
                endWall.AddToRoom(lengthWall.Room);
                endWall.setWallDisplayDistance(Mathf.FloorToInt(Vector3.Distance(arg6.ToVector3(), arg5.ToVector3()) * 10), false);
                Result.DataContext.InsertWall(columnWall, endWall);
            }
            else if (_relation == LengthWallAndWidthWallRelation.LStartRelationWEnd)
            {
                // For LStartRelationWEnd, the walls point the other way, and each is inserted with
                // widthWall as the wall anchor and arg5 as the point anchor.
                GaiaWall startWall = GaiaWall.CreateWall(arg2, arg1);
                startWall.AddToRoom(lengthWall.Room);
                startWall.setWallDisplayDistance(Mathf.FloorToInt(Vector3.Distance(arg1.ToVector3(), arg2.ToVector3()) * 10), false);
                Result.DataContext.InsertWall(widthWall, startWall);
                Result.DataContext.InsertPoint(arg5, arg2);
                GaiaWall result = GaiaWall.CreateWall(arg4, arg2);
                result.AddToRoom(lengthWall.Room);
                result.setWallDisplayDistance(Mathf.FloorToInt(Vector3.Distance(arg2.ToVector3(), arg4.ToVector3()) * 10), false);
                Result.DataContext.InsertWall(widthWall, result);
                Result.DataContext.InsertPoint(arg5, arg4);
                createWidthWalls.Add(result);
                GaiaWall columnWall = GaiaWall.CreateWall(arg6, arg4);
                columnWall.AddToRoom(lengthWall.Room);
                columnWall.setWallDisplayDistance(Mathf.FloorToInt(Vector3.Distance(arg4.ToVector3(), arg6.ToVector3()) * 10), false);
                Result.DataContext.InsertWall(widthWall, columnWall);
                Result.DataContext.InsertPoint(arg5, arg6);

                createLengthWall = columnWall;

                GaiaWall endWall = GaiaWall.CreateWall(arg5, arg6);
                endWall.AddToRoom(lengthWall.Room);
                endWall.setWallDisplayDistance(Mathf.FloorToInt(Vector3.Distance(arg6.ToVector3(), arg5.ToVector3()) * 10), false);
                lengthWall.DataContext.InsertWall(widthWall, endWall);
            }
            // The shared corner point is removed, then both original walls and their marks are
            // deleted.
            Result.DataContext.DeletePoint(arg3);
            //删除老数据，增加新数据。
            List<WallMark> wallMarks = lengthWall.GetRoomWallMarks();
            for (int i = wallMarks.Count - 1; i >= 0; i--)
            {
                WallMark _wMark = wallMarks[i];
                _wMark.Delete();
            }
            lengthWall.Delete();

            wallMarks = widthWall.GetRoomWallMarks();
            for (int i = wallMarks.Count - 1; i >= 0; i--)
            {
                WallMark _wMark = wallMarks[i];
                _wMark.Delete();
            }
            widthWall.Delete();

        }

        /// <summary>
        /// Describes which ends of the length wall and the width wall meet. In this class only
        /// LStartRelationWEnd and LEndRelationWStart are ever assigned.
        /// </summary>
        public enum LengthWallAndWidthWallRelation
        {
            LStartRelationWStart = 0,

            LStartRelationWEnd = 1,

            LEndRelationWStart = 2,
            LEndRelationWEnd = 3,

        }

        /// <summary>
        /// 更新地标属性
        /// </summary>
        public ManagerWallMarkResult UpdateWallMark(WallMark mask, Specification3 specification, Vector3 newPosition)
        {
            // For columns and flues, resizing the mark resizes its walls. The width wall earliest
            // in sequence is set to Width, and the column wall is set to Length. All width walls
            // then display Width×10, and the position is recomputed to sit on the wall.
            SetAllAttachmentRoomNeedChangeAndAllRoomIsChanged();
            ManagerWallMarkResult result = new ManagerWallMarkResult();
            SafeCall(result, () =>
            {
                if (specification == null)
                    throw new DrawingEngineeException("Specification can't be null.");

                //更改墙体自己的长度，数据中心检查，更改墙体显示的距离
                if (mask.WallMarkType == WallMarkType.WallColumn || mask.WallMarkType == WallMarkType.Flue)
                {
                    List<GaiaWall> columnWidthWalls = mask.getWallColumnWidthRelationWalls();
                    GaiaWall starGaiaWall = null;
                    // The minimum search starts at 10000, so a width wall is picked only if its
                    // start Sequence is below that value.
                    int _minsequence = 10000;
                    foreach (GaiaWall _wall in columnWidthWalls)
                    {
                        if (_wall.StartingPoint.Sequence < _minsequence)
                        {
                            _minsequence = _wall.StartingPoint.Sequence;
                            starGaiaWall = _wall;
                        }
                    }

                    // Width is applied first, then length, each with a display value of ×10,
                    // through the same cascade used for opening resizes.
                    ChangedDoubleFaceAttachmentOrWallMarkSetWallSize(mask.Wall.Room, starGaiaWall, specification.Width, specification.Width * 10, false, true);
                    ChangedDoubleFaceAttachmentOrWallMarkSetWallSize(mask.Wall.Room, mask.Wall, specification.Length, specification.Length * 10, false, true);

                    foreach (GaiaWall _wall in columnWidthWalls)
                    {
                        _wall.setWallDisplayDistance(specification.Width * 10, true );
                    }


                    // The column's position is recomputed from the new spec. Only x and z come
                    // from it; y is kept from the caller's newPosition.
                    UnityEngine.Vector3 newMovePosition = mask.getWallColumnInWallPosition(specification);
                    newPosition = new UnityEngine.Vector3(newMovePosition.x, newPosition.y, newMovePosition.z);
                }

                mask.UpdateSpecificationAndPosition(specification, newPosition, true);
                // Beams get their width recomputed after the update.
                if (mask.WallMarkType == WallMarkType.WallBeam)
                {
                    mask.SetWallBeamWidth();
                }
                result.AffactedWallMark = mask;
                result.refreshRoomGUIDs = getRefreshRoomGUIDs();
            });
            return result;
        }

        /// <summary>
        /// 删除地标
        /// </summary>
        public ManagerWallMarkResult DeleteWallMark(WallMark mask)
        {
            // Columns and flues first have their surrounding walls restored through
            // DeleteWallColumn, and the walls, room and other marks it removed are reported. The
            // mark itself is then deleted for every type.
            ManagerWallMarkResult result = new ManagerWallMarkResult();
            SafeCall(result, () =>
            {
                if (IsCallingLogRequired)
                {
                    StringBuilder strBinaryRoomFloorMark = new StringBuilder();
                    strBinaryRoomFloorMark.AppendLine(" var mask =this.Result.DataContext.GetWallMark(\"" + mask.GUID + "\");");
                    strBinaryRoomFloorMark.AppendLine("objDrawingEnginee.DeleteWallMark(mask);");
                    WriteAPILog(strBinaryRoomFloorMark.ToString());
                }
                if (mask.WallMarkType == WallMarkType.WallColumn || mask.WallMarkType == WallMarkType.Flue)
                {
                    List<string> wallGUIDS = new List<string>();
                    List<string> wallRoomGUIDS = new List<string>();
                    List<string> wallMarkGUIDS = new List<string>();
                    DeleteWallColumn(mask, out wallGUIDS, out wallRoomGUIDS, out wallMarkGUIDS);
                    result.deleteWallMarkGUIDs = new List<string>(wallMarkGUIDS);
                    result.deleteWallGUIDs = new List<string>(wallGUIDS);
                    result.deleteRoomGUIDs = new List<string>(wallRoomGUIDS);
                }
                mask.Delete();
                result.AffactedWallMark = mask;
            });

            return result;
        }

        /// <summary>
        /// 移动地标
        /// </summary>
        public CommonActionResult MoveMark(GaiaRoom room, WallMark mark, Vector3 newPosition)
        {
            // Unlike the floor-mark overload, this makes no inside-room check.
            CommonActionResult result = new CommonActionResult();
            SafeCall(result, () =>
            {
                mark.Move(newPosition);
            });
            return result;
        }
        #endregion

        #region "注释"

        /// <summary>
        /// 添加注释
        /// </summary>
        public ManagerCommentResult AddComment(GaiaRoom room, String content, Vector3 contentPosition, Vector3 anchorPosition)
        {
            // Creates a comment in the room with its text and separate content and anchor
            // positions.
            ManagerCommentResult result = new ManagerCommentResult();
            SafeCall(result, () =>
            {
                if (IsCallingLogRequired)
                {
                    StringBuilder strBinarycomment = new StringBuilder();
                    strBinarycomment.AppendLine(" var room =this.Result.DataContext.GetRoom(\"" + room.GUID + "\");");
                    strBinarycomment.AppendLine("var content=\"" + content + "\";");
                    strBinarycomment.AppendLine(" var contentPosition = new Vector3(" + contentPosition.x.ToString() + "," + contentPosition.y.ToString() + "," + contentPosition.z + ");");
                    strBinarycomment.AppendLine(" var anchorPosition = new Vector3(" + anchorPosition.x.ToString() + "," + anchorPosition.y.ToString() + "," + anchorPosition.z + ");");
                    strBinarycomment.AppendLine("objDrawingEnginee.AddCommonet(room,content,contentPosition,anchorPosition);");
                    WriteAPILog(strBinarycomment.ToString());
                }

                Comment mask = Comment.CreateComment(Result.DataContext, room, content, contentPosition, anchorPosition);
                result.AffactedComment = mask;
            });
            return result;
        }

        /// <summary>
        /// 更新内容
        /// </summary>
        public ManagerCommentResult UpdateCommentContent(Comment comment, String newContent)
        {
            // Replaces only the comment's text.
            ManagerCommentResult result = new ManagerCommentResult();
            SafeCall(result, () =>
            {
                comment.Update(newContent);
                result.AffactedComment = comment;
            });
            return result;
        }

        /// <summary>
        /// 移动注释
        /// </summary>
        public ManagerCommentResult MoveComment(Comment comment, Vector3 newContentPosition, Vector3 newAnchorPosition)
        {
            // Moves both the content and the anchor positions in one call.
            ManagerCommentResult result = new ManagerCommentResult();
            SafeCall(result, () =>
            {
                comment.Move(newContentPosition, newAnchorPosition);
                result.AffactedComment = comment;
            });
            return result;
        }

        /// <summary>
        /// 删除注释
        /// </summary>
        public ManagerCommentResult DeleteComment(Comment comment)
        {
            // Writes the API log without checking IsCallingLogRequired. WriteAPILog ignores a null
            // sink, so nothing is written when logging is off; only the string work still happens.
            ManagerCommentResult result = new ManagerCommentResult();
            SafeCall(result, () =>
            {

                StringBuilder strBinarycomment = new StringBuilder();
                strBinarycomment.AppendLine(" var comment =this.Result.DataContext.GetComment(\"" + comment.GUID + "\");");
                strBinarycomment.AppendLine("objDrawingEnginee.DeleteComment(comment);");
                WriteAPILog(strBinarycomment.ToString());

                comment.Delete();
                result.AffactedComment = comment;

            });
            return result;
        }
        #endregion

        /// <summary>
        /// 添加横梁
        /// </summary>
        public ManagerWallMManagerBeamResultarkResult AddBeam(GaiaRoom room, Vector3 position, Specification3 specification)
        {

            // Creates a beam in the room at the given position. Unlike MoveBeam, no inside-room
            // check is made on creation.
            ManagerWallMManagerBeamResultarkResult result = new ManagerWallMManagerBeamResultarkResult();
            SafeCall(result, () =>
            {
                Beam beam = Beam.CreateBeam(Result.DataContext, room, position, specification);

                result.AffactedBeam = beam;
            });
            return result;
        }

        public ManagerWallMManagerBeamResultarkResult UpdateBeam(Beam beam, Specification3 specification, Vector3 newPosition)
        {
            // Updates spec and position together, with no inside-room check.
            ManagerWallMManagerBeamResultarkResult result = new ManagerWallMManagerBeamResultarkResult();
            SafeCall(result, () =>
            {

                beam.UpdateSpecification(specification, newPosition);
                result.AffactedBeam = beam;
            });
            return result;
        }

        /// <summary>
        /// 删除梁
        /// </summary>
        public ManagerWallMManagerBeamResultarkResult DeleteBeam(Beam beam)
        {
            // Deletes the beam and returns it on the result.
            ManagerWallMManagerBeamResultarkResult result = new ManagerWallMManagerBeamResultarkResult();
            SafeCall(result, () =>
            {
                if (IsCallingLogRequired)
                {
                    StringBuilder strBinaryRoomFloorMark = new StringBuilder();
                    strBinaryRoomFloorMark.AppendLine(" var mask =this.Result.DataContext.GetRoomFloorMark(\"" + beam.GUID + "\");");
                    strBinaryRoomFloorMark.AppendLine("objDrawingEnginee.DeleteRoomFloorMark(mask);");
                    WriteAPILog(strBinaryRoomFloorMark.ToString());
                }
                beam.Delete();
                result.AffactedBeam = beam;
            });

            return result;
        }

        /// <summary>
        /// 移动梁
        /// </summary>
        public CommonActionResult MoveBeam(GaiaRoom room, Beam beam, Vector3 newPosition)
        {
            // The new position must be inside the room, or the edit throws and leaves no undo
            // entry.
            CommonActionResult result = new CommonActionResult();
            SafeCall(result, () =>
            {
                if (!Vector3Extensions.IsInRoom(newPosition, room))
                    throw new DrawingEngineeException("点不在房间之内.");

                beam.Move(newPosition);
            });
            return result;
        }

        /// <summary>
        /// 使用这个画弧线墙的时候会产生墙不闭合不会有问题，但是再更改弧墙的时候就会出现问题
        /// </summary>
        /// <param name="addWall">正在操作的那个线段</param>
        /// <param name="marginStart">另外一端留给弧的长度</param>
        /// <param name="arcLength">弧线的长度</param>
        /// <param name="arcOrientation">弧线的方向</param>
        /// <param name="arcDepth">弧线的深度（比弦远的距离）</param>
        public AddArcWallActionResult AddArcWall(GaiaWall addWall, float marginStart, int arcLength, int arcOrientation, int arcDepth)
        {
            // With marginStart exactly 0, the whole wall becomes the arc. Otherwise a segment
            // arcLength/10 long is split out and made the arc, and the walls on either side are
            // returned for refresh along with it.
            WriteLogContext.WriteLog("Add Arc Wall");
            AddArcWallActionResult result = new AddArcWallActionResult();
            SafeCall(result, () =>
            {
                result.refreshWalls = new List<GaiaWall>();
                GaiaWall useAddWall = null;
                // This is an exact float comparison: only exactly 0 takes the whole-wall path.
                if (marginStart == 0)
                {
                    useAddWall = addWall;
                }
                else
                {
                    result.deleteWallGUID = addWall.GUID;
                    //首先创建一个线段出来
                    Specification3 spec = new Specification3 { Width = 0, Length = arcLength / 10, Height = 0 };
                    //第二个偏移量计算
                    Vector3 secPoint = Vector3.MoveTowards(addWall.StartingPoint.ToVector3(), addWall.EndingPoint.ToVector3(), marginStart + arcLength / 10 / 2);
                    //第一个偏移量计算
                    int offsetOfStartingPoint = Mathf.CeilToInt(Vector3.Distance(addWall.StartingPoint.ToVector3(), secPoint));
                    // arcLength/10 and its half use integer division, so 605 gives the same
                    // 60-long segment as 600. Example: marginStart 20.5 with arcLength 600 puts
                    // the centre at ceil(20.5 + 30) = 51 from the start.
                    List<string> deleteWallMarkGUIDs;
                    useAddWall = AddDoubleFaceAttachmentOrWallMarkSplitWall(addWall, spec, offsetOfStartingPoint, out deleteWallMarkGUIDs, false);
                    result.deleteWallMarkGUIDs = deleteWallMarkGUIDs;
                    // The neighbours of the arc segment are the leading and trailing pieces the
                    // split created.
                    result.refreshWalls.Add(useAddWall.GetLastWall());
                    result.refreshWalls.Add(useAddWall.GetNextWall());
                }
                result.refreshWalls.Add(useAddWall);

                useAddWall.setMyArcWall(arcDepth, arcOrientation);

            });
            return result;
        }

        /// <summary>
        /// Updates the arc's shape, then sets the arc wall's length to arcLength/10 with display
        /// arcLength, cascading in the same way as SetWallDistance.
        /// </summary>
        public SetWallDistanceActionResult UpdateArcWall(GaiaWall arcWall, int arcLength, int arcOrientation, int arcDepth)
        {
            SetAllAttachmentRoomNeedChangeAndAllRoomIsChanged();
            SetWallDistanceActionResult result = new SetWallDistanceActionResult();
            SafeCall(result, () =>
            {
                //将墙设置适应值
                SetWallDistanceManager sManager = new SetWallDistanceManager(arcWall.Room, arcWall, arcLength / 10, arcLength);
                // The manager is built before the arc parameters change and run after they change.
                arcWall.updateMyArcWall(arcDepth, arcOrientation);
                List<GaiaWall> changedGaiaWalls;
                sManager.SetWallDistance_Version2(out changedGaiaWalls, true);
                //根据值改变相邻门的位置
                if (changedGaiaWalls != null && changedGaiaWalls.Count > 0)
                {
                    arcWall.Room.changeAllDoubleFaceAttachmentByChangedWall(changedGaiaWalls);
                    //根据值改变相邻标记的位置
                    arcWall.Room.moveAllWallMarkByChangedWall(changedGaiaWalls);
                    arcWall.Room.moveAllFloorMark();

                    this.setRoomPointByChangedGaiaWalls(changedGaiaWalls);
                }
                //查看是否有下一道墙
                result.NextWall = arcWall.Room.GetNextWall(arcWall);
                //是否所有的墙都设置了长度。
                result.AreAllWallsDistancesSet = !arcWall.Room.GetWalls().Exists(t => !t.MeasureDistance.HasValue);
                // Rooms flagged for refresh have their wall-beam widths recomputed after the
                // cascade.
                result.refreshRoomGUIDs = getRefreshRoomGUIDs();
                foreach (String _guid in result.refreshRoomGUIDs)
                {
                    GaiaRoom roomt = Result.DataContext.GetRoom(_guid);
                    roomt.setRoomAllWallBeamWidth();
                }
            });
            return result;
        }

        /// <summary>
        /// Merges the arc segment back with its collinear neighbours through the same routine used
        /// when deleting openings.
        /// </summary>
        public DeleteArcWallActionResult DeleteArcWall(GaiaWall arcWall)
        {
            SetAllAttachmentRoomNeedChangeAndAllRoomIsChanged();
            DeleteArcWallActionResult result = new DeleteArcWallActionResult();
            SafeCall(result, () =>
            {
                List<string> _resultWallGUIDs;
                List<string> _resultRoomGUiDs;
                List<string> _resultWallMarkGUIDs;
                GaiaWall newWall = DeleteDoubleFaceAttachmentOrWallMarkSplitWall(arcWall, out _resultWallGUIDs, out _resultRoomGUiDs, out _resultWallMarkGUIDs);

                result.deleteWallGUIDs = _resultWallGUIDs;
                result.deleteWallMarkGUIDs = _resultWallMarkGUIDs;
            });
            return result;
        }

        /// <summary>
        /// Private, so every instance comes from CreateInstance, which sets Result and the undo
        /// manager.
        /// </summary>
        private DrawingEnginee()
        {
        }

        /// <summary>
        /// Assigns the static WriteLogContext.WriteLog, so the most recent engine's writeLog is the
        /// one that static log uses. The engine starts with an empty DrawingResult and a fresh undo
        /// manager.
        /// </summary>
        public static DrawingEnginee CreateInstance(Action<string> callAPILog, Action<string> writeLog, Action<IReDoUndoStatus> redoUndoChangedCallback)
        {
            WriteLogContext.WriteLog = writeLog;
            DrawingEnginee engine = new DrawingEnginee();
            engine.Result = new DrawingResult();
            engine.InitmRedoUndoManger(redoUndoChangedCallback);
            engine._WriteAPILog = callAPILog;
            engine._WriteCalLog = writeLog;
            return engine;
        }

        /// <summary>
        /// Deserialises a DrawingResult produced by a DataContractSerializer and swaps it in.
        /// Version stays 0 because nothing reads it here.
        /// </summary>
        public static DrawingEnginee WakeupFromStandardXML(string xmlString, Action<string> methodCallingLog, Action<string> writeLog, Action<IReDoUndoStatus> redoUndoChangedCallback)
        {
            DrawingEnginee engine = CreateInstance(methodCallingLog, writeLog, redoUndoChangedCallback);
            engine.Result = DataContractSerializerHelper.ToObject<DrawingResult>(xmlString);
            return engine;
        }

        /// <summary>
        /// Reads the XML layout that ToString writes. It unescapes text, reads the Version element
        /// or defaults to 1 / "1.0", then fills a new DrawingResult from the root element.
        /// </summary>
        public static DrawingEnginee Wakeup(string xmlString, Action<string> methodCallingLog, Action<string> writeLog, Action<IReDoUndoStatus> redoUndoChangedCallback)
        {
            // Replaces the two characters backslash-quote with a quote and deletes the
            // two-character text backslash-n, not real newlines. Example: b=\"x\" becomes b="x".
            xmlString = xmlString.Replace("\\\"", "\"");
            xmlString = xmlString.Replace("\\n", "");
            DrawingEnginee engine = CreateInstance(methodCallingLog, writeLog, redoUndoChangedCallback);
            XDocument document = XDocument.Parse(xmlString);
            XElement root = document.Root;
            XElement versionElement = root.Element("Version");
            if (versionElement == null)
            {
                engine.Version = 1;
                engine.VersionDescription = "1.0";
            }
            else
            {
                // int.Parse throws on a non-numeric value, and a missing attribute gives a null
                // reference. This method has no result wrapper, so those exceptions reach the
                // caller.
                engine.Version = int.Parse(versionElement.Attribute("Version").Value);
                engine.VersionDescription = versionElement.Attribute("VersionDescription").Value;
            }
            // A fresh DrawingResult replaces the empty one from CreateInstance before SetValues
            // reads the root.
            engine.Result = new DrawingResult();
            engine.Result.SetValues(root);
            return engine;
        }

        /// <summary>
        /// Serialises to the layout Wakeup reads: an XML declaration, a DrawingEnginee root, a
        /// Version element with the fixed values 1 and "1.0", then whatever Result.WriteToXML
        /// appends.
        /// </summary>
        public override string ToString()
        {
            XmlDocument document = new XmlDocument();
            XmlDeclaration declaration = document.CreateXmlDeclaration("1.0", "UTF-8", null);
            document.AppendChild(declaration);
            XmlElement root = document.CreateElement("DrawingEnginee");
            document.AppendChild(root);
            XmlElement versionElement = document.CreateElement("Version");
            versionElement.SetAttribute("Version", 1.ToString());
            versionElement.SetAttribute("VersionDescription", "1.0");
            root.AppendChild(versionElement);
            Result.WriteToXML(document, root);
            using (StringWriter writer = new StringWriter())
            {
                document.Save(writer);
                return writer.ToString();
            }
        }

        /// <summary>
        /// Clears the undo/redo stacks and Result's resources without SafeCall, so this step is not
        /// undoable. Any exception is caught and returned as a failed result carrying its message.
        /// </summary>
        public CommonActionResult ClearRecourses()
        {
            CommonActionResult result = new CommonActionResult();
            try
            {
                ClearRedoUnDoManager();
                Result.ClearRecourses();
                result.IsSuccess = true;
            }
            catch (Exception ex)
            {
                result.IsSuccess = false;
                result.ErrorMessage = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// True when an API log sink was given, which lets edits skip building log strings
        /// entirely.
        /// </summary>
        private bool IsCallingLogRequired
        {
            get
            {
                return _WriteAPILog != null;
            }
        }

        private void WriteAPILog(string mess)
        {
            if (_WriteAPILog != null)
                _WriteAPILog(mess);
        }

        private void WriteLog(string mess)
        {
            if (_WriteCalLog != null)
                _WriteCalLog(mess);
        }

        /// <summary>
        /// Wraps every edit. It marks the result successful up front, clones Result, runs the
        /// action inside a TransactionalVariableScope that holds the rollback callback, then
        /// commits and pushes the pre-edit clone to the undo manager. If the action throws, Commit
        /// and the push are skipped, so a failed edit leaves no undo entry.
        /// </summary>
        private void SafeCall(CommonActionResult result, Action action)
        {
            // When invoked, the callback reinstates the given DrawingResult and rebinds its
            // current room to that result's DataContext.
            Action<DrawingResult> rollbackCallback = (originalResult) =>
            {
                Result = originalResult;
                if (Result.CurrentRoom != null)
                {
                    Result.CurrentRoom.ResetDataContext(Result.DataContext);
                }
            };
            result.Invoke(() =>
            {
                result.IsSuccess = true;
                // The clone is taken before the action runs and becomes the state Undo returns to,
                // while the live Result keeps the edits.
                DrawingResult snapshot = Result.Clone();
                using (TransactionalVariableScope scope = new TransactionalVariableScope(Result, snapshot, rollbackCallback))
                {
                    action();
                    scope.Commit();
                    mRedoUndoManager.PushDrawingResult(snapshot);
                }
            });
        }

        /// <summary>
        /// An explicit implementation, readable only through an IReDoUndoStatus reference.
        /// </summary>
        bool IReDoUndoStatus.CanReDo
        {
            get
            {
                return mRedoUndoManager.CanReDo;
            }
        }

        bool IReDoUndoStatus.CanUnDo
        {
            get
            {
                return mRedoUndoManager.CanUnDo;
            }
        }

        /// <summary>
        /// Hands the current Result to the manager and adopts the one it returns as the new Result.
        /// </summary>
        public void Redo()
        {
            Result = mRedoUndoManager.ReDo(Result);
        }

        /// <summary>
        /// Hands the current Result to the manager and adopts the one it returns, which is the
        /// counterpart of Redo.
        /// </summary>
        public void Undo()
        {
            Result = mRedoUndoManager.Undo(Result);
        }

        /// <summary>
        /// Public member of IReDoUndoStatus with the same effect as the private
        /// ClearRedoUnDoManager that ClearRecourses uses.
        /// </summary>
        public void ClearRedoUndoStacks()
        {
            mRedoUndoManager.Clear();
        }

        /// <summary>
        /// Stores the host's callback on the new manager before the engine uses it.
        /// </summary>
        private void InitmRedoUndoManger(Action<IReDoUndoStatus> redoUndoChangedCallback)
        {
            RedoUndoManager manager = new RedoUndoManager();
            manager.RedoUndoChangedCallback = redoUndoChangedCallback;
            mRedoUndoManager = manager;
        }

        private void ClearRedoUnDoManager()
        {
            mRedoUndoManager.Clear();
        }

    }
}
