/*
 * Abstract drawing element that exposes an attachment type; the KnownType entries let
 * data-contract serialization resolve the two listed subclasses.
 */
using System;
using System.Runtime.Serialization;

namespace BrareNia
{
    [DataContract(Namespace="http://Gaia.example")]
    [KnownType(typeof(BrareNia.Attachment.DoubleFaceAttachment))]
    [KnownType(typeof(BrareNia.Attachment.RoomFloorMark))]
    public abstract class AttachmentBase:DrawingElement
    {
        public abstract BrareNia.Attachment.AttachmentType Type { get;}
        protected AttachmentBase()
        {
        }
    }
}
