/*
 * Singleton that opens embedded resources of its own assembly, with names resolved relative to
 * ResData's namespace; GetResource returns null when no such resource exists.
 */
using System.Reflection;
using System.IO;

namespace Caldazo.Sngpc.App.Data.res
{
    public class ResData
    {
        public static ResData Instance
        {
            get
            {
                return _instance;
            }
        }

        private static ResData _instance = new ResData();

        private ResData()
        {
        }

        public Stream GetResource(string name)
        {
            return GetType().Assembly.GetManifestResourceStream(GetType(), name);
        }       
    }
}
