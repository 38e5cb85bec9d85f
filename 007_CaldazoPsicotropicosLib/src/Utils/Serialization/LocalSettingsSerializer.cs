using System.Xml.Serialization;
using Caldazo.Psicotropicos.Lib.RegistryData;

namespace Microsoft.Xml.Serialization.GeneratedAssembly
{
    /// <summary>
    /// Stands where the pre-generated serializer of LocalSettings stood; XmlSerializer does the work.
    /// </summary>
    public sealed class LocalSettingsSerializer : XmlSerializer
    {
        public LocalSettingsSerializer() : base(typeof(LocalSettings))
        {
        }
    }
}
