/*
 * Represents a beam attachment placed in a room, holding its position, the GUID of its room and a
 * Specification3. The Room property resolves the room object lazily through the beam's
 * DataContext. CreateBeam builds a beam with a fresh GUID and registers it with the context.
 * UpdateSpecification, Move and Delete all throw once the beam is marked deleted. WriteToXML and
 * SetValuesFromSelfElement mirror each other: Position and Specification are child elements,
 * RoomGUID is an attribute, and the base class handles the remaining fields last.
 */
using System;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
namespace BrareNia.Attachment
{
    /// <summary>
    /// 样板-横梁
    /// </summary>
    [DataContract(Namespace = "http://Gaia.Lantavia.com")]
    public class Beam : AttachmentBase
    {
        const string _XMLElementName = "Beam";

        public override AttachmentType Type
        {
            get
            {
                return AttachmentType.Beam;
            }
        }

        [DataMember]
        public UnityEngine.Vector3 Position { get; private set; }

        [DataMember]
        internal string RoomGUID { get; private set; }

        /// <summary>
        /// Cache for Room, filled on the first read that finds a room; no method here resets it.
        /// </summary>
        GaiaRoom _room = null;
        /// <summary>
        /// 样板所在房间。虽然该属性为public，但一般是内部调用
        /// </summary>
        public GaiaRoom Room
        {
            get
            {
                // If the lookup yields null the cache stays empty, so the next read repeats the
                // lookup.
                if (_room == null && !string.IsNullOrEmpty(RoomGUID))
                    _room = DataContext.GetRoom(RoomGUID);
                return _room;
            }
        }

        /// <summary>
        /// 样板为定制样板
        /// </summary>
        [DataMember]
        public Specification3 Specification { get; private set; }

        /// <summary>
        /// Each call gets a new GUID, room must be non-null because its GUID is read, and the beam
        /// is added to dataContent before it is returned, so the caller always receives a beam that
        /// is already registered.
        /// </summary>
        internal static Beam CreateBeam(DataContext dataContent,GaiaRoom room,UnityEngine.Vector3 position,Specification3 specification)
        {
            var beam = new Beam
                    {
                        Position = position,
                        GUID = Guid.NewGuid().ToString(),
                        RoomGUID = room.GUID,
                        DataContext = dataContent,
                        Specification = specification
                    };
            dataContent.AddAttachment(beam);

            return beam;
        }

        internal void UpdateSpecification(Specification3 specification, UnityEngine.Vector3 newPosition)
        {
            // This is the same guard as in Move and Delete: any change to a beam whose IsDeleted
            // is set throws instead of editing it.
            if (IsDeleted) throw new System.ExecutionEngineException("地标已经删除.");

            Specification = specification;
            Position = newPosition;

        }

        internal void Move(UnityEngine.Vector3 newPosition)
        {
            if (IsDeleted) throw new System.ExecutionEngineException("地标已经删除.");

            Position = newPosition;
        }

        internal void Delete()
        {
            if (IsDeleted) throw new System.ExecutionEngineException("地标已经删除.");

            // Removal is delegated to the DataContext; this method changes no field of the beam
            // itself.
            DataContext.DeleteAttachment(this);
        }

        public Beam Clone()
        {
            return CloneExtension.Copy<Beam>(this);
        }

        #region XML

        /// <summary>
        /// The element and attribute names written here must match the ones
        /// SetValuesFromSelfElement reads, in the same Position, RoomGUID, Specification order,
        /// before the base fields.
        /// </summary>
        internal void WriteToXML(XmlDocument document, XmlElement selfElement)
        {
            var positionElement = document.CreateElement("Position");
            selfElement.AppendChild(positionElement);
            Position.SetXmlElementAttributes(positionElement);

            this.SetXmlAttribute("RoomGUID", selfElement);

            var specification = document.CreateElement("Specification");
            selfElement.AppendChild(specification);
            Specification.SetXmlElementAttributes(specification);

            //Call the root class method
            WriteToXML(selfElement);
        }

        internal void SetValuesFromSelfElement(XElement selfElement, DataContext dataContext)
        {
            Position = new UnityEngine.Vector3();
            UnityEngine.Vector3 pos;
            pos = new UnityEngine.Vector3();
            // A property cannot be passed by ref, so the vector is filled in the local pos and
            // then assigned to Position.
            Vector3Extensions.SetValues(ref pos, selfElement.Element("Position"));
            Position = pos;

            this.SetValueFromXml("RoomGUID", selfElement);
            // A fresh Specification3 is filled here, so the object held before loading is not
            // modified.
            Specification = new Specification3();
            Specification.SetValues(selfElement.Element("Specification"));

            //Let the base class to handle the rest.
            _SetValuesFromXmlElement(selfElement, dataContext);
        }

        #endregion

    }




}
