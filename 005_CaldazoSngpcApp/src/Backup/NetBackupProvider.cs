/*
 * Produces a fresh backup in a temporary folder and uploads it to a remote endpoint as the
 * mandatory backup, sending the store identity in the query string. SendRequiredNetBackup opens a
 * temporary directory under the user folder and asks the backup idle process to write a copy there
 * through the simple-copy provider. It then builds the URL and retries the upload. Success and
 * failure are both reported through MessageProvider and turned into the returned bool.
 */
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.RegistryData;
using Caldazo.Psicotropicos.Lib.Utils;
using Caldazo.Sngpc.App.Anvisa;
using Caldazo.Sngpc.App.IdleProcesses;
using Caldazo.Sngpc.App.Messages;
using Caldazo.Sngpc.App.Registro.Especializacao;
using Caldazo.Sngpc.App.Singleton;
using ControlsLib.WebControls;
using IoC.Attributes;
using System;
using System.Globalization;
using System.Text;
using System.Web;

namespace Caldazo.Sngpc.App.Backup
{
    public class NetBackupProvider
    {
        private const string _REQUIRED_NET_BACKUP_URL = "http://www.backup-service.example/webupdate/netbackup.aspx";

        [Inject]
        private IFileSystemService _fileSystemService;

        public NetBackupProvider()
        {
            // Fills the [Inject] field, so it must run before any method reads _fileSystemService.
            IoC.I.Solve(this);
        }

        private string GenerateBackupTempFile(string tempDir)
        {
            // Ticks are appended straight onto tempDir with no separator added, which gives a
            // distinct name on each call.
            string backupTempFile = tempDir + DateTime.Now.Ticks + ".ibk";

            if (System.IO.File.Exists(backupTempFile))
                System.IO.File.Delete(backupTempFile);

            // Returns null when the backup process reports failure; the caller passes the result
            // on without checking it.
            if (BackupIdleProcess.Instance.DoBackupNow(SimpleBackupCopyProvider.PROVIDER_NAME, string.Format("filename='{0}'", backupTempFile)))
                return backupTempFile;

            return null;
        }

        public bool SendRequiredNetBackup()
        {
            try
            {
                using (var tempDir = new BackupIdleProcess.BackupTemporaryDir(_fileSystemService.GetUserDir(".backup_temp", createIfNotExists:true).FullName))
                {

                    string backupTempFile = GenerateBackupTempFile(tempDir.TempDir);

                    StringBuilder url = new StringBuilder();
                    url.Append(_REQUIRED_NET_BACKUP_URL);
                    url.Append("?cnpj=").Append(HttpUtility.UrlEncode(Clean.RemoveSymbols(CurrentDrugstore.Instance.Cnpj)));
                    url.Append("&email=").Append(HttpUtility.UrlEncode(AppRegistry.Instance.RegEmail));
                    // The validation status is sent as its enum integer, formatted with the
                    // invariant culture so it never varies by locale.
                    url.Append("&b=").Append(HttpUtility.UrlEncode(((int)ValidacaoDigita.Instance.Situacao).ToString(CultureInfo.InvariantCulture)));

                    var httpMethods = new HttpMethods();
                    Exception finalException = null;
                    string result = null;
                    // Allows up to ten attempts. A success clears any earlier attempt's exception
                    // and breaks out. Ten failures leave the last exception to be rethrown below,
                    // where the outer catch reports it and the method returns false.
                    for (int i = 0; i < 10; i++)
                    {
                        try
                        {
                            result = httpMethods.UploadFile(backupTempFile, url.ToString(), null);
                            finalException = null;
                            break;
                        }
                        catch (Exception ex)
                        {
                            finalException = ex;
                        }
                    }

                    if (finalException != null)
                        throw finalException;

                    // result is the server's reply to the upload and is shown in the success
                    // message.
                    MessageProvider.Instance.ShowMessage(MessageIcon.Information, "Backup obrigatório executado com sucesso em " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + " como '" + result + "'.", null, MessageProvider.MessageStreamTypes.RegistryInput);
                }
                return true;
            }
            catch (Exception ex)
            {
                MessageProvider.Instance.ShowMessage(MessageIcon.Error, ex, "Erro ao tentar fazer o backup obrigatório: " + ex.Message);
            }
            return false;
        }
    }
}
