using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace VALNEVIK.Huxley.VersionIndependent.Utilities
{
    /// <summary>
    /// Zip archives in the standard format: entries deflated and stored under their file names,
    /// encrypted with the traditional zip password encryption when a password is given.
    /// </summary>
    public class ZipAgent : IZipAgent
    {
        private const uint LocalHeaderSignature = 0x04034b50;
        private const uint CentralHeaderSignature = 0x02014b50;
        private const uint EndOfCentralDirectorySignature = 0x06054b50;
        private const ushort Deflated = 8;
        private const ushort Stored = 0;
        private const ushort EncryptedFlag = 1;
        private const ushort Utf8Flag = 0x800;

        public List<string> FileNames { get; } = new List<string>();

        public void Zip(string zipFilePath, string password)
        {
            var entries = new List<Entry>();
            using (var output = new BinaryWriter(File.Create(zipFilePath)))
            {
                foreach (var fileName in FileNames)
                {
                    var content = File.ReadAllBytes(fileName);
                    var entry = new Entry
                    {
                        Name = Path.GetFileName(fileName),
                        Crc = Crc32.Compute(content),
                        Size = content.Length,
                        Method = Deflated,
                        Flags = Utf8Flag,
                        Modified = File.GetLastWriteTime(fileName),
                        Offset = (uint)output.BaseStream.Position,
                    };

                    var data = Deflate(content);
                    if (!string.IsNullOrEmpty(password))
                    {
                        entry.Flags |= EncryptedFlag;
                        data = Encrypt(data, password, entry.Crc);
                    }
                    entry.CompressedSize = data.Length;

                    WriteLocalHeader(output, entry);
                    output.Write(data);
                    entries.Add(entry);
                }

                var centralDirectoryOffset = (uint)output.BaseStream.Position;
                foreach (var entry in entries)
                {
                    WriteCentralHeader(output, entry);
                }
                var centralDirectorySize = (uint)output.BaseStream.Position - centralDirectoryOffset;

                output.Write(EndOfCentralDirectorySignature);
                output.Write((ushort)0);
                output.Write((ushort)0);
                output.Write((ushort)entries.Count);
                output.Write((ushort)entries.Count);
                output.Write(centralDirectorySize);
                output.Write(centralDirectoryOffset);
                output.Write((ushort)0);
            }
        }

        public IEnumerable<string> GetFilesInArchive(string zipFilePath)
        {
            using (var input = new BinaryReader(File.OpenRead(zipFilePath)))
            {
                return ReadCentralDirectory(input).Select(e => e.Name).ToList();
            }
        }

        public void UnzipMatchingFileWithRename(string zipFilePath, string folderPath, string fileName, string newFileName, string password)
        {
            using (var input = new BinaryReader(File.OpenRead(zipFilePath)))
            {
                var entry = ReadCentralDirectory(input).FirstOrDefault(e => string.Equals(e.Name, fileName, StringComparison.OrdinalIgnoreCase));
                if (entry == null)
                {
                    throw new FileNotFoundException(string.Format("{0} is not in {1}", fileName, zipFilePath), fileName);
                }

                input.BaseStream.Position = entry.Offset;
                if (input.ReadUInt32() != LocalHeaderSignature)
                {
                    throw new InvalidDataException(string.Format("{0} is not a valid zip file", zipFilePath));
                }
                input.BaseStream.Position = entry.Offset + 26;
                var nameLength = input.ReadUInt16();
                var extraLength = input.ReadUInt16();
                input.BaseStream.Position += nameLength + extraLength;
                var data = input.ReadBytes((int)entry.CompressedSize);

                if ((entry.Flags & EncryptedFlag) != 0)
                {
                    data = Decrypt(data, password, entry.Crc);
                }
                var content = entry.Method == Stored ? data : Inflate(data);
                if (Crc32.Compute(content) != entry.Crc)
                {
                    throw new InvalidDataException(string.Format("{0} in {1} is damaged", fileName, zipFilePath));
                }

                Directory.CreateDirectory(folderPath);
                File.WriteAllBytes(Path.Combine(folderPath, newFileName), content);
            }
        }

        private static byte[] Deflate(byte[] content)
        {
            using (var buffer = new MemoryStream())
            {
                using (var deflate = new DeflateStream(buffer, CompressionMode.Compress, true))
                {
                    deflate.Write(content, 0, content.Length);
                }
                return buffer.ToArray();
            }
        }

        private static byte[] Inflate(byte[] data)
        {
            using (var inflate = new DeflateStream(new MemoryStream(data), CompressionMode.Decompress))
            using (var buffer = new MemoryStream())
            {
                inflate.CopyTo(buffer);
                return buffer.ToArray();
            }
        }

        /// <summary>
        /// Twelve random header bytes, the last the high byte of the CRC so a wrong password is
        /// recognised, then the data.
        /// </summary>
        private static byte[] Encrypt(byte[] data, string password, uint crc)
        {
            var keys = new ZipCryptoKeys(password);
            var header = new byte[12];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(header);
            }
            header[11] = (byte)(crc >> 24);

            var result = new byte[header.Length + data.Length];
            for (var i = 0; i < result.Length; i++)
            {
                var plain = i < header.Length ? header[i] : data[i - header.Length];
                result[i] = keys.Encrypt(plain);
            }
            return result;
        }

        private static byte[] Decrypt(byte[] data, string password, uint crc)
        {
            if (string.IsNullOrEmpty(password) || data.Length < 12)
            {
                throw new UnauthorizedAccessException("The archive is protected by a password.");
            }

            var keys = new ZipCryptoKeys(password);
            var result = new byte[data.Length - 12];
            for (var i = 0; i < data.Length; i++)
            {
                var plain = keys.Decrypt(data[i]);
                if (i == 11 && plain != (byte)(crc >> 24))
                {
                    throw new UnauthorizedAccessException("The password does not open the archive.");
                }
                if (i >= 12)
                {
                    result[i - 12] = plain;
                }
            }
            return result;
        }

        private static void WriteLocalHeader(BinaryWriter output, Entry entry)
        {
            var name = Encoding.UTF8.GetBytes(entry.Name);
            output.Write(LocalHeaderSignature);
            output.Write((ushort)20);
            output.Write(entry.Flags);
            output.Write(entry.Method);
            output.Write(DosTime(entry.Modified));
            output.Write(DosDate(entry.Modified));
            output.Write(entry.Crc);
            output.Write((uint)entry.CompressedSize);
            output.Write((uint)entry.Size);
            output.Write((ushort)name.Length);
            output.Write((ushort)0);
            output.Write(name);
        }

        private static void WriteCentralHeader(BinaryWriter output, Entry entry)
        {
            var name = Encoding.UTF8.GetBytes(entry.Name);
            output.Write(CentralHeaderSignature);
            output.Write((ushort)20);
            output.Write((ushort)20);
            output.Write(entry.Flags);
            output.Write(entry.Method);
            output.Write(DosTime(entry.Modified));
            output.Write(DosDate(entry.Modified));
            output.Write(entry.Crc);
            output.Write((uint)entry.CompressedSize);
            output.Write((uint)entry.Size);
            output.Write((ushort)name.Length);
            output.Write((ushort)0);
            output.Write((ushort)0);
            output.Write((ushort)0);
            output.Write((ushort)0);
            output.Write((uint)0);
            output.Write(entry.Offset);
            output.Write(name);
        }

        private static List<Entry> ReadCentralDirectory(BinaryReader input)
        {
            var stream = input.BaseStream;
            var end = -1L;
            for (var position = stream.Length - 22; position >= Math.Max(0, stream.Length - 22 - ushort.MaxValue); position--)
            {
                stream.Position = position;
                if (input.ReadUInt32() == EndOfCentralDirectorySignature)
                {
                    end = position;
                    break;
                }
            }
            if (end < 0)
            {
                throw new InvalidDataException("The file is not a zip archive.");
            }

            stream.Position = end + 10;
            var count = input.ReadUInt16();
            input.ReadUInt32();
            stream.Position = input.ReadUInt32();

            var entries = new List<Entry>();
            for (var i = 0; i < count; i++)
            {
                if (input.ReadUInt32() != CentralHeaderSignature)
                {
                    throw new InvalidDataException("The zip archive's directory is damaged.");
                }
                input.ReadUInt16();
                input.ReadUInt16();
                var entry = new Entry { Flags = input.ReadUInt16(), Method = input.ReadUInt16() };
                input.ReadUInt32();
                entry.Crc = input.ReadUInt32();
                entry.CompressedSize = input.ReadUInt32();
                entry.Size = input.ReadUInt32();
                var nameLength = input.ReadUInt16();
                var extraLength = input.ReadUInt16();
                var commentLength = input.ReadUInt16();
                stream.Position += 8;
                entry.Offset = input.ReadUInt32();
                var name = input.ReadBytes(nameLength);
                entry.Name = ((entry.Flags & Utf8Flag) != 0 ? Encoding.UTF8 : Encoding.GetEncoding(437)).GetString(name);
                stream.Position += extraLength + commentLength;
                entries.Add(entry);
            }
            return entries;
        }

        private static ushort DosTime(DateTime time)
        {
            return (ushort)((time.Hour << 11) | (time.Minute << 5) | (time.Second / 2));
        }

        private static ushort DosDate(DateTime time)
        {
            return (ushort)((Math.Max(time.Year - 1980, 0) << 9) | (time.Month << 5) | time.Day);
        }

        private class Entry
        {
            public string Name;
            public ushort Flags;
            public ushort Method;
            public uint Crc;
            public long CompressedSize;
            public long Size;
            public uint Offset;
            public DateTime Modified;
        }

        /// <summary>
        /// The three keys of the traditional zip encryption, moved on by each plain byte.
        /// </summary>
        private class ZipCryptoKeys
        {
            private uint _key0 = 0x12345678;
            private uint _key1 = 0x23456789;
            private uint _key2 = 0x34567890;

            public ZipCryptoKeys(string password)
            {
                foreach (var b in Encoding.UTF8.GetBytes(password))
                {
                    Update(b);
                }
            }

            public byte Encrypt(byte plain)
            {
                var cipher = (byte)(plain ^ StreamByte());
                Update(plain);
                return cipher;
            }

            public byte Decrypt(byte cipher)
            {
                var plain = (byte)(cipher ^ StreamByte());
                Update(plain);
                return plain;
            }

            private byte StreamByte()
            {
                var temp = (ushort)(_key2 | 2);
                return (byte)((temp * (temp ^ 1)) >> 8);
            }

            private void Update(byte plain)
            {
                _key0 = Crc32.Update(_key0, plain);
                _key1 = (_key1 + (_key0 & 0xff)) * 134775813 + 1;
                _key2 = Crc32.Update(_key2, (byte)(_key1 >> 24));
            }
        }

        private static class Crc32
        {
            private static readonly uint[] Table = Enumerable.Range(0, 256).Select(n =>
            {
                var c = (uint)n;
                for (var k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
                }
                return c;
            }).ToArray();

            public static uint Update(uint crc, byte b)
            {
                return Table[(crc ^ b) & 0xff] ^ (crc >> 8);
            }

            public static uint Compute(byte[] data)
            {
                var crc = 0xFFFFFFFF;
                foreach (var b in data)
                {
                    crc = Update(crc, b);
                }
                return crc ^ 0xFFFFFFFF;
            }
        }
    }
}
