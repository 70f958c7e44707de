/*
 * Reads a ZIP archive into a name-keyed dictionary of entries, recovers entries whose recorded
 * offsets are wrong, and can copy the first entry into a new archive. Read walks local headers
 * from the start and then expects the central directory. If the next bytes are no central
 * signature, it slides forward byte by byte to one, reads every central record and then re-reads
 * entries through readCorruptFiles. Local entry data is loaded only for names containing
 * "preview", and a missing signature starts a whole-file scan for such an entry that sets the
 * shared global.PreviewScanned flag.
 */
using System;
using System.IO;
using System.Collections.Specialized;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;

namespace PrinoVex.Zip
{
    public class ZipFile
    {
        /// <summary>
        /// Keys are entry names and values are ZipFileEntry objects. The ListDictionary indexer
        /// returns null for a missing name, and Add throws on a name already present.
        /// </summary>
        public ListDictionary             FileEntries;
        public string                     FileName;
        /// <summary>
        /// Set by skipCorruptPortion and not cleared by Read, so it stays true on this instance
        /// after one damaged read.
        /// </summary>
        public bool IsCorrupted;
        /// <summary>
        /// True until the first local header is parsed; only while it is true is a leading
        /// ZIP_SPLIT_HEADER signature accepted before the first entry.
        /// </summary>
        private bool                      FirstTime;

        /// <summary>
        /// Native decompressor over whole buffers. Callers treat a return of 0 as success, and
        /// destLen is passed by reference so the written length comes back through it.
        /// </summary>
        [DllImport("PrinoVexZipLib.dll", EntryPoint = "uncompress", ExactSpelling = true, CharSet = CharSet.Ansi)]
        public static extern int uncompress(byte[] dest, ref int destLen, byte[] source, int sourceLen);

        public OnFileRead FileRead;
        /// <summary>
        /// Receives whole percentages of the file consumed, computed from the stream position;
        /// values above 100 are not reported.
        /// </summary>
        public OnPercentCompleted PercentDone;
        /// <summary>
        /// Raised by Read when the bytes after the local entries do not start with a central header
        /// and no preview scan ran.
        /// </summary>
        public OnFileCorrupt FileCorrupt;
        /// <summary>
        /// Raised by Read after the central directory and any recovery have been processed.
        /// </summary>
        public OnCompletion Completed;



        public delegate void  OnFileRead(ZipFileEntry fileEntry);
        public delegate void  OnPercentCompleted(long percentDone);
        public delegate void OnFileCorrupt();
        public delegate void OnCompletion();

        

        /// <summary>
        /// Only records the path; nothing is opened until Read or ReadAndWrite.
        /// </summary>
        public ZipFile( string fileName) 
        {
            // Reset Firest Time.

            FirstTime = true;

            // Initialize the file name.
            this.FileName = fileName ;
            
            // Initialize the list.
            FileEntries = new ListDictionary();
        }

 
        /// <summary>
        /// Returns a named entry's contents, or null when the name is unknown, the entry has no
        /// local header (entries built only from the central directory) or decompression fails.
        /// initZipData has already decompressed data whose uncompressed size exceeded its
        /// compressed size. Only entries with a larger compressed size, which initZipData kept raw,
        /// are passed through uncompress here.
        /// </summary>
        public byte[] GetFileContents( string fileName)
        {
            
            ZipFileEntry entry = (ZipFileEntry) FileEntries[fileName];
            

            if (entry != null)
            {
                if (entry.Header != null)
                {
                    // Equal sizes mean the bytes were kept as read; a smaller compressed size
                    // means initZipData already replaced them with decompressed bytes.
                    if (entry.Header.CompressedSize <= entry.Header.UncompressedSize)
                    {
                        return entry.FileData;
                    }
                    else
                    {
                        byte[] UncompressedData = null;
                        int buffsize = 0, uncompresssize = 0;

                        if (entry.Header != null)
                        {
                            // The output buffer is sized from the header; a negative
                            // UncompressedSize makes this allocation throw OverflowException.
                            UncompressedData = new byte[entry.Header.UncompressedSize];
                            buffsize = entry.Header.CompressedSize;
                            uncompresssize = entry.Header.UncompressedSize;
                        }
                        else
                        {
                            UncompressedData = new byte[entry.CentralHeader.UncompressedSize];
                            uncompresssize = entry.CentralHeader.UncompressedSize;
                            buffsize = entry.CentralHeader.CompressedSize;
                        }


                        // The length handed to uncompress is clamped to the bytes actually held.
                        // With CompressedSize 120 and 80 bytes of FileData, 80 is passed. A
                        // negative size also falls back to the held length, and a null FileData
                        // gives 0.
                        int availableSize = entry.FileData == null ? 0 : entry.FileData.Length;
                        if (buffsize < 0 || buffsize > availableSize)
                        {
                            buffsize = availableSize;
                        }

                        // A nonzero result discards the output buffer and yields null.
                        if (uncompress(UncompressedData, ref uncompresssize,
                                       entry.FileData, buffsize) != 0)
                        {
                            return null;
                        }

                        return UncompressedData;
                    }
                }
                return null;
            }
            return null;
        }

        /// <summary>
        /// Parses the archive from the start, and the order matters. Local headers come first, so
        /// entries exist for the central pass to attach to. The central directory follows, and
        /// recovery comes last because it needs both the central headers and the IsCorrupted flag
        /// set while locating the directory. Exceptions reach the caller after both streams are
        /// closed.
        /// </summary>
        public void Read()
        {
            FileStream zipFile = null;
            BinaryReader zipFileReader = null;
            
            long filePosition = 0;
            
            ArrayList centralHeaderArr = null;

            // Cleared before each read because the flag is static, and an earlier read on any
            // instance may have set it.
            global.PreviewScanned = false;
            
            try
            {
                zipFile = new FileStream(this.FileName, FileMode.Open, FileAccess.Read);
                // zipFileReader is still null here. readZipFileEntry builds its own readers over
                // the same stream, so the stream position is what carries over.
                readLocalHeaderFiles(zipFile, zipFileReader);
                // Continues only when bytes remain after the local entries. A stream consumed
                // entirely by that pass yields no central data, and Completed is not raised.
                if ( zipFile.Position < zipFile.Length)
                {
                    zipFileReader = new BinaryReader(zipFile);
                    int firstByte = zipFileReader.ReadInt32();

                    // After a preview scan the position is wherever that scan stopped, so no
                    // corruption is flagged from it.
                    if (firstByte != ZIP_CONSTANT.ZIP_CENTRAL_HEADER && global.PreviewScanned == false)
                    {

                        if (FileCorrupt != null)
                        FileCorrupt();

                        // Returns with filePosition and firstByte updated, and the stream on the
                        // central signature when one was found.
                        skipCorruptPortion(zipFile, zipFileReader,ref filePosition, ref firstByte);
                    }
                    else if (firstByte == ZIP_CONSTANT.ZIP_CENTRAL_HEADER)
                    {
                        // Rewinds so readCentralHeader sees the signature again.
                        zipFile.Seek(-4, SeekOrigin.Current);
                    }



                    centralHeaderArr = new ArrayList();
                    readFromCentralDirectory(zipFile, zipFileReader, centralHeaderArr); 
                    // Recovery runs only when skipCorruptPortion had to search for the directory.
                    if (IsCorrupted)
                    {
                        readCorruptFiles(zipFile, filePosition, centralHeaderArr, zipFileReader);
                    }

                    if( Completed != null)
                        Completed();


                }
            }
            catch(Exception e)
            {
                throw e;
            }
            finally
            {
                //	Finally close the BinaryReader object and the 
                //  the underlying stram.
                if ( zipFileReader != null)
                    zipFileReader.Close();
               
                if ( zipFile != null)
                    zipFile.Close();
            }
        }

        /// <summary>
        /// Reads consecutive central records until a signature mismatch or until fewer than five
        /// bytes remain. Every parsed header is appended to centralHeader in file order, which
        /// readCorruptFiles relies on when pairing headers with scanned entries. Each record's name
        /// is read from the bytes after it, and its extra field and comment are skipped so the
        /// stream lands on the next record. Returns the entry handled last, or null if none.
        /// </summary>
        private ZipFileEntry readFromCentralDirectory(FileStream zipFile, BinaryReader zipFileReader, ArrayList centralHeader)
        {
            ZipFileEntry fileEntry = null;

            while (zipFile.Position + 4 < zipFile.Length)
            {
                ZipCentralHeader header = readCentralHeader(zipFile, zipFileReader);
                // A mismatched signature has still consumed four bytes; the loop ends there.
                if (header == null)
                {
                    break;
                }

                // readCentralHeader leaves FileName unset, so every record takes the branch below,
                // which reads the name from the stream.
                if (header.FileName != null)
                {
                    fileEntry = (ZipFileEntry)FileEntries[header.FileName];
                    if (fileEntry != null)
                    {
                        fileEntry.CentralHeader = header;
                    }
                }



                if (header.FileName == null || fileEntry == null)
                {

                    fileEntry = new ZipFileEntry();
                    fileEntry.CentralHeader = header;
                    initZipFileName(fileEntry, fileEntry.CentralHeader.FileNameLength, zipFileReader);
                    // Skipping the record's extra field and comment lengths positions the stream
                    // at the next record's signature.
                    zipFile.Seek(header.ExtraFieldLength + header.FileCommentLength, SeekOrigin.Current);
                    header.FileName = fileEntry.FileName;
                    fileEntry.CentralHeader.FileName = fileEntry.FileName;
                    // The ratio is the percentage saved: compressed 40 and uncompressed 100 give
                    // (1 - 0.4) * 100 = 60. The division is floating point, so an uncompressed
                    // size of 0 gives an infinite or NaN ratio rather than an exception.
                    fileEntry.CompressRatio = ((float)(1.0 - ((
                                                        (float)fileEntry.CentralHeader.CompressedSize /
                                                        fileEntry.CentralHeader.UncompressedSize))))
                                                        * 100;

                    // A name already added by the local pass keeps its existing entry, which
                    // receives this central header; the freshly built entry is then dropped.
                    if (FileEntries[fileEntry.FileName] == null)
                        FileEntries.Add(fileEntry.FileName, fileEntry);
                    else
                    {
                        fileEntry = (ZipFileEntry)FileEntries[header.FileName];
                        fileEntry.CentralHeader = header;
                    }
                }

                centralHeader.Add(header);

                // Percentage of the file consumed: position 250 in a 1000-byte file gives (1 -
                // 750/1000) * 100 = 25.
                long percentDone =
                    (long)(((float)1 - (float)(zipFile.Length - zipFile.Position) / (float)(zipFile.Length)) * 100);
                if ((PercentDone != null) && (percentDone <= 100))
                    PercentDone(percentDone);



            }
            return fileEntry;
        }

        /// <summary>
        /// Searches forward from the current position for a central directory signature one byte at
        /// a time, reporting progress as it goes. On return, filePosition holds the offset of the
        /// last four bytes examined, and firstByte carries the last value read back to the caller.
        /// When the signature was found with more than four bytes following it, the stream is
        /// rewound onto it.
        /// </summary>
        private void  skipCorruptPortion(FileStream zipFile,  BinaryReader zipFileReader, ref long filePosition, ref int firstByte)
        {

            this.IsCorrupted = true;


            while (zipFile.Position + 4 < zipFile.Length && firstByte != ZIP_CONSTANT.ZIP_CENTRAL_HEADER)
            {
                // Each pass steps back three of the four bytes just read, so the window advances
                // by one byte: bytes 1-4 after the caller's read of 0-3, then 2-5, and so on.
                zipFile.Seek(-3, SeekOrigin.Current);
                firstByte = zipFileReader.ReadInt32();


                long percentDone =
                     (long)(((float)1 - (float)(zipFile.Length - zipFile.Position) / (float)(zipFile.Length)) * 100);
                if ((PercentDone != null) && (percentDone <= 100))
                    PercentDone(percentDone);
            }


            filePosition = zipFile.Position;
            filePosition = filePosition - 4;


            if (zipFile.Position + 4 < zipFile.Length && firstByte == ZIP_CONSTANT.ZIP_CENTRAL_HEADER)
            {
                zipFile.Seek(-4, SeekOrigin.Current);
            }
        }

        /// <summary>
        /// Adds one entry per local header from the current position until readZipFileEntry returns
        /// null. Entries whose name lacks "preview" leave the stream just after their name, so the
        /// next read takes its signature from the extra field or data that follows. An exception
        /// from a read, or from Add on a duplicate name, is swallowed, and the loop tries again
        /// from wherever the stream stopped.
        /// </summary>
        private void readLocalHeaderFiles(FileStream zipFile, BinaryReader zipFileReader)
        {
            ZipFileEntry fileEntry = null;
            //	If CRH found then stop processing as it is start of the Central Directory
            //	and cannot be Local Headers. Break away !.
            while (zipFile.Position < zipFile.Length)
            {
                try
                {
                    fileEntry = readZipFileEntry(zipFile, zipFileReader);
                    // A null result, whether no local header was found here or a preview scan has
                    // finished, ends the loop.
                    if (fileEntry != null && global.PreviewScanned==false)
                    {
                        FileEntries.Add(fileEntry.FileName, fileEntry);
                    }
                    else
                        break;

                    float percentDone = (float)(zipFile.Length - zipFile.Position) / (float)zipFile.Length;
                }
                catch (System.Exception)
                {

                }
            }
            
        }



        /// <summary>
        /// Recovers entries whose local headers are not where the central directory says. Pass one
        /// seeks to each recorded offset and, where a local signature is found, stores an entry
        /// built with the central CRC and sizes. If any offset misses, pass two clears all entries
        /// and scans from the start, pairing each local signature with the next central header in
        /// order. It measures the gap to the following signature as that entry's real size, and
        /// only entries whose measured size equals the central compressed size are read again.
        /// </summary>
        private void readCorruptFiles(FileStream zipFile, long filePosition, ArrayList centralHeaderArr, BinaryReader zipFileReader)
        {
            int CorruptFiles = 0;
            ArrayList arrayToCorrupt;
            
            // first pass of reading files from CORRUPT location.
            for (int i = 0; i < centralHeaderArr.Count; ++i)
            {
                ZipCentralHeader cHeader = (ZipCentralHeader)centralHeaderArr[i];
                zipFile.Seek(cHeader.OffSetLocalHeader, SeekOrigin.Begin);
                // The central CRC and sizes replace the local header's values for the data read.
                ZipFileEntry fileEntry = readZipFileEntry(zipFile, cHeader.Crc, cHeader.CompressedSize, cHeader.UncompressedSize);
                if (fileEntry == null)
                {
                    // A missing local signature at the recorded offset counts as corrupt. The four
                    // bytes read are not undone, but the next iteration seeks from the beginning
                    // anyway.
                    CorruptFiles++;

                }
                else
                {
                    FileEntries[cHeader.FileName] = fileEntry;
                }
            }



            // Second pass to read files from head to tail.
            arrayToCorrupt = new ArrayList();
            if (CorruptFiles > 0)
            {
                zipFile.Seek(0, SeekOrigin.Begin);
                // Pass-one results are dropped here, so after recovery only entries re-read at the
                // corrected offsets remain.
                FileEntries.Clear();
                int arrayPosition = 0, posStart = 0;
                ZipFileEntry fileEntry = null;

                try
                {
                    // Peeks at the first four bytes and rewinds, so the loop below examines offset
                    // 0 as well.
                    int firstByte = zipFileReader.ReadInt32();
                    zipFile.Seek(-4, SeekOrigin.Current);
                    // Stops at the first central signature or when four or fewer bytes remain
                    // after the position.
                    while (firstByte != ZIP_CONSTANT.ZIP_CENTRAL_HEADER && zipFile.Position + 4 < zipFile.Length)
                    {


                        firstByte = zipFileReader.ReadInt32();
                        if (firstByte == ZIP_CONSTANT.ZIP_LOCAL_HEADER)
                        {
                            // posStart holds the position just after the previous local signature,
                            // so 0 means none has been seen yet.
                            if (posStart != 0)
                            {
                                // Pairing is by order: the n-th local signature found is matched
                                // with the n-th central header. An index past the end of
                                // centralHeaderArr throws and is caught below, keeping only the
                                // records made so far.
                                ZipCentralHeader cHeader = (ZipCentralHeader)centralHeaderArr[arrayPosition];
                                // 30 is the fixed local header size including the signature; the
                                // name and extra lengths are taken from the central record.
                                int testFilenameLengths = cHeader.FileNameLength + cHeader.ExtraFieldLength + 30;
                                CorruptZip cZip = new CorruptZip();

                                cZip.FileName = cHeader.FileName;
                                cZip.OrgOffset = cHeader.OffSetLocalHeader;
                                cZip.OrgSize = cHeader.CompressedSize;
                                cZip.RealOffset = posStart - 4;
                                cZip.Crc = cHeader.Crc;
                                cZip.UnCompressedSize = cHeader.UncompressedSize;

                                // The real size is the gap from the end of the previous entry's
                                // header to the start of this signature. A previous signature at
                                // 100 with an 8-byte name and no extra field ends its header at
                                // 138. A signature found at 1138 leaves the position at 1142,
                                // giving 1142 - 4 - 138 = 1000. A flag value of exactly 8
                                // subtracts 16 more bytes for the data descriptor that follows
                                // such data.
                                if (cHeader.GenPurposeBitFlag == 8)
                                    cZip.RealSize = (int)zipFile.Position - 20 - (posStart - 4 + testFilenameLengths);
                                else
                                    cZip.RealSize = (int)zipFile.Position - 4 - (posStart - 4 + testFilenameLengths);

                                arrayToCorrupt.Add(cZip);
                                arrayPosition++;
                            }
                            // Remembered for measuring this entry once the next local signature,
                            // or the central directory, is reached.
                            posStart = (int)zipFile.Position;
                        }
                        else
                        {
                            // No signature here, so move back three bytes and the next read starts
                            // one byte further on.
                            zipFile.Seek(zipFile.Position - 3, SeekOrigin.Begin);
                        }
                    }


                    //Add last recovered (corrupt and real) sizes.
                    if (firstByte == ZIP_CONSTANT.ZIP_CENTRAL_HEADER && posStart != 0)
                    {
                        
                        // The entry just before the central directory is closed the same way, with
                        // its size measured up to the central signature.
                        ZipCentralHeader cHeader = (ZipCentralHeader)centralHeaderArr[arrayPosition];
                            int testFilenameLengths = cHeader.FileNameLength + cHeader.ExtraFieldLength + 30;
                            CorruptZip cZip = new CorruptZip();

                            cZip.FileName = cHeader.FileName;
                            cZip.OrgOffset = cHeader.OffSetLocalHeader;
                            cZip.OrgSize = cHeader.CompressedSize;
                            cZip.RealOffset = posStart - 4;
                            cZip.Crc = cHeader.Crc;
                            cZip.UnCompressedSize = cHeader.UncompressedSize;

                            if (cHeader.GenPurposeBitFlag == 8)
                                cZip.RealSize = (int)zipFile.Position - 20 - (posStart - 4 + testFilenameLengths);
                            else
                                cZip.RealSize = (int)zipFile.Position - 4 - (posStart - 4 + testFilenameLengths);

                            arrayToCorrupt.Add(cZip);
                        
                    }

                   }     
                    catch
                    {
                    }

                FileEntries.Clear();

               // Read actual dataes at the corrected location.

                zipFile.Seek(0, SeekOrigin.Begin);
                foreach (CorruptZip corruptZip in arrayToCorrupt)
                {
                    // An entry is read again only when the measured gap equals the central
                    // compressed size. A mismatch, or a missing local signature at RealOffset,
                    // leaves that name out of FileEntries.
                    if (corruptZip.OrgSize == corruptZip.RealSize)
                    {
                        zipFile.Seek(corruptZip.RealOffset, SeekOrigin.Begin);
                        fileEntry = readZipFileEntry(zipFile, corruptZip.Crc, corruptZip.OrgSize, corruptZip.UnCompressedSize);


                        if (fileEntry != null)
                        FileEntries[corruptZip.FileName] = fileEntry;

                    }
                }


            }
        }

        /// <summary>
        /// Reads the 46-byte fixed part of one central directory record. When the signature does
        /// not match, it returns null after consuming only the signature. FileName is left null for
        /// the caller to fill from the name bytes that follow.
        /// </summary>
        private ZipCentralHeader readCentralHeader(FileStream zipFile, BinaryReader zipFileReader)
        {
            int signature = zipFileReader.ReadInt32();
            if (signature == ZIP_CONSTANT.ZIP_CENTRAL_HEADER)
            {
                ZipCentralHeader centralHeader = new ZipCentralHeader();

                centralHeader.Signature = signature;
                centralHeader.VersionMade = zipFileReader.ReadInt16();
                centralHeader.VersionExtract = zipFileReader.ReadInt16();
                centralHeader.GenPurposeBitFlag = zipFileReader.ReadInt16();
                centralHeader.CompressionMethod = zipFileReader.ReadInt16();
                centralHeader.LastModFileTime = zipFileReader.ReadInt16();
                centralHeader.LastModFileDate = zipFileReader.ReadInt16();
                centralHeader.Crc = zipFileReader.ReadInt32();
                centralHeader.CompressedSize = zipFileReader.ReadInt32();
                centralHeader.UncompressedSize = zipFileReader.ReadInt32();
                centralHeader.FileNameLength = zipFileReader.ReadInt16();
                centralHeader.ExtraFieldLength = zipFileReader.ReadInt16();
                centralHeader.FileCommentLength = zipFileReader.ReadInt16();
                centralHeader.StartDiskNumber = zipFileReader.ReadInt16();
                centralHeader.InternalFileAttribute = zipFileReader.ReadInt16();
                centralHeader.ExternalFileAttribute = zipFileReader.ReadInt32();
                centralHeader.OffSetLocalHeader = zipFileReader.ReadInt32();

                return centralHeader;
            }

            return null;
        }

        /// <summary>
        /// Reads the local entry at the current position and returns it, or returns null, in one of
        /// three cases. On the first call, a leading ZIP_SPLIT_HEADER followed by a local header is
        /// read with its data. A local header is read with its data only when its name contains
        /// "preview". Anything else rescans the whole stream from offset 0 for a "preview" entry,
        /// adds it to FileEntries itself and returns null. The zipFileReader argument is replaced,
        /// so every reader here shares the stream's position.
        /// </summary>
        private ZipFileEntry readZipFileEntry(FileStream zipFile, BinaryReader zipFileReader)
        {
            ZipFileEntry fileEntry = null;

            zipFileReader = new BinaryReader(zipFile);
            uint signature = zipFileReader.ReadUInt32();

            // After the split signature, four more bytes are read. If they are no local signature,
            // the split value matches none of the checks below and the full scan runs.
            if (FirstTime && signature == ZIP_CONSTANT.ZIP_SPLIT_HEADER)
            {
                FirstTime = false;
                if (zipFileReader.ReadInt32() == ZIP_CONSTANT.ZIP_LOCAL_HEADER)
                {
                    fileEntry = new ZipFileEntry();
                    initZipLocalHeader(fileEntry, zipFileReader);
                    initZipFileName(fileEntry, fileEntry.Header.FileNameLength, zipFileReader);
                    fileEntry.CompressRatio = (1f - (float)fileEntry.Header.CompressedSize /
                                                    (float)fileEntry.Header.UncompressedSize) * 100f;

                    // Data is read here for any name, not only preview entries.
                    if (fileEntry.Header.CompressedSize > 0)
                    {
                        initZipData(fileEntry, zipFileReader);
                    }

                    return fileEntry;
                }
            }

            if (signature == ZIP_CONSTANT.ZIP_LOCAL_HEADER)
            {
                FirstTime = false;
                fileEntry = new ZipFileEntry();
                initZipLocalHeader(fileEntry, zipFileReader);
                initZipFileName(fileEntry, fileEntry.Header.FileNameLength, zipFileReader);
                fileEntry.CompressRatio = (1f - (float)fileEntry.Header.CompressedSize /
                                                (float)fileEntry.Header.UncompressedSize) * 100f;

                // ToLower makes the match case-insensitive. A zero compressed size reads nothing
                // and leaves FileData null.
                if (fileEntry.FileName.ToLower().Contains("preview") && fileEntry.Header.CompressedSize > 0)
                {
                    initZipData(fileEntry, zipFileReader);
                }

                return fileEntry;
            }

            // No header at the current position: scan the whole file for the preview entry.
            BinaryReader scanReader = null;
            // Restarting at 0 discards the current position. The shared flag tells
            // readLocalHeaderFiles and Read that a scan took place.
            zipFile.Position = 0;
            global.PreviewScanned = true;
            fileEntry = new ZipFileEntry();
            scanReader = new BinaryReader(zipFile);
            uint marker = scanReader.ReadUInt32();

            while (zipFile.Position < zipFile.Length)
            {
                if (marker == ZIP_CONSTANT.ZIP_LOCAL_HEADER)
                {
                    fileEntry = new ZipFileEntry();
                    // zipFileReader and scanReader read from the same stream, so parsing the
                    // header here moves the position the next marker read starts from.
                    initZipLocalHeader(fileEntry, zipFileReader);
                    initZipFileName(fileEntry, fileEntry.Header.FileNameLength, zipFileReader);
                    fileEntry.CompressRatio = (1f - (float)fileEntry.Header.CompressedSize /
                                                    (float)fileEntry.Header.UncompressedSize) * 100f;

                    if (fileEntry.FileName.ToLower().Contains("preview"))
                    {
                        if (fileEntry.Header.CompressedSize > 0)
                        {
                            initZipData(fileEntry, zipFileReader);
                        }

                        // An entry of the same name already present ends the scan without
                        // replacing it.
                        if (FileEntries.Contains(fileEntry.FileName))
                            break;

                        try
                        {
                            // A null FileData makes this constructor throw; the exception is
                            // swallowed and the entry is still added below.
                            using (MemoryStream previewStream = new MemoryStream(fileEntry.FileData))
                            {
                                BinaryReader previewReader = new BinaryReader(previewStream);
                                // When the data does not begin with the PNG_MARKER value, its
                                // first five bytes are removed. The FileData stored in FileEntries
                                // is then the shortened array.
                                if (CDRViewer.Classes.CommonMessageClass.PNG_MARKER != previewReader.ReadInt32())
                                {
                                    List<byte> previewBytes = new List<byte>(fileEntry.FileData);
                                    for (int i = 0; i < 5; i++)
                                    {
                                        previewBytes.RemoveAt(0);
                                    }
                                    fileEntry.FileData = previewBytes.ToArray();
                                }
                                // The preview bytes go to a fixed name in the user's temporary
                                // directory, replacing any file already there.
                                File.WriteAllBytes(Path.Combine(Path.GetTempPath(), "tmpfile"), fileEntry.FileData);
                            }
                        }
                        catch (System.Exception)
                        {
                        }

                        // Only the first preview entry found is kept; the scan stops here.
                        FileEntries.Add(fileEntry.FileName, fileEntry);
                        fileEntry = null;
                        break;
                    }
                }
                else
                {
                    // No signature, so step back three bytes and the next four-byte read starts
                    // one byte further on.
                    zipFile.Position -= 3;
                }

                try
                {
                    // Stops when three or fewer bytes remain, too few for another marker.
                    if (zipFile.Position + 3 >= zipFile.Length)
                        break;
                    marker = scanReader.ReadUInt32();
                }
                catch (System.Exception)
                {
                }

                float percentDone = 1f - (float)(zipFile.Length - zipFile.Position) / (float)zipFile.Length;
            }

            // The scan branch returns null even when it added an entry.
            return null;
        }

        /// <summary>
        /// Reads a local entry at the current position with the central directory's CRC and sizes
        /// in place of the local ones, so data is read for any name with a positive size. Returns
        /// null, with four bytes consumed, when no local signature is there.
        /// </summary>
        private ZipFileEntry readZipFileEntry(FileStream zipFile, int Crc, int CompressedSize, int UncompressedSize)
        {
            ZipFileEntry fileEntry = null;
            BinaryReader zipFileReader = null;

            zipFileReader = new BinaryReader(zipFile);
            if (zipFileReader.ReadInt32() == ZIP_CONSTANT.ZIP_LOCAL_HEADER)
            {
                fileEntry = new ZipFileEntry();
                initZipLocalHeader(fileEntry, zipFileReader);
                initZipFileName(fileEntry, fileEntry.Header.FileNameLength, zipFileReader);
                fileEntry.Header.Crc = Crc;
                fileEntry.Header.CompressedSize = CompressedSize;
                fileEntry.Header.UncompressedSize = UncompressedSize;

                fileEntry.CompressRatio = (1f - (float)fileEntry.Header.CompressedSize /
                                                (float)fileEntry.Header.UncompressedSize) * 100f;

                if (fileEntry.Header.CompressedSize > 0)
                {
                    initZipData(fileEntry, zipFileReader);
                }

                return fileEntry;
            }

            return null;
        }

        /// <summary>
        /// Skips the extra field, then reads CompressedSize bytes, decompressing them when the
        /// uncompressed size is larger. A failed uncompress leaves FileData null. If allocation
        /// throws OutOfMemoryException, the entry is marked FileTooLarge and the stream is moved
        /// forward by CompressedSize bytes.
        /// </summary>
        private void initZipData(ZipFileEntry zipEntry, BinaryReader zipFileReader)
        {
            // Skip the extra field.
            if (zipEntry.Header.ExtraFieldLength > 0)
            {
                zipFileReader.ReadBytes(zipEntry.Header.ExtraFieldLength);
            }

            try
            {
                if (zipEntry.Header.UncompressedSize > zipEntry.Header.CompressedSize)
                {
                    byte[] uncompressedData = new byte[zipEntry.Header.UncompressedSize];
                    byte[] compressedData = zipFileReader.ReadBytes(zipEntry.Header.CompressedSize);
                    // UncompressedSize is passed by reference, so the header field takes whatever
                    // length the native call writes back.
                    if (uncompress(uncompressedData, ref zipEntry.Header.UncompressedSize, compressedData, compressedData.Length) == 0)
                    {
                        zipEntry.FileData = uncompressedData;
                    }
                }
                else
                {
                    // When the uncompressed size is equal or smaller, the bytes are kept as
                    // stored, leaving GetFileContents to decompress them when the compressed size
                    // is larger.
                    zipEntry.FileData = zipFileReader.ReadBytes(zipEntry.Header.CompressedSize);
                }
            }
            catch (OutOfMemoryException)
            {
                zipEntry.FileTooLarge = true;
                zipFileReader.BaseStream.Position += zipEntry.Header.CompressedSize;
            }
        }

        /// <summary>
        /// Decodes the name as UTF-8 without checking any header flag. A length stored above 32767
        /// reads as a negative Int16 and makes ReadBytes throw.
        /// </summary>
        private void initZipFileName(ZipFileEntry zipEntry, int fileLength, BinaryReader zipFileReader)
        {
            byte[] fileName = zipFileReader.ReadBytes(fileLength);
            zipEntry.FileName = Encoding.UTF8.GetString(fileName);
        }

        /// <summary>
        /// Reads the 26 bytes that follow the signature, which the caller has already consumed, so
        /// Signature is set from the constant. The stream is left at the start of the name.
        /// </summary>
        private void initZipLocalHeader( ZipFileEntry zipEntry, BinaryReader zipFileReader)
        {
            ZipLocalHeader localHeader = new ZipLocalHeader();
            
            //	Read the entire header as a structure. 
            localHeader.Signature = ZIP_CONSTANT.ZIP_LOCAL_HEADER;
            localHeader.Version = zipFileReader.ReadInt16();
            localHeader.GenPurposeFlag = zipFileReader.ReadInt16();
            localHeader.CompressionMethod = zipFileReader.ReadInt16();
            localHeader.LastModFileTime = zipFileReader.ReadInt16();
            localHeader.LastModFileDate = zipFileReader.ReadInt16();
            localHeader.Crc = zipFileReader.ReadInt32();
            localHeader.CompressedSize = zipFileReader.ReadInt32();
            localHeader.UncompressedSize = zipFileReader.ReadInt32();
            localHeader.FileNameLength = zipFileReader.ReadInt16();
            localHeader.ExtraFieldLength = zipFileReader.ReadInt16();

            zipEntry.Header = localHeader;
        }


        internal void WriteToZipFile( string fileName)
        {
            ReadAndWrite( fileName);
        }


        /// <summary>
        /// Creates or overwrites destFileName with the first local entry of FileName, copied byte
        /// for byte (header, name, extra field and data), followed by one central record for it. If
        /// the source does not begin with a local signature, fileEntry is null and the central
        /// header write throws NullReferenceException. That exception is rethrown after both
        /// streams close.
        /// </summary>
        public void ReadAndWrite( string destFileName)
        {
            FileStream      zipFile         = null;
            BinaryWriter    zipWriter       = null;
            BinaryReader    zipFileReader       = null;
            ZipFileEntry    fileEntry       = null;

            try
            {
                zipFile         = new FileStream(FileName, FileMode.Open, FileAccess.Read);
                zipWriter       = new BinaryWriter(new FileStream( destFileName, FileMode.Create));
                
                // zipFileReader is null here; readZipFileEntryAndWrite creates the reader over
                // zipFile.
                fileEntry       = readLocalHeaderFilesAndWrite( zipFile, zipFileReader, zipWriter);
                readAndWriteCentralHeader (zipWriter, fileEntry);
            }
            catch( Exception e)
            {
                throw e;
            }
            finally
            {
                if ( zipWriter != null)
                    zipWriter.BaseStream.Close();

                if ( zipFile != null)
                    zipFile.Close();
            }
        }

       

        /// <summary>
        /// Builds a central record from the copied local header, with Version filling both version
        /// fields. The four shorts after the name length (extra length, comment length, start disk,
        /// internal attributes) and both ints (external attributes, local header offset) are zero.
        /// The zero offset matches the entry's place at the start of the output. The name is
        /// re-encoded as UTF-8 from the decoded string.
        /// </summary>
        private void readAndWriteCentralHeader(  BinaryWriter zipWriter, ZipFileEntry fileEntry) 
        {
            zipWriter.Write(ZIP_CONSTANT.ZIP_CENTRAL_HEADER);
            zipWriter.Write(fileEntry.Header.Version);
            zipWriter.Write(fileEntry.Header.Version);
            zipWriter.Write(fileEntry.Header.GenPurposeFlag);
            zipWriter.Write(fileEntry.Header.CompressionMethod);
            zipWriter.Write(fileEntry.Header.LastModFileTime);
            zipWriter.Write(fileEntry.Header.LastModFileDate);
            zipWriter.Write(fileEntry.Header.Crc);
            zipWriter.Write(fileEntry.Header.CompressedSize);
            zipWriter.Write(fileEntry.Header.UncompressedSize);
            zipWriter.Write(fileEntry.Header.FileNameLength);
            zipWriter.Write((short)0);
            zipWriter.Write((short)0);
            zipWriter.Write((short)0);
            zipWriter.Write((short)0);
            zipWriter.Write(0);
            zipWriter.Write(0);
            zipWriter.Write(Encoding.UTF8.GetBytes(fileEntry.FileName));
        }

        private ZipFileEntry readLocalHeaderFilesAndWrite(  FileStream zipFile, BinaryReader zipFileReader,  BinaryWriter zipWriter) 
        {
            return readZipFileEntryAndWrite(zipFile, zipFileReader, zipWriter);       
        }

        /// <summary>
        /// Copies one local entry from the current position, or returns null without writing when
        /// no local signature is found.
        /// </summary>
        private ZipFileEntry    readZipFileEntryAndWrite( FileStream zipFile, BinaryReader zipFileReader,  BinaryWriter zipWriter)
        {
            ZipFileEntry    fileEntry       =   null;
            int             CompressSize    =   0;

            zipFileReader       = new BinaryReader( zipFile);

            if( zipFileReader.ReadInt32() == ZIP_CONSTANT.ZIP_LOCAL_HEADER )
            {
                int filenamelength  = 0;
                
                fileEntry       =   new ZipFileEntry();
                initZipLocalHeaderAndWrite( fileEntry, zipFileReader, zipWriter, out CompressSize, out filenamelength);
                initZipFileNameAndWrite( fileEntry, filenamelength, zipFileReader, zipWriter);
                // The extra field lies between the name and the data, so one copy of
                // CompressedSize plus ExtraFieldLength bytes carries both across.
                initZipDataAndWrite( fileEntry, zipFileReader, zipWriter, CompressSize + fileEntry.Header.ExtraFieldLength);
                return fileEntry;
            }


            return null;
        }

        /// <summary>
        /// Reads a local entry with the central CRC and sizes substituted, as the recovery overload
        /// of readZipFileEntry does; nothing is written.
        /// </summary>
        private ZipFileEntry readZipFileEntryAndWrite(    FileStream zipFile, int Crc, int CompressedSize, int UncompressedSize)
        {
            ZipFileEntry fileEntry = null;
            BinaryReader zipFileReader = null;

            zipFileReader = new BinaryReader(zipFile);
            if (zipFileReader.ReadInt32() == ZIP_CONSTANT.ZIP_LOCAL_HEADER)
            {
                fileEntry = new ZipFileEntry();
                initZipLocalHeader(fileEntry, zipFileReader);
                initZipFileName(fileEntry, fileEntry.Header.FileNameLength, zipFileReader);
                fileEntry.Header.Crc = Crc;
                fileEntry.Header.CompressedSize = CompressedSize;
                fileEntry.Header.UncompressedSize = UncompressedSize;

                fileEntry.CompressRatio = ((float)(1.0 - ((
                                                    (float)fileEntry.Header.CompressedSize /
                                                    fileEntry.Header.UncompressedSize))))
                                                    * 100;

                if (fileEntry.Header.CompressedSize > 0)
                {
                    initZipData(fileEntry, zipFileReader);
                }

                return fileEntry;
            }

            return null;
        }

        /// <summary>
        /// Copies compressSize bytes in chunks of at most 1,048,576. A zero or negative size copies
        /// nothing. totbytes counts bytes requested, so a short read at the end of the stream still
        /// ends the loop.
        /// </summary>
        private void initZipDataAndWrite(   ZipFileEntry zipEntry, BinaryReader  zipFileReader, BinaryWriter zipWriter, int compressSize)
        {
            try
            {
                

                int totbytes = 0;
                int buffer = Math.Min(1048576, compressSize);


                while (totbytes < compressSize)
                {
                    byte[] cdata = zipFileReader.ReadBytes(buffer);
                    zipWriter.Write(cdata);
                    totbytes += buffer;


                    // The last chunk is trimmed to what remains: 2,500,000 bytes are copied as
                    // 1,048,576, 1,048,576 and 402,848.
                    if (totbytes + buffer > compressSize)
                    {
                        buffer = compressSize - totbytes;
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                zipEntry.FileTooLarge = true;
                zipFileReader.BaseStream.Position += zipEntry.Header.CompressedSize;
            }
        }

        /// <summary>
        /// The name length comes from the header rather than from fileLength; the two are equal as
        /// called from readZipFileEntryAndWrite. The raw name bytes are written unchanged.
        /// </summary>
        private void initZipFileNameAndWrite(   ZipFileEntry zipEntry, int fileLength, BinaryReader zipFileReader,  BinaryWriter zipWriter)
        {

            byte[] fileName = zipFileReader.ReadBytes(zipEntry.Header.FileNameLength);
            zipEntry.FileName =             Encoding.UTF8.GetString(fileName);
            zipWriter.Write(fileName);
        }

        /// <summary>
        /// Reads the 26 header bytes after the signature and writes all 30 back unchanged, so the
        /// output's local header matches the source. The extra field is not written here but with
        /// the data. The compressed size and name length are also returned through the out
        /// parameters.
        /// </summary>
        private void initZipLocalHeaderAndWrite( ZipFileEntry zipEntry, BinaryReader zipFileReader, BinaryWriter zipWriter, out int compressSize, out int filenamelength)
        {
            ZipLocalHeader localHeader = new ZipLocalHeader();


            //	Read the entire header as a structure. 
            localHeader.Signature = ZIP_CONSTANT.ZIP_LOCAL_HEADER;
            localHeader.Version = zipFileReader.ReadInt16();
            localHeader.GenPurposeFlag = zipFileReader.ReadInt16();
            localHeader.CompressionMethod = zipFileReader.ReadInt16();
            localHeader.LastModFileTime = zipFileReader.ReadInt16();
            localHeader.LastModFileDate = zipFileReader.ReadInt16();
            localHeader.Crc = zipFileReader.ReadInt32();
            localHeader.CompressedSize = zipFileReader.ReadInt32();
            localHeader.UncompressedSize = zipFileReader.ReadInt32();
            localHeader.FileNameLength = zipFileReader.ReadInt16();
            localHeader.ExtraFieldLength = zipFileReader.ReadInt16();


            zipEntry.Header = localHeader;

            compressSize = localHeader.CompressedSize;
            filenamelength = localHeader.FileNameLength;


            zipWriter.Write( localHeader.Signature);
            zipWriter.Write( localHeader.Version);
            zipWriter.Write( localHeader.GenPurposeFlag);
            zipWriter.Write( localHeader.CompressionMethod);
            zipWriter.Write( localHeader.LastModFileTime);
            zipWriter.Write( localHeader.LastModFileDate);
            zipWriter.Write( localHeader.Crc);

            zipWriter.Write( localHeader.CompressedSize);
            zipWriter.Write( localHeader.UncompressedSize);
            zipWriter.Write( localHeader.FileNameLength);
            zipWriter.Write( localHeader.ExtraFieldLength);
        }
    }
}
