/*
 * Adds an integer height to the base length and width, handling it in both XML methods before
 * delegating to the base.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Linq;
using System.Runtime.Serialization;
namespace BrareNia
{
    [DataContract(Namespace="http://Gaia.example")]
    public class Specification3:Specification2
    {
        [DataMember]
        public int Height { get; set; }

        internal override void SetXmlElementAttributes(XmlElement element)
        {
            // Height is set before the base call, so it precedes Length and Width in the element.
            element.SetAttribute("Height", Height.ToString());
            base.SetXmlElementAttributes(element);
        }
        internal override void SetValues(XElement element)
        {
            // A missing Height attribute throws here, before the base reads anything.
            Height = int.Parse(element.Attribute("Height").Value);
            base.SetValues(element);
        }

    }
}
