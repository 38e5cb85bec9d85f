/*
 * Saves backup settings through LocalSettings, loads them again, and checks that the paths, time
 * and days survive the round trip while the database folder stays as it was.
 */
using System.Collections.Generic;
using Caldazo.Psicotropicos.Lib.RegistryData;
using Xunit;

namespace PsicoLib.Tests
{
    [Collection(PsicoCollection.Name)]
    public class LocalSettingsTests
    {
        public LocalSettingsTests(PsicoDatabase database)
        {
        }

        [Fact]
        public void SavesAndLoadsTheBackupSettings()
        {
            var settings = LocalSettings.Load();
            // Captured before editing, so the test can show that Save leaves a setting it did not
            // touch unchanged.
            var databaseDir = settings.DatabaseDir;
            settings.Backup.Paths = new List<string> { "/tmp/backup-a", "/tmp/backup-b" };
            settings.Backup.Time = 123456789L;
            settings.Backup.Days = 3;
            settings.Save();

            var loaded = LocalSettings.Load();

            Assert.Equal(new[] { "/tmp/backup-a", "/tmp/backup-b" }, loaded.Backup.Paths);
            Assert.Equal(123456789L, loaded.Backup.Time);
            Assert.Equal(3, loaded.Backup.Days);
            Assert.Equal(databaseDir, loaded.DatabaseDir);
        }
    }
}
