using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using GALRAVIO.Helpers;

namespace GALRAVIO.ViewModels
{
    /// <summary>
    /// An S3 record file cut into the contiguous segments the unit flashes, and the download of
    /// those segments with Flasher.
    /// </summary>
    public class FirmwareImage
    {
        // Flasher.SendSegment hands back a buffer of this size for each next segment.
        public const int MaxSegmentSize = 512000;

        public List<KeyValuePair<ulong, List<byte>>> Segments = new List<KeyValuePair<ulong, List<byte>>>();

        public int Size { get { return Segments.Sum(s => s.Value.Count); } }

        /// <summary>
        /// Records that follow on from the previous one's end extend its segment. Lines of other
        /// record types (S0, S7...) are skipped; a bad S3 record throws a FormatException.
        /// </summary>
        public static FirmwareImage Parse(IEnumerable<string> lines)
        {
            var image = new FirmwareImage();
            int lineNum = 0;
            foreach (var raw in lines)
            {
                lineNum++;
                var line = raw.Trim();
                if (!line.StartsWith("S3"))
                    continue;

                ulong size, address;
                byte[] data;
                if (!Flasher.SrecordToByteArray(line, out size, out address, out data))
                    throw new FormatException("Bad S3 record at line " + lineNum);

                var last = image.Segments.LastOrDefault();
                if (last.Value != null && last.Key + (ulong)last.Value.Count == address &&
                    last.Value.Count + data.Length <= MaxSegmentSize)
                    last.Value.AddRange(data);
                else
                    image.Segments.Add(new KeyValuePair<ulong, List<byte>>(address, new List<byte>(data)));
            }
            return image;
        }

        /// <summary>
        /// Sends every segment, then waits for the unit to finish burning. Returns 0 or the
        /// unit's return code.
        /// </summary>
        public ushort Download(COMMSIntf cIntf, ClientDirectConnection cdc, BackgroundWorker bw, ushort? key)
        {
            int sent = 0;
            int imageSize = Size;
            ulong sequence = 0;
            byte[] buffer = new byte[MaxSegmentSize];

            foreach (var segment in Segments)
            {
                ulong address = segment.Key;
                ulong size = (ulong)segment.Value.Count;
                segment.Value.CopyTo(buffer);

                // The busy code comes back when the segment could not go out: the unit is still
                // burning the previous one, so wait for it and send this segment again.
                ushort rc;
                while ((rc = Flasher.SendSegment(cIntf, cdc, ref address, ref sent, ref size, ref sequence, ref buffer, ref imageSize, ref bw, key)) == 1015)
                {
                    if (!Flasher.RetryAfterFlashBurn(cIntf, cdc, key))
                        return rc;
                    segment.Value.CopyTo(buffer);
                }
                if (rc != (ushort)PumpInformationViewModel.ReturnCodes.SUCCESS)
                    return rc;
            }

            return Flasher.RetryAfterFlashBurn(cIntf, cdc, key) ? (ushort)PumpInformationViewModel.ReturnCodes.SUCCESS : (ushort)1015;
        }
    }
}
