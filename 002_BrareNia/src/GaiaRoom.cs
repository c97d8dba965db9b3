/*
 * Models a room as a DrawingElement whose walls, marks, beams and floor marks live in a shared
 * DataContext and are found by matching their RoomGUID to this room's GUID, so nearly every query
 * filters the context again instead of keeping its own lists. CreateRoom builds and registers a
 * room with default height, type and style. SetClosed uses CanClose to check that the walls form a
 * loop in which every endpoint is shared by exactly two walls, and that no closing point lies
 * inside the outline. Points come from wall endpoints ordered by Sequence and feed the
 * containment, area and centroid helpers. After walls change, the resize and move methods refit
 * columns, flues, beams, attachments and floor marks to the new geometry, while the XML methods
 * and the Delete methods save, restore and tear down the room's contents.
 */
using BrareNia.ActionResults;
using BrareNia.Attachment;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using UnityEngine;

namespace BrareNia
{
    [DataContract(Namespace = "http://Gaia.Lantavia.com")]
    public class GaiaRoom : DrawingElement
    {

        /// <summary>
        /// Writes the room's own attributes and one ClosingPoint child per entry of ClosingPoints,
        /// then passes the element to the single-argument WriteToXML overload. Booleans are written
        /// with ToString, giving "True" or "False", which bool.Parse accepts when the element is
        /// read back.
        /// </summary>
        internal void WriteToXML(XmlDocument document, XmlElement selfElement)
        {
            selfElement.SetAttribute("FirstPointGUID", FirstPointGUID.ToString());

            selfElement.SetAttribute("IsClosed", IsClosed.ToString());
            selfElement.SetAttribute("IsMeasured", IsMeasured.ToString());
            // EntranceDoorGUID is written through the helper by property name, and
            // SetValuesFromSelfElement reads it back the same way.
            XmlStringHelper.SetXmlAttribute(this, "EntranceDoorGUID", selfElement);

            selfElement.SetAttribute("RoomHeight", RoomHeight.ToString());
            selfElement.SetAttribute("RoomStyle", RoomStyle.ToString());
            selfElement.SetAttribute("RoomType", RoomType.ToString());

            var closingPoints = document.CreateElement("ClosingPoints");
            selfElement.AppendChild(closingPoints);
            // Each closing point becomes its own child element, in list order, so reading them
            // back restores the same order.
            ClosingPoints.ForEach(a =>
            {
                var el = document.CreateElement("ClosingPoint");
                closingPoints.AppendChild(el);
                a.SetXmlElementAttributes(el);
            });

            WriteToXML(selfElement);
        }
        /// <summary>
        /// Reverses WriteToXML. FirstPointGUID, IsClosed, IsMeasured and the ClosingPoints element
        /// must all be present, because reading Value from a missing attribute, or Elements from a
        /// missing element, throws NullReferenceException. RoomHeight, RoomType and RoomStyle are
        /// optional and keep their current values when absent.
        /// </summary>
        internal void SetValuesFromSelfElement(XElement selfElement, DataContext dataContext)
        {
            FirstPointGUID = selfElement.Attribute("FirstPointGUID").Value;

            IsClosed = bool.Parse(selfElement.Attribute("IsClosed").Value);
            IsMeasured = bool.Parse(selfElement.Attribute("IsMeasured").Value);
            XmlStringHelper.SetValueFromXml(this, "EntranceDoorGUID", selfElement);
            // When the attribute is missing the height stays at its current value, which is 0 on a
            // room made by the parameterless constructor.
            if (selfElement.Attribute("RoomHeight") != null)
            {
                RoomHeight = int.Parse(selfElement.Attribute("RoomHeight").Value);
            }
            if (selfElement.Attribute("RoomType") != null)
            {
                RoomType = int.Parse(selfElement.Attribute("RoomType").Value);
            }
            if (selfElement.Attribute("RoomStyle") != null)
            {
                RoomStyle = int.Parse(selfElement.Attribute("RoomStyle").Value);
            }
            var points = selfElement.Element("ClosingPoints").Elements("ClosingPoint").ToList();
            // Points are appended to the existing list rather than replacing it, so calling this
            // twice on the same room doubles the closing points.
            points.ForEach(a =>
            {
                Vector3 point = new Vector3();
                Vector3Extensions.SetValues(ref point, a);
                this.ClosingPoints.Add(point);
            });
            // The base element's values are read last, after the room-specific fields are set.
            base._SetValuesFromXmlElement(selfElement, dataContext);
        }

        [DataMember]
        public int RoomHeight { get; private set; }

        [DataMember]
        public int RoomType { get; private set; }

        [DataMember]
        public int RoomStyle { get; private set; }

        /// <summary>
        /// Points that CanClose tests one by one; each must lie outside the polygon formed by the
        /// room's current points.
        /// </summary>
        [DataMember]
        public List<Vector3> ClosingPoints { get; set; }

        /// <summary>
        /// Returns the point with the highest Sequence among the wall endpoints; Last throws
        /// InvalidOperationException when the room has no walls.
        /// </summary>
        public GaiaPoint GetLastPoint()
        {
            return GetPoints().Last();
        }

        [DataMember]
        public string FirstPointGUID { get; private set; }

        /// <summary>
        /// Cache for FirstProint; it is looked up from the data context by FirstPointGUID on the
        /// first read and reused after that.
        /// </summary>
        private GaiaPoint _FirstPoint;
        public GaiaPoint FirstProint
        {
            get
            {
                if (_FirstPoint == null) _FirstPoint = DataContext.GetPoint(FirstPointGUID);
                return _FirstPoint;
            }
        }

        [DataMember]
        public bool IsClosed { get; private set; }
        [DataMember]
        public bool IsMeasured { get; private set; }

        [DataMember]
        internal string EntranceDoorGUID { get; private set; }
        /// <summary>
        /// Returns the stored RoomHeight unchanged, while GetCMRoomHeight divides it by 10, so the
        /// default 2800 gives 280 there.
        /// </summary>
        public int GetMMRoomHeight()
        {
            return RoomHeight;
        }
        public int GetCMRoomHeight()
        {
            return RoomHeight / 10;
        }
        /// <summary>
        /// Returns true only when every wall is set, every column and flue mark on each wall is
        /// set, and every double-face attachment on each wall is set. A return inside the lambda
        /// ends only that wall's pass, so later walls are still visited, but once isSetted is false
        /// nothing sets it back to true. Marks of other types are not checked.
        /// </summary>
        public bool roomIsSetted()
        {
            bool isSetted = true;
            List<GaiaWall> walls = GetWalls();
            walls.ForEach(_wall =>
            {
                if (!_wall.isSetted) { isSetted = false; }
                if (!isSetted) return;
                List<WallMark> list = _wall.GetRoomWallMarks();
                list.ForEach(_wallMark =>
                {
                    if (!_wallMark.isSetted && (_wallMark.WallMarkType == WallMarkType.WallColumn || _wallMark.WallMarkType == WallMarkType.Flue))
                    {
                        isSetted = false;
                    }
                }
                );
                if (!isSetted) return;
                List<DoubleFaceAttachment> attachments = _wall.GetDoubleFaceAttachments();
                attachments.ForEach(_doubleFaceAttachment => { if (!_doubleFaceAttachment.isSetted) { isSetted = false; } });
                if (!isSetted) { return; }
            });
            return isSetted;
        }
        /// <summary>
        /// Returns null when no entrance door has been recorded; otherwise resolves the door from
        /// the data context by its GUID.
        /// </summary>
        public DoubleFaceAttachment GetEntranceDoor()
        {
            if (string.IsNullOrEmpty(EntranceDoorGUID)) return null;
            return DataContext.GetDoubleFaceAttachment(EntranceDoorGUID);
        }

        /// <summary>
        /// The list is created here so that deserialization and CreateRoom both start from a
        /// non-null ClosingPoints.
        /// </summary>
        public GaiaRoom()
        {
            ClosingPoints = new List<Vector3>();
        }

        public void SetFirstPoint(GaiaPoint point)
        {
            FirstPointGUID = point.GUID;
        }

        /// <summary>
        /// Rejects a null or empty point list, then creates an open room with a fresh GUID, height
        /// 2800, type 100 (which GetRoomName maps to 主卧) and style 0, and registers it with the
        /// data context. The caller's list is stored by reference, not copied. FirstPointGUID is
        /// left unset and must be supplied through SetFirstPoint.
        /// </summary>
        public static GaiaRoom CreateRoom(DataContext dataContext, List<Vector3> closingPoints)
        {
            if (closingPoints == null || closingPoints.Count == 0) throw new DrawingEngineeException("closingPoints is empty.");
            var room = new GaiaRoom()
            {
                GUID = Guid.NewGuid().ToString(),
                DataContext = dataContext,
                IsClosed = false,
                ClosingPoints = closingPoints,
                RoomHeight = 2800,
                RoomType = 100,
                RoomStyle = 0
            };
            dataContext.AddRoom(room);
            return room;
        }

        /// <summary>
        /// Throws if the room is already closed or if CanClose fails; it does not check or change
        /// IsMeasured.
        /// </summary>
        public void SetClosed()
        {
            if (IsClosed) throw new DrawingEngineeException("Room 已经闭合了.");
            if (!CanClose()) throw new DrawingEngineeException("Room 不能闭合.");
            IsClosed = true;
        }

        public bool roomWallIsChangedSize { get; set; }

        public bool roomRefresh { get; set; }

        /// <summary>
        /// True when the wall ends at the point with the highest Sequence, as found by
        /// GetLastPoint.
        /// </summary>
        public bool IsLastWall(GaiaWall wall)
        {
            return wall.EndingPoint == GetLastPoint();
        }

        public void SetIsMeasured(bool isMeansure)
        {
            IsMeasured = isMeansure;
        }

        /// <summary>
        /// Checks every wall of the room by counting the walls that start or end at its starting
        /// point and at its ending point. Each count must be exactly 2: the wall itself plus one
        /// neighbour. A dangling end gives 1 and a junction of three walls gives 3. Only if the
        /// loop check passes is the point tested, and it must fall outside the polygon of the
        /// room's points ordered by Sequence.
        /// </summary>
        private bool _CanClose(Vector3 point)
        {
            var pointFs = new List<Vector3>();
            var points = GetPoints();
            points.ForEach(a => pointFs.Add(a.ToVector3()));

            var walls = GetWalls();
            for (int i = 0; i < walls.Count(); i++)
            {
                var _wall = (walls[i]);
                //与当前墙起点重合的墙次数不为2
                var c1 = walls.Where(t => t.StartingPoint == _wall.StartingPoint || t.EndingPoint == _wall.StartingPoint).Count();
                if (c1 != 2) { return false; }
                //与当前墙终点重合的墙次数不为2
                var c2 = walls.Where(t => t.StartingPoint == _wall.EndingPoint || t.EndingPoint == _wall.EndingPoint).Count();
                if (c2 != 2) { return false; }
            }
            if (point.IsInPolygon(pointFs))
            {
                return false;
            }

            return true;
        }
		
		//检查点是否在房间内
		public bool CheckPointInRoom(Vector3 point)
        {
            List<GaiaPoint> points = GetPoints();
			List<Vector3> pointFs = new List<Vector3>();
            points.ForEach(a => pointFs.Add(a.ToVector3()));
			return point.IsInPolygon(pointFs);
		}

        /// <summary>
        /// Runs _CanClose once per closing point, so the wall-loop check is repeated for each
        /// point. With an empty ClosingPoints list nothing is checked and the method returns true.
        /// </summary>
        public bool CanClose()
        {
            for (int i = 0; i < ClosingPoints.Count; i++)
            {
                Vector3 point = ClosingPoints[i];
                var j = _CanClose(point);
                if (!j) return false;
            }
            return true;
        }

        internal void SetEntrance(DoubleFaceAttachment door)
        {
            EntranceDoorGUID = door.GUID;
        }

        /// <summary>
        /// Collects each wall endpoint once, using List.Contains, then sorts by Sequence. The
        /// result therefore depends on Sequence numbering, not on the order of the walls in the
        /// data context.
        /// </summary>
        public List<GaiaPoint> GetPoints()
        {
            List<GaiaPoint> points = new List<GaiaPoint>();
            var walls = GetWalls();
            walls.ForEach(_wall => {
                if (!points.Contains(_wall.StartingPoint)) points.Add(_wall.StartingPoint);
                if (!points.Contains(_wall.EndingPoint)) points.Add(_wall.EndingPoint);
            });

            points = points.OrderBy(t => t.Sequence).ToList();

            return points;
        }
        /// <summary>
        /// Builds an outline in the order GetWalls returns the walls. An arc wall with arc points
        /// contributes all of them; any other wall contributes only its starting point, and the
        /// next wall's start supplies its end.
        /// </summary>
        public List<Vector3> GetV3Points()
        {
            List<Vector3> points = new List<Vector3>();
            var walls = GetWalls();
            foreach(var _wall in walls)
            {
                if(_wall.isArcWall&& _wall.arcPoints != null && _wall.arcPoints.Count>0)
                {
                    foreach(Vector3 point in _wall.arcPoints)
                    {
                        points.Add(point);
                    }
                }
                else
                {
                    points.Add(_wall.StartingPoint.ToVector3());
                }
            }
            return points;
        }

        public CommonActionResult DeleteLine(GaiaWall line)
        {
            return null;
        }

        public CommonActionResult AddPoint(GaiaPoint fromPoint, GaiaPoint toPoint)
        {

            return null;
        }

        public void DeletePoint(GaiaPoint point)
        {
        }

        /// <summary>
        /// Filters every wall in the data context by RoomGUID and points each match at this room's
        /// DataContext before returning it.
        /// </summary>
        public List<GaiaWall> GetWalls()
        {
            var walls = DataContext.GetWalls().Where(t => t.RoomGUID == GUID).ToList();
            walls.ForEach(t => t.ResetDataContext(DataContext));
            return walls;
        }

        /// <summary>
        /// Searches all walls in the data context, not only this room's. It throws
        /// DrawingEngineeException when no wall starts at the given wall's end, and SingleOrDefault
        /// throws InvalidOperationException when more than one does.
        /// </summary>
        public GaiaWall GetNextWall(GaiaWall wall)
        {
            var p = wall.EndingPoint;
            var result = DataContext.GetWalls().SingleOrDefault(t => t.StartingPoint == wall.EndingPoint);
            if (result == null) throw new DrawingEngineeException("未找到下一个墙");
            return result;
        }

        public GaiaWall GetFirstWall()
        {
            // Relies on FirstProint, so FirstPointGUID must be set. Throws when no wall of this
            // room starts at that point, or, through SingleOrDefault, when several do.
            var result = GetWalls().SingleOrDefault(t => t.StartingPoint == FirstProint);
            if (result == null) throw new DrawingEngineeException("无法找到第一面墙.");
            return result;
        }

        public List<Beam> GetBeams()
        {
            return DataContext.Beams.Where(t => t.RoomGUID == GUID).ToList();
        }

        public List<RoomFloorMark> GetFloorMarks()
        {
            return DataContext.RoomFloorMarks.Where(t => t.RoomGUID == GUID).ToList();
        }

        /// <summary>
        /// Stores the new type, style and height, then updates marks on every wall: columns and
        /// flues take the new height, and beams keep their x and z while being moved vertically.
        /// </summary>
        public void SetRoomTypeStryleHeight(int rType, int rStyle, int rHeight)
        {
            this.RoomStyle = rStyle;
            this.RoomType = rType;
            this.RoomHeight = rHeight;
            List<GaiaWall> gaiaWalls = GetWalls();
            foreach (GaiaWall gaiaWall in gaiaWalls)
            {
                List<WallMark> wallmarks = gaiaWall.GetRoomWallMarks();
                foreach (WallMark _wm in wallmarks)
                {
                    if (_wm.WallMarkType == WallMarkType.WallColumn || _wm.WallMarkType == WallMarkType.Flue)
                    {
                        // Columns and flues get their height recomputed from the room height,
                        // which is divided by 10 to match the stored units. For example, 2800
                        // gives 280.
                        _wm.Specification.Height = rHeight / 10;
                    }
                    else if(_wm.WallMarkType == WallMarkType.WallBeam)
                    {
                        // The beam's centre is set half its own height below the scaled room
                        // height. For example, height 2800 and a beam of Height 40 give y = 280 -
                        // 20 = 260, so the beam's top sits at 280.
                        _wm.Move(new Vector3(_wm.Position.x, rHeight / 10 - _wm.Specification.Height / 2, _wm.Position.z));
                    }
                }
            }
        }

        /// <summary>
        /// Stretches every column and flue to the full length of its wall, floored to an integer,
        /// and centres it on the wall. For example, a wall 350.7 long gives Length 350 and a centre
        /// 175 from the start. The y of the new position comes from the wall points, not from the
        /// mark.
        /// </summary>
        public void SetWallColumnAndFluePosition()
        {
            List<GaiaWall> gaiaWalls = GetWalls();
            foreach (GaiaWall gaiaWall in gaiaWalls)
            {
                List<WallMark> wallmarks = gaiaWall.GetRoomWallMarks();
                foreach (WallMark _wm in wallmarks)
                {
                    if (_wm.WallMarkType == WallMarkType.WallColumn || _wm.WallMarkType == WallMarkType.Flue)
                    {
                        Specification3 newSpecification = new Specification3
                        {
                            Width = _wm.Specification.Width,
                            Length = Mathf.FloorToInt(Vector3.Distance(gaiaWall.StartingPoint.ToVector3(), gaiaWall.EndingPoint.ToVector3())),
                            Height = _wm.Specification.Height
                        };
                        // The mark is placed along the wall from its start by half of its new
                        // Length.
                        Vector3 newPos = Vector3.MoveTowards(gaiaWall.StartingPoint.ToVector3(), gaiaWall.EndingPoint.ToVector3(), newSpecification.Length / 2);
                        _wm.UpdateSpecificationAndPosition(newSpecification, newPos, false);
                    }
                }
            }
        }
        /// <summary>
        /// Refits every double-face attachment on each changed wall to that wall's floored length
        /// while keeping its width, height and height from ground, then recentres it along the
        /// wall.
        /// </summary>
        public void changeAllDoubleFaceAttachmentByChangedWall(List<GaiaWall> changedGaiaWalls)
        {
            foreach (GaiaWall gaiaWall in changedGaiaWalls)
            {
                int gaiaWallLength = Mathf.FloorToInt(Vector3.Distance(gaiaWall.StartingPoint.ToVector3(), gaiaWall.EndingPoint.ToVector3()));
                List<DoubleFaceAttachment> wallmarks = gaiaWall.GetDoubleFaceAttachments();
                foreach (DoubleFaceAttachment _wm in wallmarks)
                {
                    if(_wm == null) { continue; }
                    Specification3 newSpecification = new Specification3
                    {
                        Width = _wm.Specification.Width,
                        Length = gaiaWallLength,
                        Height = _wm.Specification.Height
                    };
                    Specification3 displaySpecification;
                    // An attachment that is already set keeps its existing display size. Otherwise
                    // the display size is derived from the new specification times 10, so a 350
                    // wall gives a display Length of 3500.
                    if (_wm.isSetted)
                    {
                        displaySpecification = new Specification3
                        {
                            Width = _wm.displaySpecification.Width,
                            Length = _wm.displaySpecification.Length,
                            Height = _wm.displaySpecification.Height
                        };
                    }
                    else
                    {
                        displaySpecification = new Specification3
                        {
                            Width = _wm.Specification.Width * 10,
                            Length = gaiaWallLength * 10,
                            Height = _wm.Specification.Height * 10
                        };
                    }
                    _wm.UpdUpdateSpecificationAndHeightFromGroundate(newSpecification, _wm.HeightFromGround, false, displaySpecification);

                    // The back-wall match is tested first. An attachment whose back and face are
                    // both this wall gets only its back offset updated, set to half its new
                    // length, which places its middle at the wall's midpoint.
                    if (_wm.AttachedWallBackGUID != null&& _wm.AttachedWallBackGUID == gaiaWall.GUID) 
                    {
                        _wm.UpdateOffsetOfBackWallStartingPoint(_wm.Specification.Length / 2);
                    }
                    else if (_wm.AttachedWallFaceGUID != null && _wm.AttachedWallFaceGUID == gaiaWall.GUID)
                    {
                        _wm.UpdateOffsetOfFaceWallStartingPoint(_wm.Specification.Length / 2);
                    }
                }
            }
        }
        /// <summary>
        /// Merges the marks of all walls, skipping nulls and dropping any mark already collected,
        /// so a mark returned by more than one wall appears once.
        /// </summary>
        public List<WallMark> getCurRoomAllWallMark()
        {
            List<WallMark> wallMarks = new List<WallMark>();
            List<GaiaWall> gaiaWalls = GetWalls();
            foreach (GaiaWall gaiaWall in gaiaWalls)
            {
                List<WallMark> wallmarks = gaiaWall.GetRoomWallMarks();
                foreach (WallMark _wm in wallmarks)
                {
                    if(_wm == null) { continue; }
                    if (!wallMarks.Contains(_wm))
                    {
                        wallMarks.Add(_wm);
                    }
                }
            }
            return wallMarks;
        }
        /// <summary>
        /// Same merge as getCurRoomAllWallMark; a double-face attachment can be returned by both
        /// its face wall and its back wall, and it is kept once.
        /// </summary>
        public List<DoubleFaceAttachment> getCurRoomAllDoubleFaceAttachment()
        {
            List<DoubleFaceAttachment> attachments = new List<DoubleFaceAttachment>();
            List<GaiaWall> gaiaWalls = GetWalls();
            foreach (GaiaWall gaiaWall in gaiaWalls)
            {
                List<DoubleFaceAttachment> _attachments = gaiaWall.GetDoubleFaceAttachments();
                foreach (DoubleFaceAttachment _wm in _attachments)
                {
                    if (_wm == null) { continue; }
                    if (!attachments.Contains(_wm))
                    {
                        attachments.Add(_wm);
                    }
                }
            }
            return attachments;
        }
        /// <summary>
        /// For each changed wall, columns and flues are resized to the wall's floored length and
        /// repositioned by the mark itself, keeping their current height. Every other mark is
        /// snapped back onto the wall line, and beams then have their width recomputed.
        /// </summary>
        public void moveAllWallMarkByChangedWall(List<GaiaWall> changedGaiaWalls)
        {
            foreach (GaiaWall gaiaWall in changedGaiaWalls)
            {
                List<WallMark> wallmarks = gaiaWall.GetRoomWallMarks();
                foreach (WallMark _wm in wallmarks)
                {
                    if (_wm == null) { continue; }
                    if (_wm.WallMarkType == WallMarkType.WallColumn || _wm.WallMarkType == WallMarkType.Flue)
                    {
                        Specification3 newSpecification = new Specification3
                        {
                            Width = _wm.Specification.Width,
                            Length = Mathf.FloorToInt(Vector3.Distance(gaiaWall.StartingPoint.ToVector3(), gaiaWall.EndingPoint.ToVector3())),
                            Height = _wm.Specification.Height
                        };
                        Vector3 newPos = _wm.getWallColumnInWallPosition(newSpecification);
                        // The computed position's y is overwritten so that the column keeps its
                        // current vertical placement.
                        newPos.y = _wm.Position.y;
                        _wm.UpdateSpecificationAndPosition(newSpecification, newPos, false);
                    }
                    else
                    {
                        bool isInLine = false;
                        // Finds the foot of the perpendicular from the mark's x/z position to the
                        // wall line. When the helper reports isInLine, the mark moves to that
                        // foot, keeping its own y.
                        Vector2 footPoint = Vector3Extensions.GetVerticalIntersectionPointExtensionCord(gaiaWall.StartingPoint.ToVector2(), gaiaWall.EndingPoint.ToVector2(), _wm.MyV2Position(),out isInLine);
                        if (isInLine)
                        {
                            _wm.Move(new Vector3(footPoint.x, _wm.Position.y, footPoint.y));
                        }
                        else
                        {
                            bool isInThisSegment = gaiaWall.StartingPoint.ToVector3().CheckPointInSegment(gaiaWall.EndingPoint.ToVector3(), _wm.Position);
                            // When the foot is not usable and the mark's position is off the
                            // segment, the mark is moved to half its length in from whichever end
                            // it is closer to. For example, on a wall from (0,0) to (100,0), a
                            // mark of Length 40 near the end lands at (80,0).
                            if (!isInThisSegment)
                            {
                                Vector2 v1 = new Vector2
                                {
                                    x = gaiaWall.StartingPoint.X,
                                    y = gaiaWall.StartingPoint.Z
                                };
                                Vector2 v2 = new Vector2
                                {
                                    x = gaiaWall.EndingPoint.X,
                                    y = gaiaWall.EndingPoint.Z
                                };
                                Vector2 v3 = new Vector2(_wm.Position.x, _wm.Position.z);
                                if(Vector2.Distance(v3,v1) > Vector2.Distance(v3, v2))
                                {
                                    Vector2 newV3 = Vector2.MoveTowards(v2, v1, (float)(_wm.Specification.Length / 2));
                                    _wm.Move(new Vector3(newV3.x, _wm.Position.y, newV3.y));
                                }
                                else
                                {
                                    Vector2 newV3 = Vector2.MoveTowards(v1, v2, (float)(_wm.Specification.Length / 2));
                                    _wm.Move(new Vector3(newV3.x, _wm.Position.y, newV3.y));
                                }
                            }
                        }
                        if(_wm.WallMarkType == WallMarkType.WallBeam)
                        {
                            _wm.SetWallBeamWidth();
                        }
                    }
                }
            }
        }
        public void moveAllFloorMark()
        {
            List<RoomFloorMark> roomFloorMarks = GetFloorMarks();
            List<GaiaWall> gaiaWalls = GetWalls();
            foreach (RoomFloorMark _rfm in roomFloorMarks)
            {
                if(_rfm == null) { continue; }
                // Only floor marks outside the room move. Each is placed at its projection onto
                // the nearest wall segment and keeps its own y.
                if (!_rfm.Position.IsInRoom(this))
                {
                    // Starting value for the nearest distance; a wall farther than this is never
                    // chosen, and if every wall is, outWall stays null and the mark is left where
                    // it is.
                    float min = 1000000f;
                    GaiaWall outWall = null;
                    Vector2 v2 = Vector2.zero;
                    foreach (GaiaWall gaiaWall in gaiaWalls)
                    {
                        float dis = 0;
                        Vector2 point_Of_Projection = Vector2.zero;
                        Vector3Extensions.GetPointToSegmentDisAndPoint(gaiaWall.StartingPoint.ToVector2(), gaiaWall.EndingPoint.ToVector2(), _rfm.PositionToV2(), out dis, out point_Of_Projection);
                        if (min > dis)
                        {
                            min = dis;
                            outWall = gaiaWall;
                            v2 = new Vector2(point_Of_Projection.x, point_Of_Projection.y);
                        }
                    }
                    if (outWall != null)
                    {
                        _rfm.Move(new Vector3(v2.x, _rfm.Position.y, v2.y));
                    }
                }
            }
        }
        public GaiaRoom Clone()
        {
            return this.Copy();
        }
        /// <summary>
        /// Maps room type codes to display names; any code not listed, including one never set,
        /// returns 其它.
        /// </summary>
        public static string GetRoomName(int roomType)
        {
            switch (roomType)
            {
                case 100:
                    return "主卧";
                case 101:
                    return "客厅";
                case 102:
                    return "餐厅";
                case 103:
                    return "厨房";
                case 104:
                    return "书房";
                case 105:
                    return "储藏室";
                case 106:
                    return "次卧";
                case 110:
                    return "客餐厅";
                case 115:
                    return "儿童房";
                case 120:
                    return "卫浴";
                case 200:
                    return "主卫";
                case 210:
                    return "次卫";
                default:
                    return "其它";
            }
        }
        /// <summary>
        /// Shoelace formula over the points' X and Z in list order, taking the absolute value so
        /// either winding works. For example, (0,0), (100,0), (100,100), (0,100) gives a sum of
        /// 20000, half of that is 10000, and divided by 10000 the result is 1. An empty list gives
        /// 0.
        /// </summary>
        public static float GetGaiaRoomArea(List<GaiaPoint> vectorPoints)
        {
            // 适用凸、凹多边形
            int i = 0;
            int len;
            float area = 0.0f;
            len = vectorPoints.Count;
            for (i = 0; i < len; i++)
            {
                area += vectorPoints[i].X * vectorPoints[(i + 1) % len].Z - vectorPoints[(i + 1) % len].X * vectorPoints[i].Z;

            }

            return (float)Math.Abs(0.5 * area) / 10000;

        }

        /// <summary>
        /// Polygon centroid over X and Z. Each edge's signed area weights the average of its two
        /// endpoints, and the sum is divided by the total signed area, so the sign cancels for
        /// either winding. For example, the square (0,0), (100,0), (100,100), (0,100) gives area
        /// -10000 and sums of -500000, so the result is (50, 50). With no points, or points whose
        /// area is zero, the float division yields NaN or infinity. The result's y stays 0.
        /// </summary>
        public static Vector3 getCenterOfGravityPoint(List<GaiaPoint> mPoints)
        {
            float area = 0.0f;
            float pointX = 0.0f;
            float pointY = 0.0f;
            for (int i = 1; i <= mPoints.Count; i++)
            {
                float current_x = mPoints[i % mPoints.Count].X;
                float current_y = mPoints[i % mPoints.Count].Z;
                float last_x = mPoints[i - 1].X;
                float last_y = mPoints[i - 1].Z;
                float current_area = (current_x * last_y - current_y * last_x) / 2.0f;

                area += current_area;
                pointX += current_area * (current_x + last_x) / 3.0f;
                pointY += current_area * (current_y + last_y) / 3.0f;
            }
            pointX = pointX / area;
            pointY = pointY / area;

            Vector3 mPoint = new Vector3();
            mPoint.x = pointX;
            mPoint.z = pointY;
            return mPoint;
        }
        /// <summary>
        /// Recomputes the width of every beam mark on every wall of the room, skipping null
        /// entries.
        /// </summary>
        public void setRoomAllWallBeamWidth()
        {
            var walls = GetWalls();
            foreach (GaiaWall gaiaWall in walls)
            {
                List<WallMark> wallmarks = gaiaWall.GetRoomWallMarks();
                foreach (WallMark _wm in wallmarks)
                {
                    if (_wm == null) { continue; }
                    if (_wm.WallMarkType == WallMarkType.WallBeam)
                    {
                        _wm.SetWallBeamWidth();
                    }
                }
            }
        }
        /// <summary>
        /// Returns false if any door or pass found on one of the room's walls names a different
        /// wall as its face wall. All walls are still visited after the first such match.
        /// </summary>
        public bool roomCanBeDeleted()
        {
            bool canBeDeleted = true;
            List<GaiaWall> walllist = GetWalls();
            walllist.ForEach(_wall =>
            {
                List<DoubleFaceAttachment> attachments = _wall.GetDoubleFaceAttachments();
                attachments.ForEach(_doubleFaceAttachment => {
                    if (!string.IsNullOrEmpty(_doubleFaceAttachment.AttachedWallFaceGUID) && _doubleFaceAttachment.AttachedWallFaceGUID != _wall.GUID)
                    {
                        if (_doubleFaceAttachment.Type == AttachmentType.Door || _doubleFaceAttachment.Type == AttachmentType.Pass)
                        {
                            canBeDeleted = false;
                        }
                    }
                });
            });
            return canBeDeleted;
        }

        internal void DeleteAllFloorMark()
        {
            var floorMarks = GetFloorMarks();
            // Deletes in reverse order over a list gathered before the loop starts.
            for (int i = floorMarks.Count - 1; i >= 0; i--)
            {
                var floorMark = floorMarks[i];
                floorMark.Delete();
            }
        }

        internal void DeleteAllWallMark()
        {
            var wallMarks = getCurRoomAllWallMark();
            for (int i = wallMarks.Count - 1; i >= 0; i--)
            {
                var wallMark = wallMarks[i];
                wallMark.Delete();
            }
        }

        /// <summary>
        /// For each wall, detaches or deletes its double-face attachments and then deletes the
        /// wall; the room's points are deleted last.
        /// </summary>
        internal void DeleteAllPointAndLineAndDoubleFace()
        {
            var walls = GetWalls();
            // The points are gathered before any wall is deleted, because GetPoints derives them
            // from the room's walls.
            var points = GetPoints();
            for (int i = walls.Count - 1; i >= 0; i--)
            {
                var wall = walls[i];

                var attachments = wall.GetDoubleFaceAttachments();
                for (int j = attachments.Count - 1; j >= 0; j--)
                {
                    var attachment = attachments[j];
                    // A door or pass is deleted outright if it is the entrance or has no face
                    // wall, and is detached from its face wall when that wall is this one. One
                    // whose face wall is another wall is left alone.
                    if (attachment.Type == AttachmentType.Door || attachment.Type == AttachmentType.Pass)
                    {
                        if (attachment.IsEntrance)
                        {
                            attachment.Delete();
                            continue;
                        }
                        if (string.IsNullOrEmpty(attachment.AttachedWallFaceGUID))
                        {
                            attachment.Delete();
                        }
                        else
                        {
                            if(attachment.AttachedWallFaceGUID != null && attachment.AttachedWallFaceGUID == wall.GUID)
                            {
                                attachment.DeleteToFaceWall();
                            }
                        }
                    }
                    else
                    {
                        // For any other attachment, the side facing this wall is removed. If that
                        // was its only wall the attachment is deleted; if the other side is still
                        // attached, only this side is released.
                        if (attachment.AttachedWallFaceGUID == wall.GUID)
                        {
                            if (string.IsNullOrEmpty(attachment.AttachedWallBackGUID))
                            {
                                attachment.Delete();
                            }
                            else
                            {
                                attachment.DeleteToFaceWall();
                            }
                        }
                        else if (attachment.AttachedWallBackGUID == wall.GUID)
                        {
                            if (string.IsNullOrEmpty(attachment.AttachedWallFaceGUID))
                            {
                                attachment.Delete();
                            }
                            else
                            {
                                attachment.DeleteToBackWall();
                            }
                        }
                    }

                }
                wall.Delete();
            }

            for (int i = points.Count - 1; i >= 0; i--)
            {
                var point = points[i];
                point.Delete();
            }
        }

        /// <summary>
        /// Removes only the room through the data context; walls, marks and attachments are cleared
        /// separately by the Delete methods above.
        /// </summary>
        internal void Delete()
        {
            DataContext.DeleteRoom(this);
        }
    }
}
