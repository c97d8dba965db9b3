/*
 * Converts objects to and from UTF-8 XML text with DataContractSerializer through a memory stream.
 * ToXmlString builds the serializer from the object's runtime type, ToObject from T.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Xml.Serialization;

namespace BrareNia
{
    public static class DataContractSerializerHelper
    {
        public static string ToXmlString(this object obj)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                // obj.GetType() throws on a null object, so null cannot be written.
                DataContractSerializer serviceProSer = new DataContractSerializer(obj.GetType());
                serviceProSer.WriteObject(stream, obj);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static T ToObject<T>(this string str)
        {
            byte[] tempbuffer = Encoding.UTF8.GetBytes(str);
            using (MemoryStream stream = new MemoryStream(tempbuffer))
            {
                DataContractSerializer serviceProSer = new DataContractSerializer(typeof(T));
                try
                {
                    // A read failure is caught and thrown again to the caller.
                    return (T) serviceProSer.ReadObject(stream);
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
        }
    }
}
