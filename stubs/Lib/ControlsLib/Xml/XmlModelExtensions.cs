// Stand-in for the maker's ControlsLib.Xml (not served by any registry): reads an XML text into
// an object with XmlSerializer. Written from its caller in 011 (Util/PurchaseUtil.cs).
using System.IO;
using System.Xml.Serialization;

namespace ControlsLib.Xml
{
    public static class XmlModelExtensions
    {
        public static T BuildModel<T>(this string xml)
        {
            using (var reader = new StringReader(xml))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }
    }
}
