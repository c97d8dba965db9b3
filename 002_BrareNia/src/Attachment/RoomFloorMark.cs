/*
 * Represents a mark drawn on a room's floor. It holds a mark kind, a 3D position, a size and the
 * GUID of the room it belongs to. CreateRoomFloorMark builds one with a new GUID and registers it
 * with the DataContext. UpdateSpecification, Move and Delete change it later and throw once
 * IsDeleted is set. WriteToXML and SetValuesFromSelfElement write and read the same attribute and
 * element names, with the base class handling shared fields last.
 */
using System;
using System.Runtime.Serialization;

using System.Xml;
using System.Xml.Linq;
using UnityEngine;

namespace BrareNia.Attachment
{
    /// <summary>
    /// Represents the mark that is depicted on the floor of the room.
    /// </summary>
    [DataContract(Namespace = "http://Gaia.Lantavia.com")]
    public class RoomFloorMark : AttachmentBase
    {
        private const string _XMLElementName = "RoomFloorMark";

        internal void WriteToXML(XmlDocument document, XmlElement selfElement)
        {
            selfElement.SetAttribute("RoomFloorMarkType", this.RoomFloorMarkType.ToString());
            XmlElement positionElement = document.CreateElement("Position");
            selfElement.AppendChild(positionElement);
            Position.SetXmlElementAttributes(positionElement);
            XmlStringHelper.SetXmlAttribute(this, "RoomGUID", selfElement);
            XmlElement SpecificationElement = document.CreateElement("Specification");
            selfElement.AppendChild(SpecificationElement);
            this.Specification.SetXmlElementAttributes(SpecificationElement);
            WriteToXML(selfElement);
        }

        internal void SetValuesFromSelfElement(XElement selfElement, DataContext dataContext)
        {
            // RoomFloorMarkType is required and must be a member name, as written by ToString in
            // WriteToXML.
            this.RoomFloorMarkType = (RoomFloorMarkType)Enum.Parse(typeof(RoomFloorMarkType), (selfElement.Attribute("RoomFloorMarkType").Value));
            this.Position = new UnityEngine.Vector3();
            UnityEngine.Vector3 v;
            v = new Vector3();
            v.SetValues(selfElement.Element("Position"));
            this.Position = v;
            XmlStringHelper.SetValueFromXml(this, "RoomGUID", selfElement);

            this.Specification = new Specification3();
            this.Specification.SetValues(selfElement.Element("Specification"));
            _SetValuesFromXmlElement(selfElement, dataContext);
        }

        /// <summary>
        /// Always returns RoomFloorMark, whatever RoomFloorMarkType holds; the finer kind is kept
        /// in RoomFloorMarkType.
        /// </summary>
        public override AttachmentType Type
        {
            get
            {
                return AttachmentType.RoomFloorMark;
            }
        }
        [DataMember()]
        public RoomFloorMarkType RoomFloorMarkType { get; private set; }
        [DataMember()]
        public UnityEngine.Vector3 Position { get; private set; }
        [DataMember()]
        internal string RoomGUID { get; private set; }

        private GaiaRoom _room = null;
        public GaiaRoom Room { 
            get
            {
                // Resolves the room once and caches it. With an empty RoomGUID the result is null,
                // and a lookup that returns null is repeated on the next read.
                if (_room == null)
                    if (!string.IsNullOrEmpty(RoomGUID))
                        _room=DataContext.GetRoom(RoomGUID);
                return _room;
            } 
        }

        [DataMember()]
        public Specification3 Specification { get; private set; }

        /// <summary>
        /// Projects the position onto the floor plane by keeping x and z and dropping the height y,
        /// so (3, 0.5, 7) becomes (3, 7).
        /// </summary>
        public UnityEngine.Vector2 PositionToV2()
        {
            return new UnityEngine.Vector2(Position.x,Position.z);
        }


        /// <summary>
        /// room must not be null because its GUID is stored. The mark is registered with the
        /// context before it is returned.
        /// </summary>
        internal static RoomFloorMark CreateRoomFloorMark(DataContext dataContent, GaiaRoom room, RoomFloorMarkType markerType,  UnityEngine.Vector3 position,Specification3 specification)
        {
            var attachment= new RoomFloorMark
            {
                Position = position,
                RoomFloorMarkType = markerType,
                GUID = Guid.NewGuid().ToString(),
                RoomGUID=room.GUID,
                DataContext=dataContent,
                Specification=specification
            };
            dataContent.AddAttachment(attachment);
            return attachment;
        }

        internal void UpdateSpecification(Specification3 specification)
        {
            if (this.IsDeleted)
                throw new ExecutionEngineException("RoomFloorMark has been deleted.");
            Specification = specification;
        }

        /// <summary>
        /// Unlike Comment.Move, this makes no room check, so any position is accepted.
        /// </summary>
        internal void Move(UnityEngine.Vector3 newPosition)
        {
            if (this.IsDeleted)
                throw new ExecutionEngineException("RoomFloorMark has been deleted.");
            Position = newPosition;
        }

        /// <summary>
        /// Hands removal to the DataContext once the deletion check has passed.
        /// </summary>
        internal void Delete()
        {
            if (this.IsDeleted)
                throw new ExecutionEngineException("RoomFloorMark has been deleted.");
            DataContext.DeleteAttachment(this);
        }

        public RoomFloorMark Clone()
        {
            return this.Copy();
        }
    } 
}
