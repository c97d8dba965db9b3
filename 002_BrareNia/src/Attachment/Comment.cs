/*
 * Defines a text note placed in 3D space and tied to a room. It holds the text, the point where
 * the note sits and the point it is anchored to. CreateComment builds a note with a new GUID and
 * registers it with the DataContext. Update, Move and Delete change it afterwards, and each of
 * them throws once IsDeleted is set. WriteToXML and SetValuesFromSelfElement store and restore the
 * same fields under the same names, and each finishes with the base-class handling of shared
 * fields. The owning room is looked up from RoomGUID when first needed and then cached.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using UnityEngine;

namespace BrareNia.Attachment
{
    [DataContract(Namespace = "http://Gaia.Lantavia.com")]
    public class Comment : DrawingElement
    {
        private const string _XMLElementName = "Comment";

        /// <summary>
        /// Writes Content through the helper, the two positions as child elements and RoomGUID as
        /// an attribute. These names must match the ones SetValuesFromSelfElement reads.
        /// </summary>
        internal void WriteToXML(XmlDocument document, XmlElement selfElement)
        {
            XmlStringHelper.SetXmlAttribute(this, "Content", selfElement);
            XmlElement contentPositionElement = document.CreateElement("ContentPosition");
            selfElement.AppendChild(contentPositionElement);
            ContentPosition.SetXmlElementAttributes(contentPositionElement);

            XmlElement anchorPositionElement = document.CreateElement("AnchorPosition");
            selfElement.AppendChild(anchorPositionElement);
            AnchorPosition.SetXmlElementAttributes(anchorPositionElement);
            selfElement.SetAttribute("RoomGUID", RoomGUID.ToString());
            // The one-argument overload writes the fields shared with other drawing elements.
            WriteToXML(selfElement);
        }

        /// <summary>
        /// RoomGUID is required here: if the attribute is missing, reading .Value throws a
        /// NullReferenceException.
        /// </summary>
        internal void SetValuesFromSelfElement(XElement selfElement, DataContext dataContext)
        {
            //perform member value setting
            XmlStringHelper.SetValueFromXml(this, "Content", selfElement);
            UnityEngine.Vector3 v;
            v = new Vector3();
            v.SetValues(selfElement.Element("ContentPosition"));
            ContentPosition = v;
            // Reusing v is harmless because Vector3 is a value type, so ContentPosition already
            // holds its own copy.
            v.SetValues(selfElement.Element("AnchorPosition"));
            AnchorPosition = v;
            RoomGUID = selfElement.Attribute("RoomGUID").Value;
            _SetValuesFromXmlElement(selfElement, dataContext);
        }

        /// <summary>
        /// The text content of the comment
        /// </summary>
        [DataMember()]
        public string Content { get; private set; }
        /// <summary>
        /// The 3d position of the comment itself
        /// </summary>
        [DataMember()]
        public UnityEngine.Vector3 ContentPosition { get; private set; }
        /// <summary>
        /// The 3d position where the comment is anchored to.
        /// The line that connects ContentPosition and AnchorPosition is called 'AnchorLine', The line should be perpendicular to the floor surface
        /// </summary>
        [DataMember()]
        public UnityEngine.Vector3 AnchorPosition { get; private set; }

        /// <summary>
        /// the room that is which this attachment belongs to
        /// </summary>
        [DataMember()]
        internal string RoomGUID { get; private set; }

        private GaiaRoom _room = null;
        public GaiaRoom Room
        {
            get
            {
                // Looks the room up only while nothing is cached. An empty RoomGUID yields null,
                // and a lookup that returns null is tried again on the next read.
                if (_room == null)
                    if (!string.IsNullOrEmpty(RoomGUID))
                        _room = DataContext.GetRoom(RoomGUID);
                return _room;
            }
        }

        public static Comment CreateComment(DataContext dataContent, GaiaRoom room, string content, UnityEngine.Vector3 contentPosition, UnityEngine.Vector3 anchorPosition)
        {
            // room must not be null because its GUID is read. The comment is registered with the
            // context before it is returned.
            var comment = new Comment
            {
                RoomGUID=room.GUID,
                DataContext = dataContent,
                ContentPosition = contentPosition,
                AnchorPosition = anchorPosition,
                GUID = Guid.NewGuid().ToString(),
                Content = content,
            };
            dataContent.AddAttachment(comment);
            return comment;
        }

        internal void Update(string newContent)
        {
            if (IsDeleted)
                throw new ExecutionEngineException("物体已经被删除");
            this.Content = newContent;
        }

        internal void Move(UnityEngine.Vector3 newContentPosition, UnityEngine.Vector3 newAnchorPosition)
        {
            if (IsDeleted)
                throw new ExecutionEngineException("物体已经被删除");
            // Every room except the comment's own is tested. If the new content point lies inside
            // any of them, the exception is thrown before either position is assigned. The anchor
            // point is not tested.
            var v = this.DataContext.GetRooms().Where(t => t.GUID != this.RoomGUID).ToList();
            v.ForEach(_room =>
            {
                if (Vector3Extensions.IsInRoom(newContentPosition, _room)) throw new DrawingEngineeException("物体不能放到其他房间里面");
            });

            ContentPosition = newContentPosition;
            AnchorPosition = newAnchorPosition;
        }

        internal void Delete()
        {
            if (IsDeleted)
                throw new ExecutionEngineException("物体已经被删除");
            DataContext.DeleteAttachment(this);
        }

        public Comment Clone()
        {
            return this.Copy();
        }
    }
}
