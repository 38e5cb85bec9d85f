/*
 * Chooses and keeps the database factory for each connection string. InstallFactory reads the
 * provider, database and driver pairs with regular expressions and builds an OleDb, ODBC or
 * Firebird factory. RegisterFactory stores that factory in a table keyed by the whole connection
 * string and also makes it the default. Outside the web a single static manager is kept, while
 * inside it each HTTP request gets its own manager. A named process mutex is exposed for code that
 * must serialize connection work, and outside the web ExpandEmbedded can unpack the Firebird
 * embedded engine from a resource zip next to the application, skipping files already on disk.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Threading;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

using System.Text.RegularExpressions;

namespace Bridevan.Biblioteca.DatabaseLib.Factories
{
    public class FactoryManager
    {
        /// <summary>
        /// Maps each connection string given to InstallFactory to the factory built for it; values
        /// are never null because RegisterFactory rejects a null factory.
        /// </summary>
        private readonly Hashtable factories = new Hashtable();
        private const string MUTEX_CONNECTION_NAME = "DEVICEMANAGER_DB_CONNECTION_NAME";
        /// <summary>
        /// Created lazily by ConnectionMutex and shared by the whole process; OdbcFactory.Dispose
        /// waits on it before disposing its connection.
        /// </summary>
        private static Mutex connectionMutex;

        public static Mutex ConnectionMutex
            {
            get
                {
                // The mutex is named and created unowned (first argument false), so other
                // processes opening the same name share it; a thread that takes it with WaitOne
                // must release it on that same thread.
                if (connectionMutex == null)
                    {
                    connectionMutex = new Mutex (false, "MUTEX_CONNECTION_NAME");
                    }
                return connectionMutex;
                }
            }

        /// <summary>
        /// Static switch read by ExpandEmbedded; setting it to false stops the embedded Firebird
        /// files from being unpacked for every manager in the process.
        /// </summary>
        public static bool ExpandedEnabled = true;

        /// <summary>
        /// Singleton Private Instance
        /// </summary>
        private static FactoryManager TheManager;

        /// <summary>
        /// Nome da fábrica a ser utilizada por default
        /// </summary>
        private Factory defaultFactory = null;

        private FactoryManager ()
            {
            }

        /// <summary>
        /// Singleton Instance
        /// </summary>
        public static FactoryManager Instance
            {
            get
                {
                // Outside ASP.NET the manager lives in a static field, created on first use and
                // kept for the rest of the process.
                if (HttpContext.Current == null)
                    {
                    if (TheManager == null)
                        {
                        TheManager = new FactoryManager ();
                        }

                    return TheManager;
                    }
                else
                    {
                    // In a web request the manager lives in HttpContext.Items, so each request
                    // gets its own factory table and default, and factories installed during one
                    // request are not seen by the next.
                    const string KeyName = "mySingleton";

                    if (!HttpContext.Current.Items.Contains (KeyName))
                        {
                        HttpContext.Current.Items.Add (KeyName, new FactoryManager ());

                        // Usar Pool não é recomendado em WEB.
                        // http://www.firebirdfaq.org/faq383/
                        IntelliConnection.PoolingActive = false;
                        }

                    return (FactoryManager)HttpContext.Current.Items[KeyName];
                    }
                }
            }

        /// <summary>
        /// Define qual é a fábrica default
        /// </summary>
        public Factory DefaultFactory
            {
            get
                {
                return this.defaultFactory;
                }
            set
                {
                // Only a factory already stored by RegisterFactory is accepted; setting null also
                // throws, since no null value is ever stored in the table.
                if (!this.factories.ContainsValue (value))
                    {
                    throw new ArgumentException ("A fábrica precisa ser registrada antes de se tornar default");
                    }

                this.defaultFactory = value;
                }
            }

        public void ExpandEmbedded ()
            {
            // Web applications never unpack the files here, even when ExpandedEnabled is true.
            if (IsWebProject () == false && ExpandedEnabled)
                {
                this.ExpandFirebirdEmbedded ();
                }
            }


        /// <summary>
        /// Retornar a fábrica relativa ao tipo especificado
        /// </summary>
        public Factory GetFactory (string type)
            {
            // Keys are whole connection strings, so the lookup must use exactly the string given
            // to InstallFactory; an unknown key yields null, not an exception.
            if (!this.factories.Contains (type))
                {
                return null;
                }
            else
                {
                return (Factory)this.factories[type];
                }
            }

        /// <summary>
        /// Picks a factory by the provider pair, then the database pair, then the driver pair, and
        /// registers it under the unchanged connection string, which also makes it the default.
        /// Example: "Database=lib.gdb;User=x;" has no provider pair, so provider becomes "lib.gdb".
        /// That matches no case and no driver, but it ends with .gdb, so a FirebirdFactory is
        /// registered.
        /// </summary>
        public void InstallFactory (string connectionString)
            {
            // Algumas conexões possuem a informação do provider na string
            // de conexão, outras indicam o provider em outra proriedade do
            // provedor. Aqui arrumamos isto!
            string provider = this.GetProvider (connectionString);                        
            // When there is no provider pair, the lowercased database value is used as the
            // provider, which lets a .gdb path be recognized in the default branch.
            if (provider == null || provider == string.Empty)
                {
                // Estraí os dados do alias
                provider = this.GetDatabase (connectionString.ToLower ());
                }

            switch (provider)
                {
                    case "microsoft.jet.oledb.4.0":
                        string ms_collection = this.GetDataSource (connectionString);
                        // A Jet provider whose data source is not an .mdb file registers nothing
                        // and raises no error, so GetFactory later returns null for that string.
                        if (ms_collection.EndsWith (".mdb"))
                            {
                            this.RegisterFactory (connectionString, new OleDbFactory (connectionString));
                            }
                        break;

                    case "msdasql.1":
                        this.RegisterFactory (connectionString, new OleDbFactory (connectionString));
                        break;

                    case "sqloledb.1":
                        this.RegisterFactory (connectionString, new OleDbFactory (connectionString));
                        break;
                    default:
                        // Only two ODBC driver names are recognized, compared in lowercase.
                        string driver = this.GetDriver (connectionString);
                        if (driver != null)
                            {
                            switch (driver)
                                {
                                case "postgresql":
                                    this.RegisterFactory (connectionString, new OdbcFactory (connectionString));
                                    // return leaves before the Firebird check below, which would
                                    // otherwise throw for a string with no .gdb or .fdb database.
                                    return;

                                case "{postgresql unicode}":
                                    this.RegisterFactory (connectionString, new OdbcFactory (connectionString));
                                    return;
                                }
                            }

                        // -----------------------------------------------------
                        // Vamos assumir nos outros casos que é FIREBIRD
                        // -----------------------------------------------------
                        string db = this.GetDatabase (connectionString);
                        // Quotes around the path are trimmed so a quoted file still matches; e.g.
                        // 'C:\data\lib.fdb', already lowercased by GetDatabase, becomes
                        // c:\data\lib.fdb.
                        db = db.Trim (new char[] { '\"', '\'' });
                        if (provider.EndsWith (".gdb") || db.EndsWith (".fdb"))
                            {
                            this.RegisterFactory (connectionString, new FirebirdFactory (connectionString));
                            }
                        else
                            {
                            // Any other string ends here, so an unrecognized provider fails when
                            // the factory is installed rather than when it is first used.
                            throw new DataException ("O provider " + provider + " não é suportado nesta versão");
                            }
                        break;
                }
            }

        public bool IsWebProject ()
            {
            if (HttpContext.Current != null)
                {
                // Web Aplication
                return true;
                }
            else
                {
                // Console or Winform Application 
                return false;
                }
            }

        /// <summary>
        /// Registra uma fábrica com um tipo específico e uma instância de fábrica
        /// </summary>
        internal void RegisterFactory (string type, Factory factory)
            {
            if (type == null)
                {
                throw new ArgumentNullException ("type",
                    "String identificador do tipo de fábrica é obrigatório");
                }

            if (factory == null)
                {
                throw new ArgumentNullException ("factory",
                    "Instância para a fábrica é obrigatória");
                }

            // A repeated connection string keeps the factory already in the table, yet the new
            // instance still becomes the default; GetFactory then returns the older one while
            // DefaultFactory returns the newer.
            if (this.factories.Contains (type))
                {
                this.defaultFactory = factory;
                return;
                }

            this.factories.Add (type, factory);
            this.defaultFactory = factory;
            }

        /// <summary>
        /// UnRegisters the factory.
        /// </summary>
        internal void UnregisterFactory (string type)
            {
            if (type == null)
                {
                throw new ArgumentNullException ("type",
                    "String identificador do tipo de fábrica é obrigatório");
                }

            // Removing an unknown type throws, unlike GetFactory, which returns null; the default
            // factory is left as it was, even when it is the one removed.
            if (!this.factories.Contains (type))
                {
                throw new ArgumentException ("Fábrica do tipo " + type +
                    " não foi registrada");
                }

            this.factories.Remove (type);
            }

        private void ExpandFirebirdEmbedded ()
            {
            // Off Windows there is nothing to unpack: the embedded engine is the system's client
            // library (Debian: libfbclient.so.2), which FirebirdFactory names in the connection.
            if (Environment.OSVersion.Platform == PlatformID.Unix || Environment.OSVersion.Platform == PlatformID.MacOSX)
                {
                return;
                }

            Stream embeddedFilesStorage = null;

            // The choice follows the bitness of the running process, not of Windows, because a
            // native engine must match the process that loads it.
            if (this.IsWin64 ())
                {
                embeddedFilesStorage = this.GetType ().Assembly.GetManifestResourceStream ("Bridevan.Biblioteca.DatabaseLib.DbDependency.Win64.firebird.zip");
                }
            else
                {
                embeddedFilesStorage = this.GetType ().Assembly.GetManifestResourceStream ("Bridevan.Biblioteca.DatabaseLib.DbDependency.Win32.firebird.zip");
                }

            ZipFile embeddedZipFile = new ZipFile (embeddedFilesStorage);
            
            foreach (ZipEntry entry in embeddedZipFile)
                {
                // Every entry is written under AppDomain.CurrentDomain.BaseDirectory with '/'
                // turned into '\'; e.g. an entry "intl/fbintl.dll" becomes BaseDirectory +
                // "intl\fbintl.dll".
                string qualifiedOuputName = (AppDomain.CurrentDomain.BaseDirectory + entry.Name).Replace ('/', '\\');
                
                if (entry.IsDirectory)
                    {
                    if (!Directory.Exists (qualifiedOuputName))
                        {
                        Directory.CreateDirectory (qualifiedOuputName);
                        }
                    }
                else if (entry.IsFile)
                    {
                    // The parent folder is everything before the last backslash, created first
                    // because a zip can hold a file without a separate entry for its folder.
                    string directoryName = qualifiedOuputName.Substring (0, qualifiedOuputName.LastIndexOf (@"\"));
                    if (!Directory.Exists (directoryName))
                        {
                        Directory.CreateDirectory (directoryName);
                        }

                    // Existing files are left untouched, so files already on disk are never
                    // replaced by the packed ones and a repeated run only fills in what is
                    // missing.
                    if (!File.Exists (qualifiedOuputName))
                        {
                        using (Stream output = new FileStream (qualifiedOuputName, FileMode.Create, FileAccess.Write))
                            {
                            using (Stream dependency = embeddedZipFile.GetInputStream (entry))
                                {
                                // Copies in 2048-byte blocks until Read returns 0 at the end of
                                // the entry.
                                byte[] buffer = new byte[2048];
                                int currentBytesRead = 0;

                                while ((currentBytesRead = dependency.Read (buffer, 0, buffer.Length)) > 0)
                                    {
                                    output.Write (buffer, 0, currentBytesRead);
                                    }
                                }
                            }
                        }
                    }
                }
            }

        private string GetDatabase (string connectionString)
            {
            // The value ends at the next ';' or at the end of the string. When the pair is not
            // found, Groups[1].Value is empty, so this returns an empty string rather than null.
            Regex expression = new Regex (@"database=([^;]*)(?:;|$)", RegexOptions.IgnoreCase);
            Match match = expression.Match (connectionString);

            if (match.Groups.Count < 1)
                {
                return null;
                }
            else
                {
                // The value keeps any quotes around the path, which InstallFactory trims before
                // checking the extension.
                return match.Groups[1].Value.ToLower ();
                }
            }

        private string GetDataSource (string connectionString)
            {
            // Unlike GetDatabase, this pattern needs a ';' after the value, so a data source pair
            // at the very end of the string yields an empty value and the Jet case registers
            // nothing.
            Regex expression = new Regex (@"data source=([^;]*);", RegexOptions.IgnoreCase);
            Match match = expression.Match (connectionString);

            if (match.Groups.Count < 1)
                {
                throw new ArgumentException ("O string de conexão com o banco de dados não apresenta um data source", "connectionString");
                }

            return match.Groups[1].Value.ToLower ();
            }

        private string GetDriver (string connectionString)
            {
            // The value is lowercased, and it is empty when the pair is missing or has no
            // trailing ';'.
            Regex expression = new Regex (@"driver=([^;]*);", RegexOptions.IgnoreCase);
            Match match = expression.Match (connectionString);

            if (match.Groups.Count < 1)
                {
                return null;
                }
            else
                {
                return match.Groups[1].Value.ToLower ();
                }
            }

        private string GetProvider (string connectionString)
            {
            // The value is lowercased, and it is empty when the pair is missing or has no
            // trailing ';'.
            Regex expression = new Regex (@"provider=([^;]*);", RegexOptions.IgnoreCase);
            Match match = expression.Match (connectionString);

            if (match.Groups.Count < 1)
                {
                return null;
                }
            else
                {
                return match.Groups[1].Value.ToLower ();
                }
            }

        private bool IsWin64 ()
            {
            // IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit one; any other size throws.
            if (IntPtr.Size == 4)
                {
                return false;
                }
            else if (IntPtr.Size == 8)
                {
                return true;
                }
            else
                {
                throw new InvalidOperationException (
                    "The future is now!");
                }
            }

        /// <summary>
        /// Deletes the first provider pair, together with its ';', from the caller's string. With
        /// no match Groups[0] has index 0 and length 0, so Remove(0, 0) leaves the string as it
        /// was.
        /// </summary>
        private void RemoveProvider (ref string connectionString)
            {
            Regex expression = new Regex (@"provider=([^;]*);", RegexOptions.IgnoreCase);
            Match match = expression.Match (connectionString);

            if (match.Groups.Count >= 1)
                {
                connectionString = connectionString.Remove (match.Groups[0].Index, match.Groups[0].Length);
                }
            }

        }
    }
