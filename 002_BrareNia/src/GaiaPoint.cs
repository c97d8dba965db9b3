/*
 * Represents a point of the drawing with X, Y, Z coordinates and a sequence number, registered in
 * a shared DataContext under a GUID. Walls refer to points by GUID, so GetWalls,
 * GetStartPointWall, GetEndPointWall, GetLastPoint and GetNextPoint each scan all walls of the
 * context for a matching start or end GUID. Neighbour lookups then walk the owning room's point
 * list with wrap-around. CreatePoint is the way new points enter the context, and Delete marks the
 * point deleted and removes it there.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using UnityEngine;

namespace BrareNia
{
    [DataContract(Namespace = "http://Gaia.Lantavia.com")]
    public class GaiaPoint : DrawingElement
    {

        #region XMLConvert
        internal void WriteToXML(XmlDocument document, XmlElement selfElement)
        {

            // Coordinates are written with ToString and read back with float.Parse, both using the
            // current culture, so a round trip relies on the same culture on both sides.
            selfElement.SetAttribute("X", X.ToString());
            selfElement.SetAttribute("Y", Y.ToString());
            selfElement.SetAttribute("Z", Z.ToString());
            selfElement.SetAttribute("Sequence", Sequence.ToString());
            // After the own attributes, the single-argument WriteToXML overload handles the
            // remaining element content.
            WriteToXML(selfElement);
        }

        internal void SetValuesFromSelfElement(XElement selfElement, DataContext dataContext)
        {
            // All four attributes are required; a missing one makes Attribute return null and
            // reading Value throws.
            X = float.Parse(selfElement.Attribute("X").Value);
            Y = float.Parse(selfElement.Attribute("Y").Value);
            Z = float.Parse(selfElement.Attribute("Z").Value);
            Sequence = int.Parse(selfElement.Attribute("Sequence").Value);
            _SetValuesFromXmlElement(selfElement, dataContext);
        }
        #endregion
        #region property




        [DataMember]
        public float X
        {
            get; private set;
        }
        [DataMember]
        public float Y
        {
            get; private set;
        }
        [DataMember]
        public float Z
        {
            get; private set;
        }
        [DataMember]
        public int Sequence { get; private set; }


        #endregion
        #region method
        internal void UpdateSequence(int sequence)
        {
            Sequence = sequence;
        }


        internal static GaiaPoint CreatePoint(DataContext dataContent, Vector3 pointF)
        {

            // Each new point gets a fresh GUID and is linked to and registered in the given
            // context before it is returned.
            GaiaPoint point = new GaiaPoint() { X = pointF.x, Y = pointF.y, Z = pointF.z, GUID = Guid.NewGuid().ToString() ,DataContext=dataContent};
            dataContent.AddPoint(point);
            return point;

        }

        internal void ReSetPosition(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public Vector3 ToVector3()
        {
            return new Vector3(X, Y, Z);
        }

        public Vector2 ToVector2()
        {
            // The Vector3(X, Z) has z = 0, and the implicit conversion to Vector2 keeps x and y,
            // giving (X, Z) with Y dropped. Example: (1, 2, 3) becomes (1, 3).
            return new Vector3(X, Z);
        }

        public List<GaiaWall> GetWalls()
        {

            var allWalls = DataContext.GetWalls();
            List<GaiaWall> returnWalls = new List<GaiaWall>();
            allWalls.ForEach(t =>
            {
                if (t.StartingPointGUID == GUID || t.EndingPointGUID == GUID)
                    returnWalls.Add(t);
            });
            return returnWalls;
        }

        public GaiaWall GetStartPointWall()
        {
            var allWalls = DataContext.GetWalls();
            GaiaWall _returnWall = null;
            // When several walls start at this point, the last one in the wall list is returned;
            // null if none.
            allWalls.ForEach(t =>
            {
                if (t.StartingPointGUID == GUID)
                {
                    _returnWall = t;
                }
            });
            return _returnWall;
        }

        public GaiaWall GetEndPointWall()
        {
            var allWalls = DataContext.GetWalls();
            GaiaWall _returnWall = null;
            allWalls.ForEach(t =>
            {
                if (t.EndingPointGUID == GUID)
                {
                    _returnWall = t;
                }
            });
            return _returnWall;
        }

        public GaiaPoint GetLastPoint()
        {
            GaiaPoint returnPoint = null;
            var allWalls = DataContext.GetWalls();
            GaiaWall myWall = null;
            // The last matching wall is used to find the room; the point must belong to at least
            // one wall or reading myWall.Room throws.
            allWalls.ForEach(t =>
            {
                if (t.StartingPointGUID == GUID || t.EndingPointGUID == GUID)
                {
                    myWall = t;
                }
            });

            var points = myWall.Room.GetPoints();
            for (int i = 0; i < points.Count; i++)
            {
                GaiaPoint point = points[i];
                if (point.GUID == GUID)
                {
                    // Wraps around: for room points [A, B, C], the point before A is C.
                    if (i == 0)
                    {
                        returnPoint = points[points.Count - 1];
                    }
                    else
                    {
                        returnPoint = points[i - 1];
                    }
                    break;
                }
            }



            return returnPoint;
        }

        public GaiaPoint GetNextPoint()
        {
            GaiaPoint returnPoint = null;
            var allWalls = DataContext.GetWalls();
            GaiaWall myWall = null;
            allWalls.ForEach(t =>
            {
                if (t.StartingPointGUID == GUID || t.EndingPointGUID == GUID)
                {
                    myWall = t;
                }
            });

            var points = myWall.Room.GetPoints();
            for (int i = 0; i < points.Count; i++)
            {
                GaiaPoint point = points[i];
                if (point.GUID == GUID)
                {
                    // Wraps around: for room points [A, B, C], the point after C is A.
                    if (i == points.Count - 1)
                    {
                        returnPoint = points[0];
                    }
                    else
                    {
                        returnPoint = points[i + 1];
                    }
                    break;
                }
            }


            return returnPoint;
        }

        internal void MoveTo(Vector3 point)
        {
            X = point.x;
            Y = point.y;
            Z = point.z;
        }

        public GaiaPoint Clone()
        {
            return this.Copy();
        }

        public Vector3 GetMMV3()
        {
            // Scales every coordinate by 10, so (1, 2, 3) becomes (10, 20, 30); GetCMV3 returns
            // the stored values unscaled.
            return ToVector3() * 10;
        }

        public Vector3 GetCMV3()
        {
            return ToVector3();
        }

        internal void Delete()
        {
            // The flag is set before the context removes the point, so code reached during removal
            // already sees it as deleted.
            IsDeleted = true;
            DataContext.DeletePoint(this);
        }

        #endregion
    }
}
