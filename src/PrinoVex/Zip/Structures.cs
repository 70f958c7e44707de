/*
 * Plain data holders for a ZIP reader: header fields as they are read from disk, an entry record
 * joining local header, central header and contents, a static flag shared by all readers, offsets
 * and sizes found during recovery, and signature values compared against little-endian 32-bit
 * reads.
 */
using System;

namespace PrinoVex.Zip
{
    public class ZipLocalHeader
    {
        /// <summary>
        /// Fields follow the order of the 30-byte local header. Because the types are signed, a
        /// size above the type's maximum reads as negative.
        /// </summary>
        public int Signature;
        public Int16 Version;
        public Int16 GenPurposeFlag;
        public Int16 CompressionMethod;
        public Int16 LastModFileTime;
        public Int16 LastModFileDate;
        public int Crc;
        public int CompressedSize;
        public int UncompressedSize;
        public Int16 FileNameLength;
        public Int16 ExtraFieldLength;
    }

    public class ZipCentralHeader
    {
        public int Signature;
        public Int16 VersionMade;
        public Int16 VersionExtract;
        public Int16 GenPurposeBitFlag;
        public Int16 CompressionMethod;
        public Int16 LastModFileTime;
        public Int16 LastModFileDate;
        public int Crc;
        public int CompressedSize;
        public int UncompressedSize;
        public Int16 FileNameLength;
        public Int16 ExtraFieldLength;
        public Int16 FileCommentLength;
        public Int16 StartDiskNumber;
        public Int16 InternalFileAttribute;
        public int ExternalFileAttribute;
        public int OffSetLocalHeader;
        /// <summary>
        /// Not part of the fixed record; it is set after the name bytes that follow the record are
        /// read.
        /// </summary>
        public string FileName;
    }

    public class ZipFileEntry
    {
        public string FileName;
        public float CompressRatio;
        public byte[] FileData;
        public ZipLocalHeader Header;
        public ZipCentralHeader CentralHeader;

        public bool FileTooLarge;
        public long FilePosition;
    }

    public static class global
    {
        /// <summary>
        /// Static, so one value is shared by every ZipFile instance.
        /// </summary>
        public static bool PreviewScanned = false;

    }

    public class CorruptZip
    {
        internal String FileName;
        internal int OrgOffset;
        internal int RealOffset;
        internal int OrgSize;
        internal int RealSize;
        internal int Crc;
        internal int UnCompressedSize;

    }

    public class ZIP_CONSTANT
    {
        public const int ZIP_LOCAL_HEADER = 0x04034b50;
        public const int ZIP_CENTRAL_HEADER = 0x02014b50;
        public const uint ZIP_SPLIT_HEADER = 0x08074b50;
    }
}
