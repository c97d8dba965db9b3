/*
 * Base for drawing elements identified by a GUID string: equality and hashing use only the GUID
 * plus the exact runtime type, and subclasses round-trip GUID and IsDeleted through XML
 * attributes, with reading also attaching the element to a DataContext.
 */
using System;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using UnityEngine;

namespace BrareNia
{
    [DataContract(Namespace = "http://gaia-drawing.example")]
    public abstract class DrawingElement
    {
        [DataMember]
        public string GUID { get; protected set; }

        [DataMember]
        public bool IsDeleted { get; protected set; }

        public DataContext DataContext { get; protected set; }

        public bool HasRender { get; set; }

        public override bool Equals(object obj) 
        {
            if (null == obj) return false;
            // The runtime types must match exactly, so elements of different subclasses that share
            // a GUID are unequal.
            if(obj.GetType() != GetType()) return false;
            return GUID == (obj as DrawingElement).GUID;
        }

        internal void ResetDataContext(DataContext dataContext) 
        {
            DataContext = dataContext;
        }

        public override int GetHashCode()
        {
            // GUID must be set before hashing, since a null GUID throws here.
            return GUID.GetHashCode();
        }

        protected void WriteToXML(XmlElement selfElement)
        {
            XmlStringHelper.SetXmlAttribute(this, "GUID", selfElement);
            selfElement.SetAttribute("IsDeleted", IsDeleted.ToString());
        }

        protected void _SetValuesFromXmlElement(XElement selfElement, DataContext dataContext)
        {
            ResetDataContext(dataContext);
            XmlStringHelper.SetValueFromXml(this, "GUID", selfElement);
            // Reads back the True or False text that WriteToXML writes; a missing attribute or any
            // other text throws.
            IsDeleted = bool.Parse(selfElement.Attribute("IsDeleted").Value);
        }
    }
}
