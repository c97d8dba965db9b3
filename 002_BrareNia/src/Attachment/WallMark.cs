/*
 * Models a mark placed on a wall, such as a socket, meter, column, flue or beam, as an attachment
 * that belongs to a DataContext and refers to its wall by GUID. The static creators build a mark
 * with a fresh GUID and register it with the context. UpdateSpecificationAndPosition, Move and
 * Delete then change the mark, and each throws once the mark is deleted. The Wall property
 * resolves the GUID lazily through the DataContext, and the geometry helpers use that wall and its
 * room to size beams and place columns in the XZ plane. WriteToXML and SetValuesFromSelfElement
 * write and read matching attribute and element names.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using UnityEngine;

namespace BrareNia.Attachment
{
    [DataContract(Namespace = "http://gaia.drawing.example")]
    public class WallMark : AttachmentBase
    {
        /// <summary>
        /// Cache for the Wall property; it is filled on the first successful lookup by WallGUID.
        /// </summary>
        private GaiaWall _wall;

        private const string _XMLElementName = "WallMark";

        /// <summary>
        /// Fixed type tag: every WallMark reports AttachmentType.WallMark, whatever its
        /// WallMarkType.
        /// </summary>
        public override AttachmentType Type
        {
            get { return AttachmentType.WallMark; }
        }

        [DataMember]
        public WallMarkType WallMarkType { get; private set; }

        [DataMember]
        public Vector3 Position { get; private set; }

        [DataMember]
        internal string WallGUID { get; private set; }

        /// <summary>
        /// Looks the wall up in DataContext only while the cache is empty and a GUID is set. If the
        /// lookup returns null, the next access tries again; with an empty WallGUID no lookup is
        /// made.
        /// </summary>
        public GaiaWall Wall
        {
            get
            {
                if (_wall == null && !string.IsNullOrEmpty(WallGUID))
                {
                    _wall = DataContext.GetWall(WallGUID);
                }

                return _wall;
            }
        }

        [DataMember]
        public Specification3 Specification { get; private set; }

        /// <summary>
        /// False on creation; it becomes true only through UpdateSpecificationAndPosition with
        /// isUserSetting, and nothing here sets it back to false.
        /// </summary>
        [DataMember]
        public bool isSetted { get; private set; }

        /// <summary>
        /// Registers the new mark with dataContent before returning it, so the caller receives an
        /// attachment the context already tracks; wall must be non-null because its GUID is read.
        /// </summary>
        internal static WallMark CreateWallMark(DataContext dataContent, GaiaWall wall, WallMarkType markerType, Vector3 position, Specification3 specification)
        {
            var wallMarker = new WallMark { Position = position, WallMarkType = markerType, GUID = Guid.NewGuid().ToString(), WallGUID = wall.GUID, DataContext = dataContent, Specification = specification , isSetted = false };

            dataContent.AddAttachment(wallMarker);

            return wallMarker;
        }

        /// <summary>
        /// Builds and registers the mark the same way as CreateWallMark, storing the given
        /// markerType unchanged.
        /// </summary>
        internal static WallMark CreateWallColumnOrflue(DataContext dataContent, GaiaWall wall, WallMarkType markerType, Vector3 position, Specification3 specification)
        {
            var wallMarker = new WallMark { Position = position, WallMarkType = markerType, GUID = Guid.NewGuid().ToString(), WallGUID = wall.GUID, DataContext = dataContent, Specification = specification,isSetted = false };

            dataContent.AddAttachment(wallMarker);

            return wallMarker;
        }

        /// <summary>
        /// Builds and registers the mark the same way as CreateWallMark, with isSetted starting
        /// false.
        /// </summary>
        internal static WallMark CreateWallBeam(DataContext dataContent, GaiaWall wall, WallMarkType markerType, Vector3 position, Specification3 specification)
        {
            var wallMarker = new WallMark { Position = position, WallMarkType = markerType, GUID = Guid.NewGuid().ToString(), WallGUID = wall.GUID, DataContext = dataContent, Specification = specification, isSetted = false };

            dataContent.AddAttachment(wallMarker);

            return wallMarker;
        }

        /// <summary>
        /// Replaces both values together; a call with isUserSetting false leaves isSetted as it was
        /// rather than clearing it.
        /// </summary>
        internal void UpdateSpecificationAndPosition(Specification3 specification, Vector3 newPosition, bool isUserSetting)
        {
            if (this.IsDeleted)
                throw new ExecutionEngineException("地标已经被删除.");

            this.Specification = specification;
            this.Position = newPosition;

            if (isUserSetting) isSetted = true;
        }

        /// <summary>
        /// Changes only Position; Specification and isSetted stay as they are.
        /// </summary>
        internal void Move(Vector3 newPosition)
        {
            if (this.IsDeleted)
                throw new ExecutionEngineException("地标已经被删除.");

            this.Position = newPosition;
        }

        internal void Delete()
        {
            if (this.IsDeleted)
                throw new ExecutionEngineException("墙标已经被删除.");

            // IsDeleted is set before the context removal, so a second Delete call throws instead
            // of removing the mark twice.
            this.IsDeleted = true;
            this.DataContext.DeleteAttachment(this);
        }

        private void DeleteWallColumnOrFlueRefreshWall()
        {

        }

        public WallMark Clone()
        {
            return this.Copy();
        }
        /// <summary>
        /// 根据当前在墙上的位置计算墙横梁和横梁包裹的墙的宽度
        /// </summary>
        public void SetWallBeamWidth()
        {
            //1.计算横梁是否和墙的勾连线相交，获得角度值
            Vector3 _wallStartPoint = Wall.StartingPoint.ToVector3();
            Vector3 _wallEndPoint = Wall.EndingPoint.ToVector3();

            Vector2 curPosV2 = new Vector2(Position.x, Position.z);

            // Builds candidate points at distance 10 along the line from the mark toward the wall
            // end; only the first two entries of the returned array are used here.
            Vector2[] extendPointArr = curPosV2.GetLineExtendPoint(new Vector2(_wallEndPoint.x, _wallEndPoint.z), 10);

            Vector3 _newPoint = new Vector3(extendPointArr[0].x, 0f, extendPointArr[0].y);
            Vector3 _newPoint2 = new Vector3(extendPointArr[1].x, 0f, extendPointArr[1].y);
            List<GaiaPoint> roomPoints = Wall.Room.GetPoints();
            List<Vector3> _points = new List<Vector3>();
            roomPoints.ForEach(_point => _points.Add(_point.ToVector3()));

            Vector2 _newPV2 = Vector2.zero;

            // Picks whichever candidate lies inside the room polygon as the direction point for
            // the ray cast below; if neither does, _newPV2 stays at the origin.
            if (_newPoint.IsInPolygon(_points))
            {
                _newPV2 = new Vector2(_newPoint.x, _newPoint.z);
            }
            else if (_newPoint2.IsInPolygon(_points))
            {
                _newPV2 = new Vector2(_newPoint2.x, _newPoint2.z);
            }
            WriteLogContext.WriteLog("twoLineAgnel 11 = " + curPosV2.TwoLineAngle(_newPV2, new Vector2(_wallEndPoint.x, _wallEndPoint.z)) + " p1 = " + curPosV2 + " p2" + _newPV2 + " p3 =" + new Vector2(_wallEndPoint.x, _wallEndPoint.z));

            // Starting value for the nearest-hit search, so any intersection closer than 500000
            // replaces it.
            float _minDis = 500000f;

            // Default width, kept when no other wall of the room is hit; Width is written onto the
            // Specification object itself.
            Specification.Width = 100;
            List<GaiaWall> roomWalls = Wall.Room.GetWalls();
            roomWalls.ForEach(_wall =>
            {
                if (_wall != Wall)
                {
                    Vector2 _displayerPV2 = Vector2.zero;
                    Vector2 _wallSPV2 = new Vector2(_wall.StartingPoint.X, _wall.StartingPoint.Z);
                    Vector2 _wallEPV2 = new Vector2(_wall.EndingPoint.X, _wall.EndingPoint.Z);
                    bool _isIntersect = false;
                    // The line-intersection flag is replaced on the next line by a segment test,
                    // so only a hit that lies on that wall's segment counts.
                    Vector3Extensions.CheckLineAndSegmentIntersection(curPosV2, _newPV2, _wallSPV2, _wallEPV2, out _isIntersect, out _displayerPV2);
                    _isIntersect = Vector3Extensions.CheckPointInSegment(_wall.StartingPoint.ToVector3(), _wall.EndingPoint.ToVector3(), new Vector3(_displayerPV2.x, 0f, _displayerPV2.y));

                    // A hit exactly at the mark's own position is skipped, so it cannot produce a
                    // width of zero.
                    if (_isIntersect && _displayerPV2 != curPosV2)
                    {
                        float _dis = Vector2.Distance(_displayerPV2, curPosV2);

                        if (_minDis > _dis)
                        {
                            _minDis = _dis;
                            // Keeps the nearest hit and floors its distance: hits at 410.2 and
                            // 230.7 leave Width = 230. The Vector2 arguments convert to Vector3
                            // with z = 0, so this equals the 2D distance.
                            Specification.Width = Mathf.FloorToInt(Vector3.Distance(curPosV2, _displayerPV2));
                        }
                    }
                }
            });
        }

        /// <summary>
        /// 获取与墙柱相关联的墙
        /// </summary>
        public List<GaiaWall> getWallColumnWidthRelationWalls()
        {
            List<GaiaWall> walls = new List<GaiaWall>();

            List<GaiaWall> roomWalls = Wall.Room.GetWalls();
            roomWalls.ForEach(_w =>
            {
                // Collects the room's walls whose width is tied to this mark through its GUID; the
                // list is empty when there are none.
                if (_w.widthRelationWallColumnGUID == GUID)
                    walls.Add(_w);
            });

            return walls;
        }
        /// <summary>
        /// 获取墙柱在墙上的坐标（不计算Y的值）
        /// </summary>
        public Vector3 getWallColumnInWallPosition(Specification3 specification)
        {
            Vector3 _v3 = Vector3.zero;

            Vector3 _wallCP = Wall.GetWallCenterPoint();
            // Extends from the wall start toward the wall centre by the given width; entries 2 and
            // 3 of the result are the two candidates tested below.
            Vector2[] extendPoints = Wall.StartingPoint.ToVector2().GetLineExtendPoint(new Vector2(_wallCP.x,_wallCP.z), specification.Width);
            Vector3 _ep_1 = new Vector3(extendPoints[2].x, 0f, extendPoints[2].y);
            Vector3 _ep_2 = new Vector3(extendPoints[3].x, 0f, extendPoints[3].y);

            // Returns the candidate opposite the one inside the room: if entry 2 is inside, entry
            // 3 is returned, and the reverse. When neither is inside, the zero vector is returned,
            // and Y is always 0.
            if (_ep_1.IsInPolygon(Wall.Room))
            {
                _v3 = new Vector3(extendPoints[3].x, _v3.y, extendPoints[3].y);
            }
            else if (_ep_2.IsInPolygon(Wall.Room))
            {
                _v3 = new Vector3(extendPoints[2].x, _v3.y, extendPoints[2].y);
            }

            return _v3;
        }


        public Vector3 GetPositionMMV3()
        {
            // Scales every component by 10, so (12.5, 0, 30) becomes (125, 0, 300);
            // GetPositionCMV3 returns the stored value unchanged.
            return Position * 10f;
        }

        public Vector3 GetPositionCMV3()
        {
            return Position;
        }

        /// <summary>
        /// Projects onto the floor plane by taking x and z, matching how the geometry code above
        /// treats positions.
        /// </summary>
        public Vector2 MyV2Position()
        {
            return new Vector2(Position.x, Position.z);
        }

        internal void WriteToXML(XmlDocument document, XmlElement selfElement)
        {
            // isSetted and WallMarkType are written as attributes in string form, which
            // SetValuesFromSelfElement parses back with bool.Parse and Enum.Parse.
            selfElement.SetAttribute(nameof(isSetted), isSetted.ToString());
            selfElement.SetAttribute(nameof(this.WallMarkType), this.WallMarkType.ToString());
            var positionElement = document.CreateElement(nameof(this.Position));
            selfElement.AppendChild(positionElement);
            this.Position.SetXmlElementAttributes(positionElement);

            XmlStringHelper.SetXmlAttribute(this, nameof(WallGUID), selfElement);
            var specificationElment = document.CreateElement(nameof(this.Specification));
            selfElement.AppendChild(specificationElment);
            this.Specification.SetXmlElementAttributes(specificationElment);

            // Base fields are written last, after this class's own attributes and child elements.
            base.WriteToXML(selfElement);
        }

        internal void SetValuesFromSelfElement(XElement selfElement, DataContext dataContext)
        {
            // isSetted is optional in the XML; when the attribute is absent, the current value is
            // kept.
            if (selfElement.Attribute(nameof(isSetted)) != null)
            {
                isSetted = bool.Parse(selfElement.Attribute(nameof(isSetted)).Value);
            }
            // The WallMarkType attribute must exist and name a member of the enum, otherwise this
            // line throws.
            this.WallMarkType = (WallMarkType)Enum.Parse(typeof(WallMarkType), selfElement.Attribute(nameof(this.WallMarkType)).Value);
            Vector3 position;
            // position is assigned before it is passed by ref, because C# requires a ref argument
            // to be definitely assigned.
            position = default(Vector3);
            Position = default(Vector3);
            Vector3Extensions.SetValues(ref position, selfElement.Element(nameof(this.Position)));
            Position = position;
            XmlStringHelper.SetValueFromXml(this, nameof(WallGUID), selfElement);
            // A new Specification3 object is created before reading, so the loaded mark does not
            // share a specification with any earlier one.
            Specification = new Specification3();
            Specification.SetValues(selfElement.Element(nameof(this.Specification)));

            base._SetValuesFromXmlElement(selfElement, dataContext);
        }

    }
}
