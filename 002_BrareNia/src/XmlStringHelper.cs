/*
 * Extension methods copy one named string property between an object and an XML attribute of the
 * same name, finding the property through ObjectPropertyManager. SetXmlAttribute writes with
 * System.Xml, and SetValueFromXml reads with LINQ to XML.
 */
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;

namespace BrareNia
{
    /// <summary>
    /// 提供Xml文本输出时，对属性赋值的方法
    /// </summary>
    public static class XmlStringHelper
    {
        /// <summary>
        /// 为XmlElement 添加一个属性节点.特别注意，此方法仅支持对类型为STRING的属性进行操作。其他类型的将会抛出异常
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="propertyName"></param>
        /// <param name="element"></param>
        public static void SetXmlAttribute(this object obj, string propertyName, XmlElement element)
        {
            // SingleOrDefault throws if more than one property has this name; no match gives null
            // and the explicit exception below.
            var propertyInfo = ObjectPropertyManager.GetPropertyInfos(obj.GetType()).SingleOrDefault(t => t.Name == propertyName);
            if (propertyInfo == null)
                throw new System.Exception("未找到属性名称，请确认此属性可读可写.(" + propertyName + ",Type=" + obj.GetType() + ")");

            var value = propertyInfo.GetGetMethod(true).Invoke(obj, null);
            // A null value writes no attribute, so reading the element back later sets the
            // property to null again.
            if (value == null)
                return;
            // The exact runtime type of the value is checked, not the declared property type.
            if (value.GetType() != typeof(string))
                throw new System.Exception("只有属性类型是string的，才可以调用此方法(SetXmlAttribute).(" + propertyName + ",Type=" + obj.GetType() + ")");
            element.SetAttribute(propertyName, value.ToString());
        }

        /// <summary>
        /// 使用XmlElement中的值，对此实例的属性进行赋值（值为类型为STRING的节点）
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="propertyName"></param>
        /// <param name="element"></param>
        public static void SetValueFromXml(this object obj, string propertyName, XElement element)
        {
            var propertyInfo = ObjectPropertyManager.GetPropertyInfos(obj.GetType()).SingleOrDefault(t => t.Name == propertyName);
            if (propertyInfo == null)
                throw new System.Exception("未找到属性名称，请确认此属性可读可写.(" + propertyName + ",Type=" + obj.GetType() + ")");

            string value=null;
            if (element.Attribute(propertyName) != null)
                value = element.Attribute(propertyName).Value;

            // A missing attribute sets the property to null instead of leaving it unchanged, and a
            // property that is not a string makes SetValue throw.
            propertyInfo.SetValue(obj, value, null);
        }
    }
}
