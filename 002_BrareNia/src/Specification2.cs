/*
 * Holds integer length and width, serialized both as data-contract members and as XML attributes;
 * the two virtual methods form a matching write/read pair that subclasses extend with their own
 * attributes.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Linq;
using System;
using System.Runtime.Serialization;
namespace BrareNia
{
    [DataContract(Namespace="http://Gaia.example")]
    public class Specification2
    {
        [DataMember]
        public int Length { get; set; }
        [DataMember]
        public int Width { get; set; }

        internal virtual void SetXmlElementAttributes(XmlElement element)
        {
            element.SetAttribute("Length", Length.ToString());
            element.SetAttribute("Width", Width.ToString());
        }
        internal virtual void SetValues(XElement element)
        {
            // A missing attribute makes the Value access throw on null, and non-numeric text makes
            // int.Parse throw a FormatException.
            Length = int.Parse(element.Attribute("Length").Value);
            Width = int.Parse(element.Attribute("Width").Value);
        }
    }
}
