/*
 * Stores a house's floor height and serializes it, together with the inherited child values, to
 * and from XML; the room list is not kept here but is read from the shared DataContext on each
 * access. WriteToXML and SetValues are the matching write/read pair: one appends a single named
 * element carrying a Height attribute, the other finds that element under a parent and parses it
 * back.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Linq;
using UnityEngine;

namespace BrareNia
{
    /// <summary>
    /// Gaia方案文件的 房屋 的数据结构
    /// </summary>
    [DataContract(Namespace = "http://Gaia.Lantavia.com")]
    public class GaiaHouse : DrawingElement
    {
        /// <summary>
        /// XML结构的 房屋 元素名称
        /// </summary>
        const string _XMLElementName = "GaiaHouse";

        /// <summary>
        /// 地面离楼面的高度
        /// </summary>
        [DataMember]
        public int Height { get; private set; }
        /// <summary>
        /// 存储在此房屋中的所有房间信息
        /// </summary>
        public List<GaiaRoom> Rooms { get { return DataContext.GetRooms(); } }
       
        /// <summary>
        /// 设置跟施工地面的距离
        /// </summary>
        public void SetHeight(int height )
        {
            Height = height;
        }

        /// <summary>
        /// 克隆当前实例
        /// </summary>
        public GaiaHouse Clone()
        {
            return this.Copy<GaiaHouse>();
        }

        internal void WriteToXML(System.Xml.XmlDocument document, System.Xml.XmlElement parentElement)
        {
            var element = document.CreateElement(_XMLElementName);
            parentElement.AppendChild(element);
            //设置属性值
            element.SetAttribute("Height", Height.ToString());

            //设置子元素的VALUES
            WriteToXML(element);
        }

        internal void SetValues(XElement parentElement, DataContext dataContext)
        {
            // If the house element is missing, Height and the child values stay as they were and
            // nothing is thrown.
            if (parentElement.Element(_XMLElementName) == null)
                return;

            var ele = parentElement.Element(_XMLElementName);
            // Unlike a missing element, a missing Height attribute or a non-numeric value throws
            // here instead of being skipped.
            this.Height = int.Parse(ele.Attribute("Height").Value);
            //给子元素设置VALUES
            _SetValuesFromXmlElement(ele, dataContext);
        }
    }
}
