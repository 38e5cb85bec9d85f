/*
 * Keeps an Access database in a temporary working copy and writes timestamped copies of it back
 * beside the assembly. The constructor points the connection string's data source at a temp file
 * and fills it from the newest matching file in the assembly's directory. CreateConnection then
 * starts a timer that, every 20 seconds, closes the shared connection, copies the temp file out as
 * a new backup and deletes all but the four newest. Dispose runs one last backup and prune after
 * the base disposal.
 */
using System;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using System.Text;
using System.Reflection;
using System.Threading;
using System.Collections;
using System.Collections.Generic;

namespace Bridevan.Biblioteca.DatabaseLib.Factories
{
  public class AccessOleDbFactory : OleDbFactory
  {

    /// <summary>
    /// Orders files by last write time, oldest first; GetBackups reverses the sorted array so the
    /// newest comes first. Anything that is not a FileInfo is rejected with ArgumentException.
    /// </summary>
    private class FileInfoComparer : IComparer
    {
      int IComparer.Compare(Object x, Object y)
      {
        if (! (x is FileInfo)) throw new ArgumentException("object x is not a FileInfo");
        if (! (y is FileInfo)) throw new ArgumentException("object y is not a FileInfo");
        return ((FileInfo)x).LastWriteTime.CompareTo(((FileInfo)y).LastWriteTime);
      }
    }
    /// <summary>
    /// CleanBackups keeps this many of the newest files and deletes the rest.
    /// </summary>
    private const Int32 CINT_DB_MAX_BACKUP = 4;
    /// <summary>
    /// Used as both the timer's due time and its period, in milliseconds: the first backup runs 20
    /// seconds after CreateConnection, then every 20 seconds.
    /// </summary>
    private const Int32 CINT_BACKUP_DELAY = 20000;

    /// <summary>
    /// CreateBackup writes files with this ending; RestoreBackup copies files with this ending by
    /// stream and any other match with File.Copy.
    /// </summary>
    private static readonly string CSTR_BACKUP_EXTENSION = ".cry";

    /// <summary>
    /// Name prefix of each backup, which is written as dataSource.ticks.cry in basePath.
    /// </summary>
    protected string dataSource;

    /// <summary>
    /// Directory of the assembly that holds this type; backups are read from and written to it.
    /// </summary>
    protected string basePath;

    /// <summary>
    /// The working copy the connection really opens: restored into at construction and copied out
    /// on each backup.
    /// </summary>
    protected string tempFile;

    protected Timer backupTimer;

    public AccessOleDbFactory(string connectionString, string dataSource) :
        base(connectionString)
    {

        if (dataSource == null)
          throw new ArgumentNullException("dataSource", "Datasource para o banco de dados é um argumento obrigatório");

        if (dataSource == String.Empty)
        throw new ArgumentNullException("dataSource", "Datasource para o banco de dados é um argumento obrigatório");

        basePath = Path.GetDirectoryName(this.GetType().Assembly.Location);
        this.dataSource = dataSource;
        this.tempFile = Path.GetTempFileName();

        // Only a data source entry that is followed by a semicolon is matched and replaced.
        Regex re = new Regex(@"data source=([^;]*);", RegexOptions.IgnoreCase);
        connection.ConnectionString = re.Replace(connection.ConnectionString, "data source=\"" + this.tempFile + "\";");

        // Must run after tempFile is set. Throws DataException when basePath holds no matching
        // file, so construction fails with no database to load.
        RestoreBackup();
    }

    public override IDbConnection CreateConnection()
    {

      base.CreateConnection();

      // Each call creates a new timer and stores it in backupTimer; the base call's return value
      // is not used, and the shared connection field is returned instead.
      backupTimer = new Timer(new TimerCallback(BackupThread), null, CINT_BACKUP_DELAY, CINT_BACKUP_DELAY);

      return connection;
    }

    private static void CopyStream(Stream source, Stream target)
    {
      byte[] buffer = new byte[81920];
      int read;
      while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
      {
        target.Write(buffer, 0, read);
      }
    }

    private FileInfo[] GetBackups()
    {
      DirectoryInfo di = new DirectoryInfo(basePath);
      // Files are picked by name pattern only, so any matching file in basePath counts, whatever
      // its dataSource prefix.
      FileInfo[] files = di.GetFiles("*.mdb.*");
      
      Array.Sort(files, new FileInfoComparer());
      Array.Reverse(files);
      return files;
    }

    private void CleanBackups()
    {
      FileInfo[] files = GetBackups();

      // Indices 0 to 3 are the four newest; with 6 files, indices 4 and 5, the two oldest, are
      // deleted.
      for (Int32 i = CINT_DB_MAX_BACKUP; i < files.Length; i++)
      {
        File.Delete(files[i].FullName);
      }
    }

    private void CreateBackup()
    {

      // Locking the connection object keeps the timer callback and Dispose from copying at the
      // same time.
      lock (this.connection)
      {

        // The copy is taken with the connection closed, and nothing here reopens it.
        if (connection.State != ConnectionState.Closed)
        {
          connection.Close();
        }

        FileStream fsSource = new FileStream(tempFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        // The tick count makes each name unique and sortable by time; FileMode.CreateNew throws if
        // that name already exists.
        FileStream fsTarget = new FileStream(basePath + "\\" + dataSource + "." + DateTime.Now.Ticks.ToString() + CSTR_BACKUP_EXTENSION, FileMode.CreateNew, FileAccess.Write, FileShare.None);
        CopyStream(fsSource, fsTarget);
        fsTarget.Close();

        fsSource.Close();
      }
    }

    private void RestoreBackup()
    {

      FileInfo[] files = GetBackups();

      if (files.Length == 0)
        throw new DataException("Não foi encontrado o arquivo de banco de dados");

      // The newest file by last write time.
      FileInfo fiBackup = files[0];

      if (fiBackup.FullName.EndsWith(CSTR_BACKUP_EXTENSION))
      {
        FileStream fsSource = new FileStream(fiBackup.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        FileStream fsTarget = new FileStream(tempFile, FileMode.Create, FileAccess.ReadWrite, FileShare.None);
        CopyStream(fsSource, fsTarget);
        fsTarget.Close();

        fsSource.Close();
      }
      else
      {
        File.Copy(fiBackup.FullName, tempFile, true);
      }
    }

    /// <summary>
    /// Quotes are doubled, then ToAccentInsensitive turns vowels and C into bracket classes;
    /// strCondition must not be null. E.g. field Nome, condition "joão", both ends free gives: Nome
    /// like  '%J[OÓÔÖÕoóôöõ][AÀÁÃÄÂaàáãäâ][OÓÔÖÕoóôöõ]%' .
    /// </summary>
    public string Like(string strField, string strCondition, bool blnStartFree, bool blnEndFree)
    {
      StringBuilder sbRet = new StringBuilder();
      sbRet.Append(strField);
      sbRet.Append(" like ");
      sbRet.Append(" '");
      if (blnStartFree)
      {
        sbRet.Append("%");
      }
      sbRet.Append(SQLFormat.ToAccentInsensitive(strCondition.Replace("'", "''")));
      if (blnEndFree)
      {
        sbRet.Append("%");
      }
      sbRet.Append("' ");
      return sbRet.ToString();
    }

    /// <summary>
    /// Order: base disposal, then the timer is stopped, then a final backup followed by pruning.
    /// </summary>
    public override void Dispose()
    {
      base.Dispose();
      backupTimer.Dispose();
      CreateBackup();
      CleanBackups();
    }

    /// <summary>
    /// Timer callback, run on a thread-pool thread; it does the same backup-then-prune as Dispose.
    /// </summary>
    private void BackupThread(object state)
    {
      CreateBackup();
      CleanBackups();
    }

  }

}
