/*
 * Builds the Firebird connection string the library uses and checks that the database can be
 * reached. The shared instance builds the string once in its constructor from the injected
 * configuration and the database file location; the two [Inject] fields are read right after the
 * I.Solve(this) call and nothing else here assigns them. TestDatabaseFile reports a missing file,
 * and InitializeDatabase installs the string in FactoryManager and opens one connection with it.
 */
using System;
using System.IO;
using FirebirdSql.Data.FirebirdClient;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using IoC;
using IoC.Attributes;
using Caldazo.Psicotropicos.Lib.Data.ConnectionString;
using Bridevan.Biblioteca.DatabaseLib.Factories;

namespace Caldazo.Psicotropicos.Lib {

	public class AllThingsManager {
		
		/// <summary>
		/// Created during type initialization, so an exception from the constructor surfaces as a
		/// TypeInitializationException on the first access to Instance.
		/// </summary>
		private static readonly AllThingsManager _INSTANCE = new AllThingsManager();
		
		private readonly string _connectionString;
		
		[Inject]
		private ICurrentConfig _currentConfig;
		
		[Inject]
		private IFileSystemService _fileSystemService;

		public AllThingsManager() {
			I.Solve(this);
			

			FileInfo databaseFile = _fileSystemService.DatabaseFile;
			
			ConnectionStringBuilder connectionStringBuilder = new ConnectionStringBuilder();
			// Only when AsUser is false are the embedded files expanded and ServerType set to 1;
			// otherwise ServerType keeps the builder's default.
			if (!_currentConfig.AsUser)
			{
				FactoryManager.Instance.ExpandEmbedded();
				connectionStringBuilder.PropertyBag.ServerType = 1;
			}
			connectionStringBuilder.PropertyBag.User = "SYSDBA";
			connectionStringBuilder.PropertyBag.Password = "masterkey";
			connectionStringBuilder.PropertyBag.Dialect = (3);
			connectionStringBuilder.PropertyBag.Database = databaseFile.FullName;
			connectionStringBuilder.PropertyBag.Pooling = true;
			connectionStringBuilder.PropertyBag.Port = 3050;
			connectionStringBuilder.PropertyBag.MinPoolSize = 3;
			connectionStringBuilder.PropertyBag.MaxPoolSize = 10;
			connectionStringBuilder.PropertyDictionary["Connection lifetime"] = 0;
			connectionStringBuilder.PropertyDictionary["Packet Size"] = 8192;
			// The string is fixed here, so configuration or file changes made after construction
			// are not picked up.
			_connectionString = connectionStringBuilder.ToString();
		}
		
		private string[] _charsets = new string[] {
			"Arabic",
			"ASCII",
			"BIG_5",
			"DOS437",
			"DOS850",
			"DOS860",
			"DOS861",
			"DOS863",
			"DOS865",
			"EUCJ_0208",
			"GB_2312",
			"ISO8859_1",
			"ISO8859_2",
			"KSC_5601",
			"ISO2022",
			"SJIS_0208",
			"UNICODE_FSS",
			"UTF8",
			"WIN1250",
			"WIN1251",
			"WIN1252",
			"WIN1253",
			"WIN1254",
			"WIN1254",
			"WIN1257"
			};

		public string ConnectionString { get {
			return _connectionString;
		}}
		
		public static AllThingsManager Instance { get {
			return _INSTANCE;
		}}

		public void TestDatabaseFile() {
			// Throws rather than returning false, and the message tells the user to set the
			// database location with the advanced configuration app.
			if (!_fileSystemService.HasDatabaseFile) {
				throw new InvalidOperationException(
						"O arquivo de banco de dados não foi encontrado.\r\nConfigure a localização do banco de dados com o aplicativo 'Configuração Avançada'."
						);
			}
		}

		public void InitializeDatabase()
		{
			// Round-tripping through FbConnectionStringBuilder hands the factory the string in the
			// provider's own format.
			FbConnectionStringBuilder args = new FbConnectionStringBuilder(this._connectionString);
			FactoryManager.Instance.InstallFactory(args.ConnectionString);
			FbConnection obj = FactoryManager.Instance.DefaultFactory.Connection as FbConnection;
			try
			{
				// The connection is opened only to test it; Close runs in finally, so a failed
				// Open still closes it before the exception reaches the caller.
				obj.Open();
			}
			finally
			{
				obj.Close();
			}
		}
	}

}
