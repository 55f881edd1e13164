/*
 * Reads the game's encrypted User.ini, raises two camera distance limits in one section, and
 * writes it back in the same container format. Apply drives the flow: it picks the camera preset
 * from Option.ini, then runs Decode, Patch and Encode, and decodes its own output again to confirm
 * a round trip before replacing the file. The file holds 128-byte blocks transformed by modular
 * exponentiation, and those blocks carry a size-prefixed zlib stream. A marker file in the data
 * directory makes the change run once. The marker is written after a successful replace, and also
 * when the limits already needed no change.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Numerics;
using System.Text;
using System.Text.RegularExpressions;

namespace Ascension
{
    internal static class CameraZoom
    {
        static readonly byte[] Header = Encoding.Unicode.GetBytes("Lineage2Ver413");
        /// <summary>
        /// Shared modulus for both directions: Decode applies exponent 29 and Encode applies
        /// EncryptExponent, and Apply's round-trip check relies on the two undoing each other.
        /// </summary>
        static readonly BigInteger Modulus = BigInteger.Parse("075b4d6de5c016544068a1acf125869f43d2e09fc55b8b1e289556daf9b8757635593446288b3653da1ce91c87bb1a5c18f16323495c55d7d72c0890a83f69bfd1fd9434eb1c02f3e4679edfa43309319070129c267c85604d87bb65bae205de3707af1d2108881abb567c3b3d069ae67c3a4c6a3aa93d26413d4c66094ae2039", NumberStyles.HexNumber);
        static readonly BigInteger EncryptExponent = BigInteger.Parse("030b4c2d798d47086145c75063c8e841e719776e400291d7838d3e6c4405b504c6a07f8fca27f32b86643d2649d1d5f124cdd0bf272f0909dd7352fe10a77b34d831043d9ae541f8263c6fe3d1c14c2f04e43a7253a6dda9a8c1562cbd493c1b631a1957618ad5dfe5ca28553f746e2fc6f2db816c7db223ec91e955081c1de65", NumberStyles.HexNumber);
        const int FileLimit = 1048576;
        const int ZoomLimit = 2500;
        /// <summary>
        /// Code page 28591 maps each byte 0–255 to exactly one char and back, so bytes outside the
        /// edited lines survive the string round trip unchanged.
        /// </summary>
        static readonly Encoding TextEncoding = Encoding.GetEncoding(28591);

        /// <summary>
        /// Reflected CRC-32 with polynomial 0xEDB88320 over only the first size bytes. The size
        /// limit lets Encode pass MemoryStream.GetBuffer, whose array can be longer than the
        /// written data.
        /// </summary>
        static uint Crc32(byte[] data, int size)
        {
            uint crc = 0xFFFFFFFF;
            for (int i = 0; i < size; i++)
            {
                crc ^= data[i];
                for (int j = 0; j < 8; j++) crc = (crc >> 1) ^ (uint)((crc & 1) == 0 ? 0 : 0xEDB88320);
            }
            return ~crc;
        }

        static byte[] Adler32(byte[] data)
        {
            uint a = 1, b = 0;
            foreach (byte value in data) { a = (a + value) % 65521; b = (b + a) % 65521; }
            // The result is big-endian, b then a, which is the order of the zlib trailer that
            // Decode compares and Encode appends.
            return new byte[] { (byte)(b >> 8), (byte)b, (byte)(a >> 8), (byte)a };
        }

        static byte[] TransformBlock(byte[] input, int offset, BigInteger exponent)
        {
            // The 128 bytes are reversed because the block is big-endian and BigInteger reads
            // little-endian. The extra 129th byte stays zero, so the value is never read as
            // negative.
            byte[] reversed = new byte[129];
            for (int i = 0; i < 128; i++) reversed[127 - i] = input[offset + i];
            byte[] value = BigInteger.ModPow(new BigInteger(reversed), exponent, Modulus).ToByteArray();
            byte[] output = new byte[128];
            // ToByteArray can return fewer than 128 bytes, or 129 with a sign byte. Only the low
            // 128 bytes are copied back, reversed, so short results come out left-padded with
            // zeros.
            for (int i = 0; i < value.Length && i < 128; i++) output[127 - i] = value[i];
            return output;
        }

        // Accepts only the observed no-password User.ini shape.
        internal static byte[] Decode(byte[] file)
        {
            // The last 20 bytes are a trailer; the CRC stored at Length-8 covers everything before
            // that trailer. The minimum size is the header, one 128-byte block and the 20-byte
            // trailer.
            int encrypted = file.Length - 20;
            if (file.Length < Header.Length + 148 || file.Length > FileLimit || !Header.SequenceEqual(file.Take(Header.Length)) || (encrypted - Header.Length) % 128 != 0 || Crc32(file, encrypted) != BitConverter.ToUInt32(file, file.Length - 8)) throw new InvalidDataException("Unsupported or damaged User.ini.");
            byte[] zip;
            using (MemoryStream output = new MemoryStream())
            {
                for (int offset = Header.Length; offset < encrypted; offset += 128)
                {
                    byte[] block = TransformBlock(file, offset, 29);
                    // A decoded block has three zero bytes, then a count byte of 1–124. The
                    // payload is placed so that it starts at 128 minus the count rounded up to a
                    // multiple of 4. For used=5 that is 128-8=120, so bytes 120–124 are read; for
                    // used=124 it starts at 4.
                    int used = block[3];
                    if (block[0] != 0 || block[1] != 0 || block[2] != 0 || used < 1 || used > 124) throw new InvalidDataException("Unsupported User.ini encryption.");
                    output.Write(block, 128 - ((used + 3) & ~3), used);
                }
                zip = output.ToArray();
            }
            // The layout is a 4-byte size, a 2-byte zlib header, raw deflate data, and a 4-byte
            // Adler-32. The checks require the deflate method (low nibble 8), no preset dictionary
            // (bit 0x20 clear), and a header divisible by 31, as zlib defines.
            if (zip.Length < 10 || (zip[4] & 0x0F) != 8 || (zip[5] & 0x20) != 0 || (256 * zip[4] + zip[5]) % 31 != 0) throw new InvalidDataException("Unsupported User.ini compression.");
            int expected = BitConverter.ToInt32(zip, 0);
            if (expected < 1 || expected > FileLimit) throw new InvalidDataException("Unexpected User.ini size.");
            byte[] result = new byte[expected];
            // The range skips the size and header bytes at the front and leaves the Adler-32 out
            // of the stream handed to DeflateStream.
            using (MemoryStream compressed = new MemoryStream(zip, 6, zip.Length - 10))
            using (DeflateStream inflater = new DeflateStream(compressed, CompressionMode.Decompress))
            {
                int count = 0, read;
                while (count < expected && (read = inflater.Read(result, count, expected - count)) > 0) count += read;
                // Three checks must pass. The inflated data must fill exactly the declared size,
                // the stream must then yield nothing more, and its Adler-32 must match the stored
                // trailer.
                if (count != expected || inflater.ReadByte() != -1 || !Adler32(result).SequenceEqual(zip.Skip(zip.Length - 4))) throw new InvalidDataException("User.ini contents could not be verified.");
            }
            return result;
        }

        /// <summary>
        /// Builds the mirror image of Decode's format. The original's 20-byte trailer is copied
        /// except the CRC, which is recomputed over the new header and blocks; original must
        /// therefore be at least 20 bytes.
        /// </summary>
        internal static byte[] Encode(byte[] plain, byte[] original)
        {
            byte[] zip;
            using (MemoryStream stream = new MemoryStream())
            {
                stream.Write(BitConverter.GetBytes(plain.Length), 0, 4);
                stream.WriteByte(0x78);
                stream.WriteByte(0x9C);
                // leaveOpen is true so stream stays writable after disposing the deflater, which
                // is needed to append the Adler-32.
                using (DeflateStream deflater = new DeflateStream(stream, CompressionMode.Compress, true)) deflater.Write(plain, 0, plain.Length);
                stream.Write(Adler32(plain), 0, 4);
                zip = stream.ToArray();
            }
            using (MemoryStream output = new MemoryStream())
            {
                output.Write(Header, 0, Header.Length);
                // The zlib data is cut into 124-byte chunks; the last chunk can be shorter. Each
                // chunk goes into a zeroed block with its length in byte 3, at the same aligned
                // offset Decode reads from.
                for (int offset = 0; offset < zip.Length; offset += 124)
                {
                    int length = Math.Min(124, zip.Length - offset);
                    byte[] block = new byte[128];
                    block[3] = (byte)length;
                    Array.Copy(zip, offset, block, 128 - ((length + 3) & ~3), length);
                    output.Write(TransformBlock(block, 0, EncryptExponent), 0, 128);
                }
                uint checksum = Crc32(output.GetBuffer(), (int)output.Length);
                output.Write(original, original.Length - 20, 12);
                output.Write(BitConverter.GetBytes(checksum), 0, 4);
                output.Write(original, original.Length - 4, 4);
                return output.ToArray();
            }
        }

        static Regex LimitPattern(string key)
        {
            // The pattern matches a whole line of the form key = digits with optional spaces.
            // Group 1 is the prefix and group 2 the number. A line with anything after the number,
            // such as a comment, does not match and is left alone.
            return new Regex(@"^([ \t]*" + Regex.Escape(key) + @"[ \t]*=[ \t]*)(\d+)(?=[ \t]*\r?$)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.CultureInvariant);
        }

        // Only the two expected limit assignments are edited; unrelated bytes
        // stay verbatim.
        internal static byte[] Patch(byte[] plain, int camera)
        {
            // Group 1 of the section match is the body after the header line. Apart from the two
            // limit lines, the returned bytes are spliced back from the original text by the
            // group's index and length.
            string text = TextEncoding.GetString(plain);
            MatchCollection sections = Regex.Matches(text, @"^\[Engine\.LineagePlayerController\][ \t]*\r?\n([\s\S]*?)(?=^\[|\z)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.CultureInvariant);
            // A missing or repeated section, or a missing or repeated MaxZoomingDist line, throws
            // rather than guessing which one to edit.
            if (sections.Count != 1) throw new InvalidDataException("Camera section missing or repeated.");
            Group group = sections[0].Groups[1];
            string section = group.Value;
            Regex globalPattern = LimitPattern("MaxZoomingDist");
            if (globalPattern.Matches(section).Count != 1) throw new InvalidDataException("Maximum zoom setting missing or repeated.");
            section = globalPattern.Replace(section, RaiseLimit);
            string index = camera.ToString(CultureInfo.InvariantCulture);
            string key = "FixedDefaultCameraMaxDist[" + index + "]";
            Regex presetPattern = LimitPattern(key);
            int presetLimits = presetPattern.Matches(section).Count;
            if (presetLimits > 1) throw new InvalidDataException("Camera preset limit repeated.");
            // If the preset's max-distance line is absent, it is inserted after that preset's
            // distance line with the same line ending. For camera 2 the new line is
            // FixedDefaultCameraMaxDist[2]=2500. If the distance line is absent, repeated, or ends
            // the text with no newline, nothing is inserted.
            if (presetLimits == 1) section = presetPattern.Replace(section, RaiseLimit);
            else
            {
                Regex distance = new Regex(@"^[ \t]*FixedDefaultCameraDist\[" + index + @"\][ \t]*=[^\r\n]*(\r?\n)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.CultureInvariant);
                if (distance.Matches(section).Count == 1) section = distance.Replace(section, match => match.Value + key + "=" + ZoomLimit + match.Groups[1].Value);
            }
            return TextEncoding.GetBytes(text.Substring(0, group.Index) + section + text.Substring(group.Index + group.Length));
        }

        static string RaiseLimit(Match match)
        {
            int value;
            // Only values below 2500 are raised, for example 1800 becomes 2500 while 3000 is kept.
            // Numbers too large for int fail TryParse and are also kept.
            return int.TryParse(match.Groups[2].Value, out value) && value < ZoomLimit ? match.Groups[1].Value + ZoomLimit.ToString(CultureInfo.InvariantCulture) : match.Value;
        }

        internal static bool Apply(string root, string dataDir)
        {
            string marker = Path.Combine(dataDir, "camera-zoom-v1.txt");
            // Returning false without writing the marker means the next call tries again.
            if (File.Exists(marker)) return false;
            if (UpdateCore.GameRunning(root)) return false;
            string systemDir = Path.GetDirectoryName(UpdateCore.Destination(root, "system/Interface.u"));
            string settings = Path.Combine(systemDir, "User.ini");
            if (!File.Exists(settings)) return false;
            CheckFile(settings);
            // Camera preset 2 is used unless Option.ini holds an unindented
            // CurFixedDefaultCameraNo line with a value from 0 to 14.
            int camera = 2;
            string options = Path.Combine(systemDir, "Option.ini");
            if (File.Exists(options))
            {
                CheckFile(options);
                Match selected = Regex.Match(File.ReadAllText(options), @"(?m)^CurFixedDefaultCameraNo=(\d+)\r?$");
                int value;
                if (selected.Success && int.TryParse(selected.Groups[1].Value, out value) && value >= 0 && value <= 14) camera = value;
            }
            byte[] original = File.ReadAllBytes(settings);
            byte[] plain = Decode(original);
            byte[] updated = Patch(plain, camera);
            if (!plain.SequenceEqual(updated))
            {
                byte[] encoded = Encode(updated, original);
                // Decoding the freshly encoded bytes proves the new file can be read back before
                // anything on disk changes.
                if (!Decode(encoded).SequenceEqual(updated)) throw new InvalidDataException("Updated User.ini verification failed.");
                string token = Guid.NewGuid().ToString("N");
                string temporary = Path.Combine(systemDir, ".camera-zoom-" + token + ".tmp");
                string before = Path.Combine(dataDir, "User.ini.before-camera-zoom-" + token + ".bak");
                try
                {
                    using (FileStream write = new FileStream(temporary, FileMode.CreateNew, FileAccess.Write, FileShare.None))
                    {
                        write.Write(encoded, 0, encoded.Length);
                        write.Flush(true);
                    }
                    // The game state and the unchanged User.ini are rechecked after the temporary
                    // file is written, so edits made meanwhile are not overwritten. In either case
                    // the method returns without a marker.
                    if (UpdateCore.GameRunning(root)) return false;
                    CheckFile(settings);
                    if (!File.ReadAllBytes(settings).SequenceEqual(original)) return false;
                    // File.Replace keeps the previous User.ini as a backup in dataDir under the
                    // per-run token.
                    File.Replace(temporary, settings, before);
                }
                finally { if (File.Exists(temporary)) File.Delete(temporary); }
            }
            using (FileStream stream = new FileStream(marker, FileMode.CreateNew, FileAccess.Write, FileShare.None))
            using (StreamWriter writer = new StreamWriter(stream)) writer.WriteLine("Camera zoom limits updated.");
            return true;
        }

        static void CheckFile(string path)
        {
            // Rejects linked files and anything over 1 MiB, the same bound Decode applies.
            if ((File.GetAttributes(path) & FileAttributes.ReparsePoint) != 0 || new FileInfo(path).Length > FileLimit) throw new InvalidDataException("Unsupported camera settings file.");
        }
    }
}
