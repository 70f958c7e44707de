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
        private static readonly byte[] PngBytes =
            new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }
                .Concat(Enumerable.Repeat((byte)'x', 200)).ToArray();

        private const string PreviewName = "previews/preview.png";

        [Fact]
        public void DeflatedPreview_IsReturnedInflated()
        {
            ZipFile zip = ReadPackage(true, PreviewName, PngBytes);

            Assert.Equal(PngBytes, zip.GetFileContents(PreviewName));
        }

        [Fact]
        public void StoredPreview_IsReturnedAsStored()
        {
            byte[] preview = PngBytes.Take(12).ToArray();

            ZipFile zip = ReadPackage(false, PreviewName, preview);

            Assert.Equal(preview, zip.GetFileContents(PreviewName));
        }

        [Fact]
        public void PreviewWithoutPngMarker_LosesItsFiveLeadingBytes()
        {
            byte[] preview = Encoding.ASCII.GetBytes("12345").Concat(PngBytes).ToArray();

            ZipFile zip = ReadPackage(false, PreviewName, preview);

            Assert.Equal(PngBytes, zip.GetFileContents(PreviewName));
        }

        [Fact]
        public void PackageWithoutPreview_HasNoPreviewEntry()
        {
            ZipFile zip = ReadPackage(true, "pages/page2.xml", PngBytes);

            Assert.DoesNotContain(zip.FileEntries.Keys.Cast<string>(), name => name.Contains("preview"));
        }

        /// <summary>
        /// Writes a package of three entries, the given one in the middle, and reads it.
        /// </summary>
        private static ZipFile ReadPackage(bool p_Deflate, string p_Name, byte[] p_Data)
        {
            string l_Path = Path.GetTempFileName();
            File.WriteAllBytes(l_Path, BuildZip(p_Deflate,
                new KeyValuePair<string, byte[]>("[Content_Types].xml", Encoding.ASCII.GetBytes("<Types></Types>")),
                new KeyValuePair<string, byte[]>(p_Name, p_Data),
                new KeyValuePair<string, byte[]>("pages/page1.xml", Encoding.ASCII.GetBytes("<FixedPage/>"))));
            try
            {
                ZipFile l_Zip = new ZipFile(l_Path);
                l_Zip.Read();
                return l_Zip;
            }
            finally
            {
                File.Delete(l_Path);
            }
        }

        private static byte[] BuildZip(bool p_Deflate, params KeyValuePair<string, byte[]>[] p_Entries)
        {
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
                    using (DeflateStream l_Stream = new DeflateStream(l_Deflated, CompressionMode.Compress))
                        l_Stream.Write(l_Data, 0, l_Data.Length);
                    l_Data = l_Deflated.ToArray();
                }
                int l_Offset = (int)l_Zip.Position;
                short l_Method = (short)(p_Deflate ? 8 : 0);

                l_Writer.Write(ZIP_CONSTANT.ZIP_LOCAL_HEADER);
                l_Writer.Write((short)20);
                l_Writer.Write((short)0);
                l_Writer.Write(l_Method);
                l_Writer.Write(0);
                l_Writer.Write(0);
                l_Writer.Write(l_Data.Length);
                l_Writer.Write(l_Entry.Value.Length);
                l_Writer.Write((short)l_Name.Length);
                l_Writer.Write((short)0);
                l_Writer.Write(l_Name);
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
                l_CentralWriter.Write(new byte[12]);
                l_CentralWriter.Write(l_Offset);
                l_CentralWriter.Write(l_Name);
            }
            int l_CentralOffset = (int)l_Zip.Position;
            l_Writer.Write(l_Central.ToArray());
            l_Writer.Write(0x06054b50);
            l_Writer.Write(0);
            l_Writer.Write((short)p_Entries.Length);
            l_Writer.Write((short)p_Entries.Length);
            l_Writer.Write((int)l_Central.Length);
            l_Writer.Write(l_CentralOffset);
            l_Writer.Write((short)0);
            return l_Zip.ToArray();
        }
    }
}
