/*
 * Tests for the PrinoVex ZipFile reader. Each test builds a small ZIP archive byte by byte with
 * BuildZip, writes it to a temporary file and reads it through ReadZip, then checks the names in
 * FileEntries or the bytes GetFileContents returns. The archives differ in compression (deflated
 * or stored), in an extra field on every header, and in whether another stream holds the file open
 * meanwhile. ReadPackage puts the entry under test between two other parts, so it is neither the
 * first nor the last record. One test instead copies an archive with ReadAndWrite and reads the
 * copy.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using PrinoVex.Zip;
using ZipFile = PrinoVex.Zip.ZipFile;
using Xunit;

namespace CDRViewer.Tests
{
    public class ZipFileTests
    {
        /// <summary>
        /// Eight marker bytes followed by 200 repeats of 'x'. The repeats compress well, so in
        /// deflated archives the compressed and uncompressed sizes in the headers differ and the
        /// reader must use the right one.
        /// </summary>
        private static readonly byte[] PngBytes =
            new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }
                .Concat(Enumerable.Repeat((byte)'x', 200)).ToArray();

        private const string PreviewName = "previews/preview.png";

        /// <summary>
        /// Five bytes written after the name in every local and central header of the archives that
        /// use it, so the reader must skip them to reach the data and the next record.
        /// </summary>
        private static readonly byte[] ExtraField = new byte[] { 0x55, 0x54, 1, 0, 1 };

        [Fact]
        public void DeflatedPreview_IsReturnedInflated()
        {
            ZipFile zip = ReadPackage(true, PreviewName, PngBytes);

            Assert.Equal(PngBytes, zip.GetFileContents(PreviewName));
        }

        [Fact]
        public void StoredPreview_IsReturnedAsStored()
        {
            // The first twelve bytes are the eight marker bytes and four 'x', stored as they are,
            // so no inflation may be applied.
            byte[] preview = PngBytes.Take(12).ToArray();

            ZipFile zip = ReadPackage(false, PreviewName, preview);

            Assert.Equal(preview, zip.GetFileContents(PreviewName));
        }

        [Fact]
        public void PreviewWithoutPngMarker_LosesItsFiveLeadingBytes()
        {
            // Five ASCII digits go in front of the 208 marker-led bytes. The test expects 213
            // bytes in and the 208 from the marker on out.
            byte[] preview = Encoding.ASCII.GetBytes("12345").Concat(PngBytes).ToArray();

            ZipFile zip = ReadPackage(false, PreviewName, preview);

            Assert.Equal(PngBytes, zip.GetFileContents(PreviewName));
        }

        [Fact]
        public void PackageWithoutPreview_HasNoPreviewEntry()
        {
            // The middle entry is pages/page2.xml, so no name in the archive holds "preview". The
            // assertion checks that the reader adds no such key of its own.
            ZipFile zip = ReadPackage(true, "pages/page2.xml", PngBytes);

            Assert.DoesNotContain(zip.FileEntries.Keys.Cast<string>(), name => name.Contains("preview"));
        }

        [Fact]
        public void PackageHeldOpenForReading_IsRead()
        {
            // The archive has the deflated preview as its only entry and no extra field, and it is
            // read while a separate stream holds the file.
            ZipFile zip = ReadZip(BuildZip(true, new byte[0], Entry(PreviewName, PngBytes)), true);

            Assert.Equal(PngBytes, zip.GetFileContents(PreviewName));
        }

        [Fact]
        public void CentralDirectoryWithExtraFields_ListsEveryEntry()
        {
            ZipFile zip = ReadZip(BuildZip(true, ExtraField,
                Entry("[Content_Types].xml", Encoding.ASCII.GetBytes("<Types></Types>")),
                Entry("pages/page1.xml", Encoding.ASCII.GetBytes("<FixedPage/>")),
                Entry(PreviewName, PngBytes)), false);

            // Keys are sorted because the reader's order is not tested. Ordinal order puts '['
            // (0x5B) before 'p', and "pa" before "pr", giving this sequence.
            Assert.Equal(new[] { "[Content_Types].xml", "pages/page1.xml", PreviewName },
                zip.FileEntries.Keys.Cast<string>().OrderBy(name => name, System.StringComparer.Ordinal));
        }

        [Fact]
        public void ReadAndWrite_CopiesTheFirstEntryAsAnArchiveOfItsOwn()
        {
            string l_Source = Path.GetTempFileName();
            string l_Dest = Path.GetTempFileName();
            File.WriteAllBytes(l_Source, BuildZip(true, ExtraField,
                Entry(PreviewName, PngBytes),
                Entry("pages/page1.xml", Encoding.ASCII.GetBytes("<FixedPage/>"))));
            try
            {
                // The source stays open with read sharing only for the ReadAndWrite call, which
                // runs on a fresh ZipFile with no Read before it.
                using (new FileStream(l_Source, FileMode.Open, FileAccess.Read, FileShare.Read))
                    new ZipFile(l_Source).ReadAndWrite(l_Dest);
                ZipFile zip = ReadZip(File.ReadAllBytes(l_Dest), false);

                // The copy holds just the first entry of the source, the preview, and not the page
                // written after it.
                Assert.Equal(new[] { PreviewName }, zip.FileEntries.Keys.Cast<string>());
                Assert.Equal(PngBytes, zip.GetFileContents(PreviewName));
            }
            finally
            {
                // GetTempFileName creates both files, so both are removed even when an assertion
                // fails.
                File.Delete(l_Source);
                File.Delete(l_Dest);
            }
        }

        /// <summary>
        /// Writes a package of three entries, the given one in the middle, and reads it.
        /// </summary>
        private static ZipFile ReadPackage(bool p_Deflate, string p_Name, byte[] p_Data)
        {
            // The extra field is empty here. Only CentralDirectoryWithExtraFields and the
            // ReadAndWrite test use ExtraField.
            return ReadZip(BuildZip(p_Deflate, new byte[0],
                Entry("[Content_Types].xml", Encoding.ASCII.GetBytes("<Types></Types>")),
                Entry(p_Name, p_Data),
                Entry("pages/page1.xml", Encoding.ASCII.GetBytes("<FixedPage/>"))), false);
        }

        /// <summary>
        /// Reads the archive from a file; p_HeldOpen keeps the file open meanwhile, as a viewer
        /// does that shares it for reading only.
        /// </summary>
        private static ZipFile ReadZip(byte[] p_Zip, bool p_HeldOpen)
        {
            string l_Path = Path.GetTempFileName();
            File.WriteAllBytes(l_Path, p_Zip);
            try
            {
                // With p_HeldOpen false the using gets null and disposes nothing. With true, this
                // stream has read access and FileShare.Read, so Read below succeeds only if it
                // opens the file for reading alone and lets others read.
                using (p_HeldOpen ? new FileStream(l_Path, FileMode.Open, FileAccess.Read, FileShare.Read) : null)
                {
                    ZipFile l_Zip = new ZipFile(l_Path);
                    l_Zip.Read();
                    return l_Zip;
                }
            }
            finally
            {
                // The file is gone before any test calls GetFileContents, so the assertions pass
                // only if Read keeps what it needs and no later call reopens the file.
                File.Delete(l_Path);
            }
        }

        private static KeyValuePair<string, byte[]> Entry(string p_Name, byte[] p_Data)
        {
            return new KeyValuePair<string, byte[]>(p_Name, p_Data);
        }

        /// <summary>
        /// Builds an archive; p_Extra is the extra field of every local and central header.
        /// </summary>
        private static byte[] BuildZip(bool p_Deflate, byte[] p_Extra, params KeyValuePair<string, byte[]>[] p_Entries)
        {
            // Local headers and data go to l_Zip, while the central records are buffered apart and
            // copied after the last entry, because the central directory must follow all entry
            // data.
            MemoryStream l_Central = new MemoryStream();
            BinaryWriter l_CentralWriter = new BinaryWriter(l_Central);
            MemoryStream l_Zip = new MemoryStream();
            BinaryWriter l_Writer = new BinaryWriter(l_Zip);
            foreach (KeyValuePair<string, byte[]> l_Entry in p_Entries)
            {
                byte[] l_Name = Encoding.UTF8.GetBytes(l_Entry.Key);
                byte[] l_Data = l_Entry.Value;
                if (p_Deflate)
                {
                    MemoryStream l_Deflated = new MemoryStream();
                    // Disposing the DeflateStream before ToArray flushes its last block. Its raw
                    // deflate output, without a zlib header, is what ZIP method 8 holds.
                    using (DeflateStream l_Stream = new DeflateStream(l_Deflated, CompressionMode.Compress))
                        l_Stream.Write(l_Data, 0, l_Data.Length);
                    l_Data = l_Deflated.ToArray();
                }
                // Start of this entry's local header, which the central record points back to. The
                // fixed local header is 30 bytes: in the stored package the second entry starts at
                // 30 + 19 (name) + 0 (extra) + 15 ("<Types></Types>") = 64.
                int l_Offset = (int)l_Zip.Position;
                short l_Method = (short)(p_Deflate ? 8 : 0);

                // Local header fields in ZIP order: signature, version needed 20, flags 0, then
                // method 8 (deflate) or 0 (stored).
                l_Writer.Write(ZIP_CONSTANT.ZIP_LOCAL_HEADER);
                l_Writer.Write((short)20);
                l_Writer.Write((short)0);
                l_Writer.Write(l_Method);
                // One zero int fills the modification time and date, and the next leaves the
                // CRC-32 zero. These tests pass only with a reader that does not reject that
                // checksum.
                l_Writer.Write(0);
                l_Writer.Write(0);
                // Compressed size from l_Data, which differs from the original length only when
                // deflated.
                l_Writer.Write(l_Data.Length);
                // Uncompressed size is taken from the original entry bytes.
                l_Writer.Write(l_Entry.Value.Length);
                l_Writer.Write((short)l_Name.Length);
                l_Writer.Write((short)p_Extra.Length);
                l_Writer.Write(l_Name);
                l_Writer.Write(p_Extra);
                l_Writer.Write(l_Data);

                l_CentralWriter.Write(ZIP_CONSTANT.ZIP_CENTRAL_HEADER);
                l_CentralWriter.Write((short)20);
                l_CentralWriter.Write((short)20);
                l_CentralWriter.Write((short)0);
                l_CentralWriter.Write(l_Method);
                l_CentralWriter.Write(0);
                l_CentralWriter.Write(0);
                l_CentralWriter.Write(l_Data.Length);
                l_CentralWriter.Write(l_Entry.Value.Length);
                l_CentralWriter.Write((short)l_Name.Length);
                l_CentralWriter.Write((short)p_Extra.Length);
                // Ten zero bytes fill the comment length, starting disk, internal attributes and
                // external attributes.
                l_CentralWriter.Write(new byte[10]);
                l_CentralWriter.Write(l_Offset);
                l_CentralWriter.Write(l_Name);
                l_CentralWriter.Write(p_Extra);
            }
            // Taken after the last entry's data, the end record gives this as the central
            // directory start.
            int l_CentralOffset = (int)l_Zip.Position;
            l_Writer.Write(l_Central.ToArray());
            // End-of-central-directory signature, then one zero int for both disk-number fields.
            l_Writer.Write(0x06054b50);
            l_Writer.Write(0);
            // The entry count is written twice, as entries on this disk and in total.
            l_Writer.Write((short)p_Entries.Length);
            l_Writer.Write((short)p_Entries.Length);
            l_Writer.Write((int)l_Central.Length);
            l_Writer.Write(l_CentralOffset);
            // The archive comment is empty.
            l_Writer.Write((short)0);
            return l_Zip.ToArray();
        }
    }
}
