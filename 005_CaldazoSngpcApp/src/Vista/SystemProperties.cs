using System;
using System.Security.Principal;

namespace Caldazo.Sngpc.App.Vista
{
    /// <summary>
    /// Propriedades do sistema operacional usadas na inicialização: se é Windows Vista ou
    /// posterior (com controle de conta de usuário) e se o processo roda como administrador.
    /// </summary>
    public class SystemProperties
    {
        private static readonly SystemProperties _instance = new SystemProperties();

        public static SystemProperties Instance
        {
            get { return _instance; }
        }

        private SystemProperties()
        {
        }

        public bool IsVista
        {
            get
            {
                var os = Environment.OSVersion;
                return os.Platform == PlatformID.Win32NT && os.Version.Major >= 6;
            }
        }

        public bool IsAdmin
        {
            get
            {
                try
                {
                    using (var identity = WindowsIdentity.GetCurrent())
                    {
                        return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }
    }
}
