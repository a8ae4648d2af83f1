using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace GALRAVIO.Helpers
{
    public static partial class Utility
    {
        /// <summary>
        /// What VerifyImportFile found at the end of a file.
        /// </summary>
        public enum FileCheck
        {
            HASH_VALID,
            HASH_INVALID,
            HASH_DOES_NOT_EXIST
        }

        private const string HashLinePrefix = "#SHA256:";

        /// <summary>
        /// The hash line an export file ends with: a SHA-256 of its non-empty lines.
        /// </summary>
        public static string GenerateExportFileHash(string content)
        {
            return HashLinePrefix + HashOfLines(content.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None));
        }

        /// <summary>
        /// Checks the hash line at the end of a file (blank lines left out) against the lines before it.
        /// </summary>
        public static FileCheck VerifyImportFile(string fileName)
        {
            var lines = File.ReadAllLines(fileName).Where(line => !string.IsNullOrEmpty(line)).ToList();
            if (lines.Count == 0 || !lines[lines.Count - 1].StartsWith(HashLinePrefix, StringComparison.Ordinal))
            {
                return FileCheck.HASH_DOES_NOT_EXIST;
            }
            string hash = HashLinePrefix + HashOfLines(lines.Take(lines.Count - 1));
            return hash == lines[lines.Count - 1] ? FileCheck.HASH_VALID : FileCheck.HASH_INVALID;
        }

        private static string HashOfLines(System.Collections.Generic.IEnumerable<string> lines)
        {
            string text = string.Join("\n", lines.Where(line => !string.IsNullOrEmpty(line)));
            using (var sha = SHA256.Create())
            {
                return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "");
            }
        }

        /// <summary>
        /// Accepts typed text that can be part of a decimal number: digits, the culture's decimal
        /// separator and the minus sign.
        /// </summary>
        public static class TextBoxDoubleValidator
        {
            public static bool IsValid(string text)
            {
                return text.All(c => char.IsDigit(c) || NumberDecimalSeparator.IndexOf(c) >= 0 || c == '-');
            }
        }

        /// <summary>
        /// An alarm is active when it is newer than the last one viewed.
        /// </summary>
        public static bool AlarmActive(int viewedNumber, int alarmNumber)
        {
            return alarmNumber > viewedNumber;
        }
    }
}
