/*
 * Checks the export hash round trip. Export writes content followed by GenerateExportFileHash of
 * it and a blank line to a temp file. VerifyImportFile must report valid for that file, invalid
 * once a data value changes, and no hash for a file holding only the content.
 */
using System.IO;
using GALRAVIO.Helpers;
using Xunit;

namespace GALRAVIO.Tests
{
    public class UtilityTests
    {
        // Writes a file as the profile export does: content, its hash line, and a trailing blank line.
        private static string Export(string content)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, content + Utility.GenerateExportFileHash(content) + "\r\n\r\n");
            return path;
        }

        [Fact]
        public void ExportedFileVerifiesAsValid()
        {
            string path = Export("Header\r\n0.000;1.5;2\r\n0.010;1.6;3\r\n");
            Assert.Equal(Utility.FileCheck.HASH_VALID, Utility.VerifyImportFile(path));
        }

        [Fact]
        public void TamperedFileIsInvalidAndFileWithoutHashIsReadAsSuch()
        {
            string path = Export("Header\r\n0.000;1.5;2\r\n");
            // The content changes after its hash was written, so the stored hash no longer matches
            // it.
            File.WriteAllText(path, File.ReadAllText(path).Replace("1.5", "1.7"));
            Assert.Equal(Utility.FileCheck.HASH_INVALID, Utility.VerifyImportFile(path));

            File.WriteAllText(path, "Header\r\n0.000;1.5;2\r\n");
            Assert.Equal(Utility.FileCheck.HASH_DOES_NOT_EXIST, Utility.VerifyImportFile(path));
        }

    }
}
