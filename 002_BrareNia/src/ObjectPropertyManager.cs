/*
 * Caches, per type, the properties marked [DataMember] found by reflection, including non-public
 * and static ones; Copy uses this list to choose what to copy. The first request for a type builds
 * the list under a lock on the dictionary, and later requests return the cached list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using BrareNia;


namespace BrareNia
{
    public class ObjectPropertyManager
    {
     
        private static Dictionary<Type,List<PropertyInfo>> mObjectPropertyInfos=new Dictionary<Type, List<PropertyInfo>>();

        public static List<PropertyInfo>  GetPropertyInfos(Type type)
        {
            if (!mObjectPropertyInfos.ContainsKey(type))
            {
                lock (mObjectPropertyInfos)
                {
                    // Checked again inside the lock so concurrent first requests add the type
                    // once; Add throws on a duplicate key.
                    if (!mObjectPropertyInfos.ContainsKey(type))
                    {
                        mObjectPropertyInfos.Add(type,_GetPropertyInfos(type));
                    }
                }
            }

            return mObjectPropertyInfos[type];
        }

        private static List<PropertyInfo> _GetPropertyInfos(Type type)
        {
            var knownTypeProperties = type.GetProperties(BindingFlags.Public | BindingFlags.NonPublic |
                                                   BindingFlags.Instance | BindingFlags.Static).ToList();
            var returnProperties = new List<PropertyInfo>();

            knownTypeProperties.ForEach(_propertyInfo =>
            {
                if (_propertyInfo.GetCustomAttributes(typeof(DataMemberAttribute),true).Count()>0)
                {
                    // A [DataMember] property lacking a getter or setter makes the lookup throw
                    // before anything is cached, so every later request for that type throws
                    // again.
                    if (_propertyInfo.CanRead && _propertyInfo.CanWrite)
                    {
                        returnProperties.Add(_propertyInfo);
                    }
                    else
                        throw new DrawingEngineeException("Property:" + _propertyInfo.Name + " can't be read or write ,but the property has [DataMember] attribute");
                }

            });
            return returnProperties;
        }
    }
}
