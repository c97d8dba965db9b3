using System.Reflection;

namespace BrareNia
{
    public static class CloneExtension
    {
        /// <summary>
        /// Shallow copy of [DataMember] properties: reference-type members are shared, not cloned.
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

                _property.SetValue(copyObject, propertyValue,null);
            });
            return copyObject;
        }
    }
}
