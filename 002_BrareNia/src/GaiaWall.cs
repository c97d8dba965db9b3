/*
 * Models one wall of a floor plan as a segment between two points. The points and the wall's room
 * are stored by GUID and resolved lazily through the shared DataContext, alongside
 * display-distance, wall-column relation and arc fields. WriteToXML and SetValuesFromSelfElement
 * round-trip these fields as attributes plus an optional arcPoints child, and each finishes with
 * the shared element data. CreateWall registers a new wall in the context; AddToRoom must follow
 * before Delete or RemoveFromRoom, which throw when no room is set. Neighbouring walls come from
 * the start point's end wall and the end point's start wall, and they drive the collinearity
 * checks and room re-sequencing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using BrareNia.Attachment;
using UnityEngine;

namespace BrareNia
{
    /// <summary>
    /// Serialized as a data contract under a fixed namespace; only members marked DataMember take
    /// part, so unityArcPoints is never carried.
    /// </summary>
    [DataContract(Namespace = "http://Gaia.Lantavia.com")]
    public class GaiaWall : DrawingElement
    {
        /// <summary>
        /// Writes this wall onto selfElement; document is needed only to create the arcPoints
        /// child. Attribute names must match the ones SetValuesFromSelfElement reads back.
        /// </summary>
        internal void WriteToXML(XmlDocument document, XmlElement selfElement)
        {
            XmlStringHelper.SetXmlAttribute(this, "StartingPointGUID", selfElement);
            XmlStringHelper.SetXmlAttribute(this, "EndingPointGUID", selfElement);
            XmlStringHelper.SetXmlAttribute(this, "RoomGUID", selfElement);
            XmlStringHelper.SetXmlAttribute(this, "lengthRelationWallColumnGUID", selfElement);
            XmlStringHelper.SetXmlAttribute(this, "widthRelationWallColumnGUID", selfElement);

            //添加自身属性display
            selfElement.SetAttribute("isSetted", isSetted.ToString());
            selfElement.SetAttribute("displayDistance", displayDistance.ToString());

            //添加自身属性MeasureDistance
            selfElement.SetAttribute("MeasureDistance", MeasureDistance == null ? "" : MeasureDistance.Value.ToString());

            //添加弧形墙的属性isArcWall、方向orientation、深度depth、弧形点
            selfElement.SetAttribute("isArcWall", isArcWall.ToString());
            selfElement.SetAttribute("arcOrientation", arcOrientation.ToString());
            selfElement.SetAttribute("arcDepth", arcDepth.ToString());
            // The child is left out when there are no arc points, and on reading the list then
            // keeps whatever value it already had.
            if (arcPoints != null && arcPoints.Count > 0)
            {
                // This local shadows the arcPoints property; this.arcPoints below still refers to
                // the property.
                XmlElement arcPoints = document.CreateElement("arcPoints");
                selfElement.AppendChild(arcPoints);
                this.arcPoints.ForEach(a =>
                {
                    XmlElement e = document.CreateElement("arcPoint");
                    arcPoints.AppendChild(e);
                    // Each point is written onto its own arcPoint element, which
                    // Vector3Extensions.SetValues reads back.
                    a.SetXmlElementAttributes(e);
                });
            }

            // The common element data is written last, through the single-argument overload.
            WriteToXML(selfElement);
        }

        /// <summary>
        /// Restores a wall from XML. Optional attributes are read only when present, so an element
        /// without them keeps the current values, while malformed numbers or booleans throw from
        /// Parse.
        /// </summary>
        internal void SetValuesFromSelfElement(XElement selfElement, DataContext dataContext)
        {
            XmlStringHelper.SetValueFromXml(this, "StartingPointGUID", selfElement);
            XmlStringHelper.SetValueFromXml(this, "EndingPointGUID", selfElement);
            XmlStringHelper.SetValueFromXml(this, "RoomGUID", selfElement);

            //获取display设定属性
            if (selfElement.Attribute("displayDistance") != null)
                displayDistance = Int32.Parse(selfElement.Attribute("displayDistance").Value);
            if (selfElement.Attribute("isSetted") != null)
                isSetted = bool.Parse(selfElement.Attribute("isSetted").Value);

            // Unlike the point and room GUIDs, the two relation GUIDs are read only when their
            // attribute exists.
            if (selfElement.Attribute("lengthRelationWallColumnGUID") != null)
                XmlStringHelper.SetValueFromXml(this, "lengthRelationWallColumnGUID", selfElement);
            if (selfElement.Attribute("widthRelationWallColumnGUID") != null)
                XmlStringHelper.SetValueFromXml(this, "widthRelationWallColumnGUID", selfElement);

            //获取弧形墙的属性isArcWall、方向orientation、深度depth、弧形点
            if (selfElement.Attribute("isArcWall") != null)
                isArcWall = bool.Parse(selfElement.Attribute("isArcWall").Value);
            if (selfElement.Attribute("arcOrientation") != null)
                arcOrientation = Int32.Parse(selfElement.Attribute("arcOrientation").Value);
            if (selfElement.Attribute("arcDepth") != null)
                arcDepth = Int32.Parse(selfElement.Attribute("arcDepth").Value);

            // arcPoints is replaced with a fresh list only when the child exists.
            if (selfElement.Element("arcPoints") != null)
            {
                this.arcPoints = new List<Vector3>();
                var arcPoints = selfElement.Element("arcPoints").Elements("arcPoint").ToList();
                arcPoints.ForEach(a =>
                {
                    Vector3 v = new Vector3();
                    // Vector3 is a struct, so it is filled by ref before being added.
                    Vector3Extensions.SetValues(ref v, a);
                    this.arcPoints.Add(v);
                });
            }

            //获取自身属性MeasureDistance
            // 可能没有属性，会对其他数据有影响
            MeasureDistance = null;
            // Both a missing attribute and an empty value leave MeasureDistance null because of
            // the reset above.
            if (selfElement.Attribute("MeasureDistance") != null && selfElement.Attribute("MeasureDistance").Value != "") MeasureDistance = int.Parse(selfElement.Attribute("MeasureDistance").Value);
            // The shared element data is loaded last, with the context passed through.
            _SetValuesFromXmlElement(selfElement, dataContext);
        }

        #region 属性

        /// <summary>
        /// The GUID is the stored link; the point object below is only a cache of its lookup.
        /// </summary>
        [DataMember] public string StartingPointGUID { get; private set; }

        private GaiaPoint _startingPoint;

        public GaiaPoint StartingPoint
        {
            get
            {
                // Resolved from the DataContext on first read and cached; ChangeWallStartingPoint
                // clears the cache so the next read looks up the new GUID.
                if (_startingPoint == null && !string.IsNullOrEmpty(StartingPointGUID))
                    _startingPoint = DataContext.GetPoint(StartingPointGUID);
                return _startingPoint;
            }
        }

        [DataMember] internal string EndingPointGUID { get; private set; }

        private GaiaPoint _endingPoint;

        public GaiaPoint EndingPoint
        {
            get
            {
                // Cached the same way as the start point; ChangeWallEndingPoint clears it.
                if (_endingPoint == null && !string.IsNullOrEmpty(EndingPointGUID))
                    _endingPoint = DataContext.GetPoint(EndingPointGUID);
                return _endingPoint;
            }
        }

        [DataMember] internal string RoomGUID { get; private set; }

        private GaiaRoom _Room;

        public GaiaRoom Room
        {
            get
            {
                // The cache is cleared by AddToRoom and RemoveFromRoom so a changed RoomGUID is
                // looked up again.
                if (_Room == null && !string.IsNullOrEmpty(RoomGUID)) _Room = DataContext.GetRoom(RoomGUID);
                return _Room;
            }
        }

        /// <summary>
        /// Null means no measured length has been set; GetNewVector3ByDistance and SetDistance
        /// assign it.
        /// </summary>
        [DataMember] internal int? MeasureDistance { get; private set; }

        #region 墙显示距离相关属性
        
        /// <summary>
        /// 用于记录墙显示距离是否被用户自行设定过
        /// </summary>
        [DataMember]
        public bool isSetted { get; private set; }

        /// <summary>
        /// 用于描述墙显示距离大小，建议使用值域应为 -250~250
        /// </summary>
        [DataMember]
        public int displayDistance { get; private set; }
        #endregion

        #region 墙柱关系相关属性
        /// <summary>
        /// 用于记录墙体的两个方向的墙柱关系描述
        /// 若墙体无墙柱则为""
        /// 具体为：
        /// lengthRelationWallColumnGUID墙体与wallColumn长度方向的关系
        /// widthRelationWallColumnGUID墙体与wallColumn宽度方向的关系
        /// </summary>
        [DataMember]
        public string lengthRelationWallColumnGUID { get; private set; }

        /// <summary>
        /// Empty when there is no relation; setMyLengthRelationWallColumn and
        /// setMyWidthRelationWallColumn leave at most one of the two relation GUIDs non-empty.
        /// </summary>
        [DataMember]
        public string widthRelationWallColumnGUID { get; private set; }
        #endregion

        #region 弧形墙属性
        /// <summary>
        /// 用于判断墙体是否弧形墙，若是弧形墙，则true，若不是，则false
        /// </summary>
        [DataMember]
        public bool isArcWall { get; private set; }
        /// <summary>
        /// 墙体弧度方向，0为往右，1为往左
        /// </summary>
        [DataMember]
        public int arcOrientation { get; private set; }
        /// <summary>
        /// 墙体弧度深度，单位cm
        /// </summary>
        [DataMember]
        public int arcDepth { get; private set; }
        /// <summary>
        /// 墙体弧度点，用于传至服务端
        /// </summary>
        [DataMember]
        public List<Vector3> arcPoints { get; private set; }
        /// <summary>
        /// 墙体弧度点，弧形墙初始化的unity坐标表示的点位置
        /// </summary>
        public List<Vector3> unityArcPoints { get; private set; }
        /// <summary>
        /// Keeps a copy of the given Unity points and builds arcPoints by swapping y and z, so (1,
        /// 2, 3) becomes (1, 3, 2).
        /// </summary>
        public void createArcPoint(List<Vector3> points)
        {
            this.unityArcPoints = new List<Vector3>(points);
            this.arcPoints = new List<Vector3>();
            foreach (var p in unityArcPoints)
            {
                var np = new Vector3(p.x, p.z, p.y);
                this.arcPoints.Add(np);
            }
        }
        #endregion

        #region 判断墙是否属于墙柱宽度关系的墙体属性

        /// <summary>
        /// 用于判断墙体是否属于墙柱的宽度管理范畴
        /// </summary>
        public bool isWallColumnWidthRelationWall
        {
            get
            {
                // Only a GUID longer than five characters counts, so the empty string set by
                // CreateWall or setMyLengthRelationWallColumn gives false.
                if (widthRelationWallColumnGUID != null && widthRelationWallColumnGUID.Length > 5)
                {
                    return true;
                }
                return false;
            }
        }

        #endregion

        #endregion

        #region 墙显示距离设定的方法
        public void setWallDisplayDistance(int displayDistance, bool isUserSet)
        {
            // With isUserSet false nothing changes, neither the flag nor the distance.
            if (isUserSet)
            {
                isSetted = true;
                this.displayDistance = displayDistance;
            }
        }
        internal void setWallDisplayDistanceToFalse()
        {
            // Only the flag is cleared; the stored displayDistance stays as it was.
            isSetted = false;
        }
        #endregion

        internal static GaiaWall CreateWall(GaiaPoint @from, GaiaPoint to)
        {
            // The new wall gets a fresh GUID and the start point's DataContext; RoomGUID stays
            // unset until AddToRoom, and the arc fields keep their defaults.
            GaiaWall wall = new GaiaWall
            {
                StartingPointGUID = @from.GUID,
                EndingPointGUID = to.GUID,
                GUID = Guid.NewGuid().ToString(),
                DataContext = @from.DataContext,
                isSetted = false,
                displayDistance = 0,
                lengthRelationWallColumnGUID = ""
                ,
                widthRelationWallColumnGUID = ""
            };
            // The wall is registered in the context before it is returned, so it is visible to
            // lookups such as GetWall-style queries on that context.
            @from.DataContext.AddWall(wall);
            return wall;
        }

        /// <summary>
        /// 用于设置新的弧形墙对象的相关属性
        /// </summary>
        /// <param name="myArcDepth"></param>
        /// <param name="myArcOrientation"></param>
        internal void setMyArcWall(int myArcDepth, int myArcOrientation)
        {
            this.isArcWall = true;
            updateMyArcWall(myArcDepth, myArcOrientation);
        }

        internal void updateMyArcWall(int myArcDepth, int myArcOrientation)
        {
            // Integer division truncates: 125 gives 12 and 9 gives 0. The orientation is stored
            // unchanged.
            this.arcDepth = myArcDepth / 10;
            this.arcOrientation = myArcOrientation;
        }

        public void ChangeWallStartingPoint(GaiaPoint sp)
        {
            // The cached point is dropped so StartingPoint resolves the new GUID on next access.
            this.StartingPointGUID = sp.GUID;
            _startingPoint = null;
        }

        public void ChangeWallEndingPoint(GaiaPoint ep)
        {
            this.EndingPointGUID = ep.GUID;
            _endingPoint = null;
        }

        public float GetWallRealDistance()
        {
            return Vector3.Distance(StartingPoint.ToVector3(), EndingPoint.ToVector3());
        }

        public GaiaWall GetLastWall()
        {
            // The previous wall is the one whose end point is this wall's start point.
            GaiaWall wall = this.StartingPoint.GetEndPointWall();
            return wall;
        }

        public GaiaWall GetNextWall()
        {
            // The next wall is the one whose start point is this wall's end point.
            GaiaWall wall = this.EndingPoint.GetStartPointWall();
            return wall;
        }

        /// <summary>
        /// 用于检查墙体上是否存在墙柱或烟道
        /// </summary>
        /// <returns></returns>
        public bool wallHaveWallColumn()
        {
            // Marks are matched by WallGUID, and the loop stops at the first column or flue.
            var wallMarkList = GetRoomWallMarks();
            bool haveWallColumn = false;
            foreach (var mark in wallMarkList)
            {
                if (mark.WallMarkType == BrareNia.Attachment.WallMarkType.WallColumn || mark.WallMarkType == BrareNia.Attachment.WallMarkType.Flue)
                {
                    haveWallColumn = true;
                    break;
                }
            }
            return haveWallColumn;
        }

        public bool wallHaveWallColumnOrDoubleFaceAttachment()
        {
            var wallMarkList = GetRoomWallMarks();
            bool haveWallColumn = false;
            foreach (var mark in wallMarkList)
            {
                if (mark.WallMarkType == BrareNia.Attachment.WallMarkType.WallColumn || mark.WallMarkType == BrareNia.Attachment.WallMarkType.Flue)
                {
                    haveWallColumn = true;
                    break;
                }
            }
            // Double-face attachments are looked up only when no column or flue was found.
            if (haveWallColumn == false)
            {
                var list = this.GetDoubleFaceAttachments();
                if (list.Count > 0)
                {
                    haveWallColumn = true;
                }
            }
            return haveWallColumn;
        }

        public Vector3 GetWallCenterPoint()
        {
            // Computed from the two resolved end points by getCenterPointOnLine.
            return StartingPoint.ToVector3().getCenterPointOnLine(EndingPoint.ToVector3());
        }

        internal void AddToRoom(GaiaRoom room)
        {
            // A wall can belong to one room at a time; RemoveFromRoom must run before it is added
            // to another.
            if (!string.IsNullOrEmpty(RoomGUID)) throw new DrawingEngineeException("Wall已经被增加到Room中.");
            RoomGUID = room.GUID;
            _Room = null;
        }

        internal void Delete()
        {
            var doubleFaceAttachments = this.GetDoubleFaceAttachments();
            for (var i = doubleFaceAttachments.Count - 1; i >= 0; i--)
            {
                var doubleFaceAttachment = doubleFaceAttachments[i];
                // An attachment joined to this wall and another only detaches from this wall's
                // side; one attached to a single wall is deleted outright.
                if (!string.IsNullOrEmpty(doubleFaceAttachment.AttachedWallFaceGUID) &&
                    !string.IsNullOrEmpty(doubleFaceAttachment.AttachedWallBackGUID))
                {
                    if (doubleFaceAttachment.AttachedWallFaceGUID == GUID)
                    {
                        doubleFaceAttachment.DeleteToFaceWall();
                    }
                    else if (doubleFaceAttachment.AttachedWallBackGUID == GUID)
                    {
                        doubleFaceAttachment.DeleteToBackWall();
                    }
                }
                else
                {
                    doubleFaceAttachment.Delete();
                }
            }
            // The wall must already be in a room, since RemoveFromRoom throws otherwise; it is
            // flagged deleted before leaving its room and the context.
            this.IsDeleted = true;
            RemoveFromRoom();
            DataContext.DeleteWall(this);
        }

        internal void RemoveFromRoom()
        {
            if (string.IsNullOrEmpty(RoomGUID)) throw new DrawingEngineeException("Wall还没有被增加到Room中.");
            RoomGUID = null;
            _Room = null;
        }

        /// <summary>
        /// Returns the point at the given distance from the start along the start-to-end direction,
        /// and records that distance as MeasureDistance. Example: start (0,0,0), end (100,0,0) and
        /// distance 60 give (60,0,0).
        /// </summary>
        public Vector3 GetNewVector3ByDistance(int distance)
        {
            MeasureDistance = distance;
            var ep = EndingPoint.ToVector3();
            var sp = StartingPoint.ToVector3();
            var etPoint = EndingPoint.ToVector3();
            var dis = Vector3.Distance(sp, etPoint);

            var newVector = Vector3.zero;

            if (dis > distance)
            {
                newVector = Vector3.MoveTowards(sp, etPoint, distance);
            }
            else
            {
                // When distance reaches or exceeds the length, the step is zero or negative, and
                // MoveTowards then moves away from the start point: length 100 and distance 150
                // give a step of -50, ending at (150,0,0).
                newVector = Vector3.MoveTowards(etPoint, sp, dis - distance);
            }
            return newVector;
        }

        /// <summary>
        /// The start point stays fixed and the end point is moved, so the wall's length becomes
        /// distance.
        /// </summary>
        internal void SetDistance(int distance)
        {
            MeasureDistance = distance;
            var newVector = GetNewVector3ByDistance(MeasureDistance.Value);
            EndingPoint.MoveTo(newVector);
        }

        public List<DoubleFaceAttachment> GetDoubleFaceAttachments()
        {
            // Scans every double-face attachment in the context and keeps those whose face or back
            // side is this wall.
            return
                DataContext.GetDoubleFaceAttachments()
                    .Where(t => t.AttachedWallFaceGUID == this.GUID || t.AttachedWallBackGUID == this.GUID)
                    .ToList();
        }

        /// <summary>
        /// Returns the first LBayWindow attachment on the previous wall, or null when there is no
        /// previous wall or none of its attachments has that type.
        /// </summary>
        public DoubleFaceAttachment GetLWinBDoubleFaceAttachments()
        {
            GaiaWall lastWall = GetLastWall();
            DoubleFaceAttachment FacingBay = null;
            if (lastWall == null) return null;
            foreach (DoubleFaceAttachment doubleFaceAttachment in lastWall.GetDoubleFaceAttachments())
            {
                if (doubleFaceAttachment.Type == AttachmentType.LBayWindow)
                {
                    FacingBay = doubleFaceAttachment;
                    break;
                }
            }
            return FacingBay;
        }

        public AttachmentBase AddAttachment(AttachmentType type, int heightFromGround, Specification3 specification)
        {
            return null;
        }

        public GaiaWall Clone()
        {
            return this.Copy();
        }

        public List<WallMark> GetRoomWallMarks()
        {
            // Marks belong to this wall when their WallGUID equals this wall's GUID.
            return
                DataContext.WallMarks.Where(t => t.WallGUID == this.GUID)
                    .ToList();
        }
        /// <summary>
        /// 设置带该墙体的双面附件的房间修改状态，令其关联房间不进行变更，其另一侧房间进行变化
        /// 一面保留，一面生成
        /// </summary>
        public void setWallDoubleFaceChangeRoomStatus()
        {
            // The side attached to this wall is marked to stay unchanged and the other side, if
            // attached, is marked to change; an attachment whose face side is this wall never
            // reaches the back branch.
            var answer = GetDoubleFaceAttachments();
            foreach (var doubleFaceAttachment in answer)
            {
                if (doubleFaceAttachment.AttachedWallFaceGUID != null && doubleFaceAttachment.AttachedWallFaceGUID == this.GUID)
                {
                    doubleFaceAttachment.faceRoomNeedChange = false;
                    if (doubleFaceAttachment.AttachedWallBackGUID != null)
                    {
                        doubleFaceAttachment.backRoomNeedChange = true;
                    }
                }
                else if (doubleFaceAttachment.AttachedWallBackGUID != null && doubleFaceAttachment.AttachedWallBackGUID == this.GUID)
                {
                    doubleFaceAttachment.backRoomNeedChange = false;
                    if (doubleFaceAttachment.AttachedWallFaceGUID != null)
                    {
                        doubleFaceAttachment.faceRoomNeedChange = true;
                    }
                }
            }
        }

        /// <summary>
        /// 以本墙体为起点，按房间点的顺序返回房间内所有墙体
        /// </summary>
        /// <returns>返回一个墙体的排序List</returns>
        public List<GaiaWall> GetReSequenceAllWalls()
        {
            // This wall comes first, then walls starting at points with a Sequence at or above
            // this start point's, then those below it. If GetPoints lists sequences 0 to 3 and
            // this wall starts at 2, points are visited as 2, 3, 0, 1. Union drops repeated
            // points, and Contains skips this wall and any wall already added.
            List<GaiaWall> walls = new List<GaiaWall>();
            walls.Add(this);
            var startPoints = Room.GetPoints().Where(t => t.Sequence >= this.StartingPoint.Sequence).ToList();
            var endPoints = Room.GetPoints().Where(t => t.Sequence < this.StartingPoint.Sequence).ToList();
            List<GaiaPoint> doWallPoint = startPoints.Union(endPoints).ToList();
            foreach (GaiaPoint point in doWallPoint)
            {
                var wall = point.GetStartPointWall();
                if (wall != null && !walls.Contains(wall))
                {
                    walls.Add(wall);
                }
            }
            return walls;
        }
        /// <summary>
        /// 设置墙体的长度墙柱关系，并清除宽度墙柱关系
        /// </summary>
        /// <param name="wallMark"></param>
        public void setMyLengthRelationWallColumn(WallMark wallMark)
        {
            // Setting the length relation clears the width relation, so only one of them holds a
            // GUID.
            lengthRelationWallColumnGUID = wallMark.GUID;
            widthRelationWallColumnGUID = "";
        }
        /// <summary>
        /// 设置墙体的宽度墙柱关系
        /// </summary>
        /// <param name="wallMark"></param>
        public void setMyWidthRelationWallColumn(WallMark wallMark)
        {
            lengthRelationWallColumnGUID = "";
            widthRelationWallColumnGUID = wallMark.GUID;
        }
        /// <summary>
        /// 判断墙体前一段墙是否在同一直线，若是，则true，若不是则false
        /// </summary>
        /// <returns></returns>
        public bool lastWallIsInLine()
        {
            var lastWall = this.GetLastWall();
            if (lastWall != null && lastWall.StartingPoint != null && lastWall.EndingPoint != null && this.EndingPoint != null)
            {
                // The previous wall's two points and this wall's end point are tested on their
                // ToVector2 projections, so they must all resolve first.
                if (Vector3Extensions.ThreePointInLine(lastWall.StartingPoint.ToVector2(), lastWall.EndingPoint.ToVector2(), this.EndingPoint.ToVector2()))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 判断墙体后一段墙是否在同一直线，若是，则true，若不是则false
        /// </summary>
        /// <returns></returns>
        public bool nextWallIsInLine()
        {
            var nextWall = this.GetNextWall();
            if (nextWall != null && nextWall.EndingPoint != null && this.StartingPoint != null && this.EndingPoint != null)
            {
                // The same test runs forward, using this wall's two points and the next wall's end
                // point.
                if (Vector3Extensions.ThreePointInLine(this.StartingPoint.ToVector2(), this.EndingPoint.ToVector2(), nextWall.EndingPoint.ToVector2()))
                {
                    return true;
                }
            }
            return false;
        }

    }
}
