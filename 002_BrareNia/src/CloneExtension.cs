using System.Reflection;

namespace BrareNia
{
    public static class CloneExtension
    {
        /// <summary>
        /// Copy of [DataMember] properties: specifications are copied, since edits change them in
        /// place; other reference-type members are shared, not cloned.
        /// The properties come from typeof(T), not the runtime type.
        /// </summary>
        public static T Copy<T>(this T t) where T : new()
        {
            if (t == null) return default(T);
            var copyObject = new T();
            var properties = ObjectPropertyManager.GetPropertyInfos(typeof(T));

            properties.ForEach(_property =>
            {
                if (!_property.CanRead) return;
                if (!_property.CanWrite) return;

                object propertyValue = _property.GetGetMethod(true).Invoke(t,null);
                if (propertyValue is Specification3) propertyValue = ((Specification3)propertyValue).Copy();

                _property.SetValue(copyObject, propertyValue,null);
            });
            return copyObject;
        }
    }
}
