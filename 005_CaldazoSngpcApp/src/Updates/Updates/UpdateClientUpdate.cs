/*
 * Keeps the update client executable and its XML config in the application folder equal to the
 * copies embedded in the resources. MustUpdate compares the MD5 of each file on disk with the MD5
 * of its resource. DoUpdate overwrites both files. The step never asks for a restart.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Sngpc.App.Updates.res;

namespace Caldazo.Sngpc.App.Updates.Updates
{
    [ModuleUpdate(3)]
    public class UpdateClientUpdate : ModuleUpdate
    {
        /// <summary>
        /// Created directly rather than injected, so this step needs no IoC resolution.
        /// </summary>
        private readonly IFileSystemService _fileSystemService = new FileSystemService();

        public override bool DoUpdate()
        {
            try
            {
                // Create truncates or makes each file, then writes the embedded client and config. Any
                // exception yields false, so a locked or unwritable file is only reported through
                // the return value.
                using (FileStream fileStream = _fileSystemService.GetAppFile("UpdateClient.exe", true).Create())
                {
                    byte[] buffer = ModuleUpdatesResources.UpdateClient;
                    fileStream.Write(buffer, 0, buffer.Length);
                }

                using (FileStream fileStream = _fileSystemService.GetAppFile("UpdateConfig.xml", true).Create())
                {
                    byte[] buffer = ModuleUpdatesResources.UpdateConfig;
                    fileStream.Write(buffer, 0, buffer.Length);
                }

                // True is returned only after both files are written. If the config write fails,
                // the client file has already been replaced.
                return true;
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Hashes from the stream's current position to its end and returns the 16-byte digest as
        /// Base64 text. The stream is left at its end.
        /// </summary>
        public string GetMd5(Stream stream)
        {
            using (MD5 md5 = MD5.Create())
            {
                return Convert.ToBase64String(md5.ComputeHash(stream));
            }
        }

        /// <summary>
        /// Updates when either file is missing or differs from its embedded copy. DoUpdate rewrites
        /// both the client and the config.
        /// </summary>
        public override bool MustUpdate()
        {
            FileInfo clientFile = _fileSystemService.GetAppFile("UpdateClient.exe", true);
            FileInfo configFile = _fileSystemService.GetAppFile("UpdateConfig.xml", true);

            if (!clientFile.Exists)
                return true;

            if (!configFile.Exists)
                return true;

            // All four streams are opened before any comparison. An exception from OpenRead, such
            // as a locked file, propagates to the updater.
            FileStream clientStream = clientFile.OpenRead();
            MemoryStream clientResource = new MemoryStream(ModuleUpdatesResources.UpdateClient);
            FileStream configStream = configFile.OpenRead();
            MemoryStream configResource = new MemoryStream(ModuleUpdatesResources.UpdateConfig);

            try
            {
                // A client mismatch returns early without hashing the config; the finally block
                // still disposes all four streams.
                if (!IsEquals(clientStream, clientResource))
                    return true;

                if (!IsEquals(configStream, configResource))
                    return true;
            }
            finally
            {
                clientStream.Close();
                clientStream.Dispose();
                clientResource.Close();
                clientResource.Dispose();
                configStream.Close();
                configStream.Dispose();
                configResource.Close();
                configResource.Dispose();
            }

            // False is reached only when both files exist and both hashes match their resources.
            return false;
        }

        public override bool NeedsRestart()
        {
            return false;
        }

        public override bool RestartAsAdmin()
        {
            return false;
        }

        /// <summary>
        /// Equality is judged by comparing Base64 MD5 strings rather than bytes. Both streams are
        /// read to the end, so they cannot be read again afterwards.
        /// </summary>
        private bool IsEquals(Stream streamA, Stream streamB)
        {
            string hashA = GetMd5(streamA);
            string hashB = GetMd5(streamB);
            return hashA == hashB;
        }
    }
}
