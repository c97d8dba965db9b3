/*
 * Models an opening that sits in a wall and can face two sides, such as a door, window, pass or
 * bay window. It has one wall on the face side and may have another on the back side. The static
 * factories set its type, sizes and display sizes and register it with the DataContext. Wall links
 * are added later through AttachToFaceWall and AttachToBackWall and removed with DeleteToFaceWall
 * and DeleteToBackWall. UpdUpdateSpecificationAndHeightFromGroundate and
 * UpdUpdateLWinSpecificationAndHeightFromGroundate replace the sizes, and an L-shaped bay window
 * keeps a second specification for its B leg. WriteToXML and SetValuesFromSelfElement store and
 * restore the same fields, and the reader accepts several optional attributes and elements.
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
    public class DoubleFaceAttachment : AttachmentBase
    {
        private const string _XMLElementName = "DoubleFaceAttachment";

        /// <summary>
        /// All four Specification3 values must be non-null here. Both factories and
        /// SetValuesFromSelfElement ensure this, filling the LWinB sizes with zeros for ordinary
        /// openings.
        /// </summary>
        internal void WriteToXML(XmlDocument document, XmlElement selfElement)
        {
            selfElement.SetAttribute("IsEntrance", this.IsEntrance.ToString());
            selfElement.SetAttribute("AttachmentType", this.AttachmentType.ToString());
            XmlElement SpecificationElement = document.CreateElement("Specification");
            selfElement.AppendChild(SpecificationElement);
            this.Specification.SetXmlElementAttributes(SpecificationElement);

            XmlElement displaySpecificationElement = document.CreateElement("displaySpecification");
            selfElement.AppendChild(displaySpecificationElement);
            this.displaySpecification.SetXmlElementAttributes(displaySpecificationElement);


            XmlElement LWinBSpecificationElement = document.CreateElement("LWinBSpecification");
            selfElement.AppendChild(LWinBSpecificationElement);
            this.LWinBSpecification.SetXmlElementAttributes(LWinBSpecificationElement);

            XmlElement LWinBdisplaySpecificationElement = document.CreateElement("LWinBDisplaySpecification");
            selfElement.AppendChild(LWinBdisplaySpecificationElement);
            this.LWinBDisplaySpecification.SetXmlElementAttributes(LWinBdisplaySpecificationElement);

            XmlElement CADPositionElement = document.CreateElement("CADPosition");
            selfElement.AppendChild(CADPositionElement);
            CADPosition.SetXmlElementAttributes(CADPositionElement);

            // A null height is written as an empty string, so SetValuesFromSelfElement can tell it
            // apart from zero.
            selfElement.SetAttribute("HeightFromGround", (!this.HeightFromGround.HasValue) ? string.Empty : this.HeightFromGround.Value.ToString());
            selfElement.SetAttribute("OffsetOfFaceWallLineStartingPoint", this.OffsetOfFaceWallLineStartingPoint.ToString());
            selfElement.SetAttribute("OffsetOfBackWallLineStartingPoint", this.OffsetOfBackWallLineStartingPoint.ToString());
            selfElement.SetAttribute("AttachedWallFaceGUID", this.AttachedWallFaceGUID);
            selfElement.SetAttribute("AttachedWallBackGUID", this.AttachedWallBackGUID);
            selfElement.SetAttribute("mirrorX",this.mirrorX.ToString());
            selfElement.SetAttribute("mirrorZ",this.mirrorZ.ToString());
            selfElement.SetAttribute("isSetted", this.isSetted.ToString());
            selfElement.SetAttribute("DisplayMesawidth", this.DisplayMesawidth.ToString());
            XmlStringHelper.SetXmlAttribute(this, "AttachedWallBackGUID", selfElement);
            WriteToXML(selfElement);
        }

        /// <summary>
        /// Attributes read directly through .Value are required and throw when missing: IsEntrance,
        /// AttachmentType, HeightFromGround, both wall GUIDs and both offsets. CADPosition, the
        /// four size elements, the mirror flags, isSetted and DisplayMesawidth are optional.
        /// </summary>
        internal void SetValuesFromSelfElement(XElement selfElement, DataContext dataContext)
        {
            XElement CADPositionElement = selfElement.Element("CADPosition");
            if (CADPositionElement != null)
            {
                this.CADPosition = new UnityEngine.Vector3();
                UnityEngine.Vector3 v;
                v = new Vector3();
                v.SetValues(selfElement.Element("CADPosition"));
                this.CADPosition = v;
            }
            else
            {
                // A missing CADPosition element reads as the origin.
                this.CADPosition = UnityEngine.Vector3.zero;
            }
            this.IsEntrance = bool.Parse(selfElement.Attribute("IsEntrance").Value);
            // Enum.Parse accepts the member name that WriteToXML produced with ToString, and
            // throws on any other text.
            this.AttachmentType = (AttachmentType)Enum.Parse(typeof(AttachmentType), (selfElement.Attribute("AttachmentType").Value));
            this.Specification = new Specification3();
            // Each size starts as a fresh Specification3 and is filled only when its element
            // exists, so an absent element leaves the Specification3 defaults.
            XElement SpecificationElement = selfElement.Element("Specification");
            if (SpecificationElement != null) this.Specification.SetValues(SpecificationElement);
            this.displaySpecification = new Specification3();
            XElement displaySpecificationElement = selfElement.Element("displaySpecification");
            if (displaySpecificationElement != null) this.displaySpecification.SetValues(displaySpecificationElement);

            this.LWinBSpecification = new Specification3();
            XElement LWinBSpecificationElement = selfElement.Element("LWinBSpecification");
            if (LWinBSpecificationElement != null) this.LWinBSpecification.SetValues(LWinBSpecificationElement);

            this.LWinBDisplaySpecification = new Specification3();
            XElement LWinBdisplaySpecificationElement = selfElement.Element("LWinBDisplaySpecification");
            if (LWinBdisplaySpecificationElement != null) this.LWinBDisplaySpecification.SetValues(LWinBdisplaySpecificationElement);

            // For example, HeightFromGround="" gives null and "900" gives 900, while any other
            // non-numeric text makes int.Parse throw.
            if (selfElement.Attribute("HeightFromGround").Value == "")
                this.HeightFromGround = null;
            else
                this.HeightFromGround = int.Parse(selfElement.Attribute("HeightFromGround").Value);

            this.AttachedWallFaceGUID = selfElement.Attribute("AttachedWallFaceGUID").Value;
            this.AttachedWallBackGUID = selfElement.Attribute("AttachedWallBackGUID").Value;
            // Absent mirror and isSetted attributes leave the current values, which are false on a
            // newly constructed instance.
            if (selfElement.Attribute("mirrorX") != null)
            {
                this.mirrorX = bool.Parse(selfElement.Attribute("mirrorX").Value);
            }
            if (selfElement.Attribute("mirrorZ") != null)
            {
                this.mirrorZ = bool.Parse(selfElement.Attribute("mirrorZ").Value);
            }
            if (selfElement.Attribute("isSetted") != null)
            {
                this.isSetted = bool.Parse(selfElement.Attribute("isSetted").Value);
            }
            // Offsets are parsed as plain integers, and no sign check is made on this path; only
            // the Update methods reject negatives.
            this.OffsetOfFaceWallLineStartingPoint = int.Parse(selfElement.Attribute("OffsetOfFaceWallLineStartingPoint").Value);
            this.OffsetOfBackWallLineStartingPoint = int.Parse(selfElement.Attribute("OffsetOfBackWallLineStartingPoint").Value);
            XmlStringHelper.SetValueFromXml(this, "AttachedWallBackGUID", selfElement);
            // A missing wall is written as "" and read back as null, as the engine tests for null.
            if (this.AttachedWallFaceGUID == "") this.AttachedWallFaceGUID = null;
            if (this.AttachedWallBackGUID == "") this.AttachedWallBackGUID = null;
            if (selfElement.Attribute("DisplayMesawidth") != null)
            {
                this.DisplayMesawidth = int.Parse(selfElement.Attribute("DisplayMesawidth").Value);
            }
            else
            {
                // When the attribute is absent, DisplayMesawidth reads as 0.
                this.DisplayMesawidth = 0;
            }
            _SetValuesFromXmlElement(selfElement, dataContext);
        }
        /// <summary>
        /// Private, so the kind is fixed by the factories or by the XML. Callers see it through
        /// Type.
        /// </summary>
        [DataMember()]
        private AttachmentType AttachmentType { get; set; }
        /// <summary>
        /// Reports the stored kind, which lets one class serve several kinds of opening.
        /// </summary>
        public override AttachmentType Type
        {
            get { return this.AttachmentType; }
        }

        /// <summary>
        /// Indicates whether this attachment is the entrance gate of the room.
        /// </summary>
        [DataMember()]
        public bool IsEntrance { get; private set; }
        
        /// <summary>
        /// The specification of the attachment
        /// </summary>
        [DataMember()]
        public Specification3 Specification { get; private set; }
        /// <summary>
        /// The height of the attachment from floor to the lowest point of the attachment.
        /// This is a nullable value because not all kind of attachment can specify this.
        /// </summary>
        [DataMember()]
        public int? HeightFromGround { get; private set; }
        /// <summary>
        /// The offset of the attachment from the one end of the face wall.
        /// The end is called the 'StartingPoint of the face wall'.
        /// Usually the wall should be computed by gaia context.
        /// </summary>
        [DataMember()] 
        public int OffsetOfFaceWallLineStartingPoint { get; private set; }
        
        [DataMember()]
        public bool mirrorX { get; private set; }

        [DataMember()]
        public bool mirrorZ { get; private set; }
        /// <summary>
        /// The offset of the attachment from the one end of the back wall.
        /// The end is called the 'StartingPoint of the back wall'.
        /// Usually the wall should be computed by gaia context.
        /// </summary>
        [DataMember()]
        public int OffsetOfBackWallLineStartingPoint { get; set; }

        /// <summary>
        /// Specify which wall is attached at the face side. 
        /// If this is null, this indicates that this attachment is not attached to face wall
        /// </summary>
        [DataMember()]
        public string AttachedWallFaceGUID { get; private set; }
        /// <summary>
        /// Specify which wall is attached at the back side. 
        /// If this is null, this indicates that this attachment is not attached to back wall
        /// </summary>
        [DataMember()]
        public string AttachedWallBackGUID { get; private set; }

        /// <summary>
        /// The `face wall` that is attached.
        /// Null if this is not attached to face wall.
        /// </summary>
        public GaiaWall faceWall { get { return DataContext.GetWall(AttachedWallFaceGUID); } }

        /// <summary>
        /// The `back wall` that is attached.
        /// Null if this is not attached to back wall.
        /// </summary>
        public GaiaWall backWall { get { return DataContext.GetWall(AttachedWallBackGUID); } }

        /// <summary>
        /// True indicates the rooms that face wall attached to should have some change.
        /// SHOULD NOT BE CALLED BY USERCODE. This is for internal usage (for update)
        /// </summary>
        public bool faceRoomNeedChange { get; set; }
        
        /// <summary>
        /// True indicates the rooms that back wall attached to should have some change.
        /// SHOULD NOT BE CALLED BY USERCODE. This is for internal usage (for update)
        /// </summary>
        public bool backRoomNeedChange { get; set; }

        /// <summary>
        /// Becomes true when sizes are set by the user, or for an L bay window, through the update
        /// methods. Outside creation and reading, nothing in this class sets it back to false.
        /// </summary>
        [DataMember()]
        public bool isSetted { get; private set; }
        
        [DataMember()]
        public Specification3 displaySpecification { get; private set; }
        /// <summary>
        /// L型宽度  为B型宽度
        /// </summary>
        [DataMember()]
        public Specification3 LWinBSpecification { get; private set; }
        [DataMember()]
        public Specification3 LWinBDisplaySpecification { get; private set; }
        /// <summary>
        /// Set at creation from the display width, or from the B leg's width for an L bay window,
        /// and restored from XML. The update methods leave it unchanged.
        /// </summary>
        [DataMember()]
        public int DisplayMesawidth { get; private set; }

        [DataMember()]
        public UnityEngine.Vector3 CADPosition { get; set; }
        /// <summary>
        /// Builds a new Specification3 on each read. Width and height come from the A leg, and
        /// length is the B leg's width. For example, Specification {Width 80, Height 150} with
        /// LWinBSpecification.Width 120 gives {Width 80, Length 120, Height 150}. Changing the
        /// result does not change this attachment.
        /// </summary>
        public Specification3 LWinCSpecification3
        {
            get
            {
                return new Specification3
                {
                    Width = this.Specification.Width,
                    Length = this.LWinBSpecification.Width,
                    Height=this.Specification.Height,
                };
            }
        }

        /// <summary>
        /// Throws if a face wall is already linked, so moving to another face wall requires
        /// DeleteToFaceWall first. The offset is then checked to be non-negative by
        /// UpdateOffsetOfFaceWallStartingPoint.
        /// </summary>
        internal void AttachToFaceWall(GaiaWall wall, int offsetOfWallStartingPoint)
        {
            if (!string.IsNullOrEmpty(AttachedWallFaceGUID))
                throw new DrawingEngineeException("已经附加到正面的增上了.");
            AttachedWallFaceGUID = wall.GUID;
            UpdateOffsetOfFaceWallStartingPoint(offsetOfWallStartingPoint);
        }

        /// <summary>
        /// Back-side counterpart of AttachToFaceWall, with the same one-wall rule and the same
        /// offset check.
        /// </summary>
        internal void AttachToBackWall(GaiaWall wall, int offsetOfWallStartingPoint)
        {
            if (!string.IsNullOrEmpty(AttachedWallBackGUID))
                throw new DrawingEngineeException("已经附加到反面的增上了.");
            AttachedWallBackGUID = wall.GUID;
            UpdateOffsetOfBackWallStartingPoint(offsetOfWallStartingPoint);
        }

        /// <summary>
        /// Clears the link and zeroes the offset, so AttachToFaceWall and canDragToOtherWall treat
        /// the face side as free.
        /// </summary>
        internal void DeleteToFaceWall()
        {
            AttachedWallFaceGUID = null;
            OffsetOfFaceWallLineStartingPoint = 0;
        }

        internal void DeleteToBackWall()
        {
            AttachedWallBackGUID = null;
            OffsetOfBackWallLineStartingPoint = 0;
        }

        /// <summary>
        /// Replaces the main size, the display size and the height together. isSetted is raised
        /// only when isUserSetting is true and is never lowered here. The LWinB sizes and
        /// DisplayMesawidth stay as they were.
        /// </summary>
        internal void UpdUpdateSpecificationAndHeightFromGroundate(Specification3 specification, int? heightFromGround, bool isUserSetting, Specification3 displaySpecification)
        {
            this.Specification = specification;
            this.HeightFromGround = heightFromGround;
            this.displaySpecification = displaySpecification;
            if (isUserSetting)
            {
                this.isSetted = true;
            }
        }

        /// <summary>
        /// Variant for the L bay window: it replaces the sizes of both legs and always marks the
        /// sizes as set.
        /// </summary>
        internal void UpdUpdateLWinSpecificationAndHeightFromGroundate(Specification3 Aspecification, int? heightFromGround, Specification3 AdisplaySpecification, Specification3 Bspecification, Specification3 BdisplaySpecification)
        {
            this.Specification = Aspecification;
            this.HeightFromGround = heightFromGround;
            this.displaySpecification = AdisplaySpecification;
            this.LWinBSpecification = Bspecification;
            this.LWinBDisplaySpecification = BdisplaySpecification;
            this.isSetted = true;
        }

        /// <summary>
        /// Zero is accepted and means the starting point itself. Only negative offsets are
        /// rejected, and no upper limit against the wall length is applied here.
        /// </summary>
        internal void UpdateOffsetOfFaceWallStartingPoint(int offsetOffaseWallStartingPoint)
        {
            if (offsetOffaseWallStartingPoint < 0)
                throw new ExecutionEngineException("Invalid OffsetOfFaceWallLineStartingPoint (" + offsetOffaseWallStartingPoint + ").");
            this.OffsetOfFaceWallLineStartingPoint = offsetOffaseWallStartingPoint;
        }

        internal void UpdateOffsetOfBackWallStartingPoint(int offsetOffaseWallStartingPoint)
        {
            if (offsetOffaseWallStartingPoint < 0)
                throw new ExecutionEngineException("Invalid OffsetOfBackWallLineStartingPoint (" + offsetOffaseWallStartingPoint + ").");
            this.OffsetOfBackWallLineStartingPoint = offsetOffaseWallStartingPoint;
        }

        internal void UpdateMirror(bool mX, bool mZ)
        {
            this.mirrorX = mX;
            this.mirrorZ = mZ;
        }

        /// <summary>
        /// Accepts only the door, pass, window, bay window and French window types, and only a door
        /// may be the entrance; L bay windows go through CreateAttachmentLWin instead. The new
        /// attachment has no walls linked and zero offsets.
        /// </summary>
        internal static DoubleFaceAttachment CreateAttachment(DataContext dataContext, AttachmentType type, Specification3 specification, int heightFromGround, bool isEntrance, bool mirrorX, bool mirrorZ, Specification3 displaySpecification)
        {
            if (type != AttachmentType.Door && type != AttachmentType.Pass && type != AttachmentType.Window
                && type != AttachmentType.BayWindow && type != AttachmentType.FrenchWindow)
                throw new DrawingEngineeException("只有门，窗户，哑口才可以调这这个函数.(DoubleFaceAttachment.CreateAttachment)");
            if (isEntrance && type != AttachmentType.Door)
                throw new DrawingEngineeException("只有门,才可以设置是否为入门附件.(DoubleFaceAttachment.CreateAttachment)");
            // By default the display size is the given size times ten in every dimension, so
            // 90×24×210 becomes 900×240×2100. A non-null displaySpecification replaces this as
            // given, and DisplayMesawidth takes the width of whichever display size is chosen.
            var display = new Specification3
            {
                Width = specification.Width * 10,
                Length = specification.Length * 10,
                Height = specification.Height * 10,
            };
            if (displaySpecification != null)
                display = displaySpecification;
            var attachment = new DoubleFaceAttachment
            {
                Specification = specification,
                HeightFromGround = heightFromGround,
                GUID = Guid.NewGuid().ToString(),
                DataContext = dataContext,
                AttachmentType = type,
                IsEntrance = isEntrance,
                mirrorX = mirrorX,
                mirrorZ = mirrorZ,
                isSetted = false,
                displaySpecification = display,
                LWinBDisplaySpecification = new Specification3 { Width = 0, Length = 0, Height = 0 },
                LWinBSpecification = new Specification3 { Width = 0, Length = 0, Height = 0 },
                DisplayMesawidth = display.Width,
            };
            // Registration happens before the caller receives the object, so the DataContext
            // already lists it.
            dataContext.AddAttachment(attachment);
            return attachment;
        }

        /// <summary>
        /// Builds an LBayWindow from its A and B legs. Both display sizes are the given sizes
        /// scaled by ten, and the B leg's own sizes are kept unchanged. DisplayMesawidth takes the
        /// B leg's Width unscaled, so 60 stays 60. The result is never an entrance, is not mirrored
        /// and is not attached to any wall.
        /// </summary>
        internal static DoubleFaceAttachment CreateAttachmentLWin(DataContext dataContext, Specification3 WinA_Specification, Specification3 WinB_Specification, int heightFromGround)
        {
            var attachment = new DoubleFaceAttachment
            {
                Specification = WinA_Specification,
                HeightFromGround = heightFromGround,
                GUID = Guid.NewGuid().ToString(),
                DataContext = dataContext,
                AttachmentType = AttachmentType.LBayWindow,
                IsEntrance = false,
                mirrorX = false,
                mirrorZ = false,
                isSetted = false,
                displaySpecification = new Specification3
                {
                    Width = WinA_Specification.Width * 10,
                    Length = WinA_Specification.Length * 10,
                    Height = WinA_Specification.Height * 10,
                },
                LWinBDisplaySpecification = new Specification3
                {
                    Width = WinB_Specification.Width * 10,
                    Length = WinB_Specification.Length * 10,
                    Height = WinB_Specification.Height * 10,
                },
                LWinBSpecification = WinB_Specification,
                DisplayMesawidth = WinB_Specification.Width,
            };
            dataContext.AddAttachment(attachment);
            return attachment;
        }

        /// <summary>
        /// Returns false for an entrance or for an opening linked on both sides. An opening linked
        /// on one side or on none returns true.
        /// </summary>
        public bool canDragToOtherWall()
        {
            bool canDrag = true;
            if (IsEntrance)
            {
                canDrag = false;
            }
            else if (!string.IsNullOrEmpty(AttachedWallFaceGUID) && !string.IsNullOrEmpty(AttachedWallBackGUID))
            {
                canDrag = false;
            }
            return canDrag;
        }

        /// <summary>
        /// Marks itself deleted before handing removal to the DataContext.
        /// </summary>
        internal void Delete()
        {
            IsDeleted = true;
            DataContext.DeleteAttachment(this);
        }

        public DoubleFaceAttachment Clone()
        {
            return this.Copy();
        }
    } 
}
