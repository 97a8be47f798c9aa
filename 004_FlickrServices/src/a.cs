/*
 * Decodes strings kept in an embedded resource of this assembly, and separately keeps a URL-keyed
 * list of cache items. GetString does all its work under a lock on a shared table. On first use it
 * opens the resource, reads a key header and derives a seed, partly from the caller check made in
 * the static constructor. It then seeks to an entry derived from the requested index, follows
 * redirect entries, decrypts with StringCipher, optionally decompresses, and builds a string.
 * Results are interned and memoized in StringTable, and the reader is released once the table
 * reaches a fixed size.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using Dranefen.FlickrServices;

internal static class StringCipher
{
    /// <summary>
    /// Decodes data in place and returns the same array; key must hold at least three bytes, of
    /// which only key[0], key[1] and key[2] are read. Each output byte is the input XORed with
    /// key[1], with the previous input byte plus 3, and with one byte of a pseudo-random mask, so
    /// decoding a byte depends on the encoded byte before it.
    /// </summary>
    public static byte[] Decrypt(byte[] key, byte[] data)
    {
        byte keyByte = key[1];
        int length = data.Length;
        // The first 'previous' byte is seeded from the data length and key[1], so identical bytes
        // decode differently at different lengths.
        byte previous = (byte)((length + 11) ^ (keyByte + 7));
        // key[0] and key[2] form the low 16 bits of the generator state, and the seeded previous
        // byte is added shifted left by three.
        uint state = (uint)((uint)key[0] | (uint)(key[2] << 8)) + (((uint)previous) << 3);
        ushort random = 0;
        for (int i = 0; i < length; i++)
        {
            // The linear congruential step runs once per two bytes: its upper 16 bits give the
            // mask for an even index (low byte) and, after the shift below, for the following odd
            // index (high byte).
            if ((i & 1) == 0)
            {
                state = (uint)(state * 214013u + 2531011u);
                random = (ushort)(state >> 0x10);
            }
            byte mask = (byte)random;
            random = (ushort)(random >> 8);
            byte current = data[i];
            data[i] = (byte)(current ^ keyByte ^ (previous + 3) ^ mask);
            // Feedback uses the encoded byte read before it was overwritten, not the decoded
            // result.
            previous = current;
        }
        return data;
    }
}

/// <summary>
/// Keeps CacheItem objects in list order, writing each one to the cache path before listing it;
/// lookups by URL scan linearly.
/// </summary>
[DefaultMember("Item")]
internal sealed class CacheItemCollection : CollectionBase
{
    // Fields
    private string cachePath;

    // Methods
    public CacheItemCollection(string path)
    {
        this.cachePath = path;
    }

    /// <summary>
    /// True when a listed item's Url equals url; any exception during the scan is reported as
    /// false.
    /// </summary>
    public bool Contains(string url)
    {
        try
        {
            int index = this.IndexOf(url);
            return (index >= 0);
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Duplicate detection uses List.Contains, so it depends on how CacheItem compares for equality
    /// rather than on the URL. With overwrite, a matching item is removed first, and if Serialize
    /// then fails the method returns false with the old item already gone. Without overwrite, a
    /// duplicate returns false and nothing is written.
    /// </summary>
    public bool Add(CacheItem item, bool overwrite)
    {
        if (overwrite && base.List.Contains(item))
        {
            this.Remove(item);
        }
        if (!overwrite && base.List.Contains(item))
        {
            return false;
        }
        // The item is listed only after it is written successfully to cachePath.
        if (item.Serialize(this.cachePath))
        {
            base.List.Add(item);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Removes only from the list; returns false when no equal item is present.
    /// </summary>
    public bool Remove(CacheItem item)
    {
        if (base.List.Contains(item))
        {
            base.List.Remove(item);
            return true;
        }
        return false;
    }

    public CacheItem GetItem(int index)
    {
        return (CacheItem) base.List[index];
    }

    /// <summary>
    /// An unknown url makes IndexOf return -1, and the CollectionBase indexer then throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public CacheItem GetItem(string url)
    {
        return (CacheItem) base.List[this.IndexOf(url)];
    }

    /// <summary>
    /// Returns the position of the first non-null item whose Url equals url by ordinal comparison,
    /// or -1.
    /// </summary>
    private int IndexOf(string url)
    {
        CacheItem item = null;
        for (int i = 0; i < base.List.Count; i++)
        {
            item = (CacheItem) base.List[i];
            if ((item != null) && (item.Url == url))
            {
                return i;
            }
        }
        return -1;
    }
}

/// <summary>
/// Static state shared by every GetString call; outside the static constructor it is only touched
/// while the lock on cache is held.
/// </summary>
internal static class StringDecoder
{
    // Fields
    private static byte[] publicKeyToken;
    /// <summary>
    /// Memo of decoded strings keyed by the finally resolved index; also the lock object.
    /// </summary>
    private static StringTable cache;
    /// <summary>
    /// Mixed during the first resource open and compared with fixed values to choose the fallback
    /// string, the token pass, the single-byte path and the number formatting.
    /// </summary>
    private static int state;
    /// <summary>
    /// Key read from the resource header and used for every entry; null when the header calls for
    /// per-entry keys.
    /// </summary>
    private static byte[] sharedKey;
    /// <summary>
    /// Seed computed when the resource is opened; reused while the reader stays open and also masks
    /// per-entry key bytes.
    /// </summary>
    private static int keySeed;
    private static ResourceStreamReader reader;
    /// <summary>
    /// Caller-check hash from the static constructor; consumed and zeroed when the resource is
    /// first opened.
    /// </summary>
    private static int callerHash;
    private static CallerKind callerFlags;
    /// <summary>
    /// Key length shared by all entries when there is no shared key; -1 means each entry stores its
    /// own length.
    /// </summary>
    private static short fixedKeyLength;

    // Methods
    [MethodImpl(MethodImplOptions.NoInlining)]
    static StringDecoder()
    {
        int baseKey = -1720682885;
        int offset = -1914184163 - baseKey;
        cache = new StringTable(1914184507 + baseKey + offset);
        int depth = 1;
        // Skipping one frame and taking frame 0 yields the method that caused type initialization,
        // or no frame when the stack ends there.
        StackTrace trace = new StackTrace(depth, false);
        depth--;
        StackFrame frame = trace.GetFrame(depth);
        int hash = (~(-1158942524 - baseKey - offset) - 2) ^ (~(-2143112256 ^ baseKey ^ offset) - 2);
        MethodBase method = (frame == null) ? null : frame.GetMethod();
        if (frame != null)
        {
            hash ^= ~(-1841361194 - baseKey + offset) - 2;
        }
        Type callerType = (method == null) ? null : method.DeclaringType;
        // Exactly one branch runs, so exactly one CallerKind flag is set: runtime handle type, no
        // caller type, a type from another assembly, or a type from this assembly.
        if (callerType == typeof(RuntimeMethodHandle))
        {
            callerFlags |= CallerKind.RuntimeHandle;
            hash ^= (1829180158 ^ baseKey ^ offset) + depth;
        }
        else if (callerType == null)
        {
            callerFlags = CallerKind.NoCaller | callerFlags;
            hash ^= ~(-1914221211 - baseKey - offset) - 1;
        }
        else if (callerType.Assembly != typeof(StringDecoder).Assembly)
        {
            hash ^= 1177379632 ^ baseKey ^ offset;
            callerFlags |= CallerKind.ForeignAssembly;
        }
        else
        {
            hash ^= ~(-1527205645 - baseKey + offset) - 1 - depth;
            callerFlags = CallerKind.OwnAssembly | callerFlags;
        }
        callerHash += hash;
    }

    /// <summary>
    /// Expands a back-reference stream from source, starting at sourceIndex, until target is full.
    /// A flag byte precedes each group of eight items and is read least significant bit first: a
    /// clear bit copies one literal byte, a set bit reads a two-byte back-reference.
    /// </summary>
    private static void Decompress(byte[] source, int sourceIndex, byte[] target)
    {
        int written = 0;
        int flags = 0;
        int bit = 0x80;
        int length = target.Length;
        while (written < length)
        {
            // bit starts at 0x80 so the first shift reaches 0x100 and a flag byte is loaded before
            // the first item.
            if ((bit = bit << 1) == 0x100)
            {
                bit = 1;
                flags = source[sourceIndex++];
            }
            if ((flags & bit) != 0)
            {
                // The upper six bits of the first byte give count = value + 3 (3 to 66); its low
                // two bits and the second byte give a 10-bit distance. Example: bytes 0x0D, 0x05
                // give count 3 + 3 = 6 and distance 0x0D05 & 0x3FF = 261.
                int count = (source[sourceIndex] >> 2) + 3;
                int distance = ((source[sourceIndex] << 8) | source[sourceIndex + 1]) & 0x3ff;
                sourceIndex += 2;
                int from = written - distance;
                // A distance reaching before the start of target ends decoding, leaving the rest
                // of target zero.
                if (from < 0)
                {
                    return;
                }
                // Copying one byte at a time lets a copy overlap its own output, so a short
                // distance repeats a pattern; copying also stops when target is full.
                while ((count = count - 1) >= 0 && (written < length))
                {
                    target[written++] = target[from++];
                }
            }
            else
            {
                target[written++] = source[sourceIndex++];
            }
        }
    }

    /// <summary>
    /// Returns the string for index, decoding it from the resource on a cache miss. The whole body
    /// holds the lock on cache, so the lazy open, the shared stream position and the table update
    /// never interleave between threads.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static string GetString(int index)
    {
        int baseKey = 594290674;
        int salt = baseKey + 782170141;
        StringTable lockObject = cache;
        Monitor.Enter(lockObject);
        try
        {
            string result;
            byte[] key;
            int header;
            // Each pass returns a cached or fallback string or reads one entry header; a redirect
            // header replaces index and loops, any other header breaks out to decode the entry.
            while (true)
            {
                result = cache.Get(index);
                if (result != null)
                {
                    return result;
                }
                int seed;
                // Runs on the first call and again after the reader was released: opens the
                // resource, reads its key header and derives the seed.
                if (reader == null)
                {
                    Assembly assembly = Assembly.GetExecutingAssembly();
                    Assembly nameSource = Assembly.GetCallingAssembly();
                    state = state | 1972361859 - baseKey - salt;
                    Assembly resourceAssembly = assembly;
                    StringBuilder builder = new StringBuilder();
                    int charCode = (-292300786 ^ baseKey) + salt;
                    builder.Append((char)charCode).Append((char)(charCode >> 16));
                    charCode = baseKey + 1319049247 - salt;
                    builder.Append((char)(charCode >> 16)).Append((char)charCode);
                    charCode = baseKey ^ 1366108159 ^ salt;
                    builder.Append((char)charCode).Append((char)(charCode >> 16));
                    charCode = baseKey + -1433741305 + salt;
                    builder.Append((char)(charCode >> 16)).Append((char)charCode);
                    charCode = (baseKey ^ 1902602210) - salt;
                    builder.Append((char)charCode);
                    Stream resourceStream = resourceAssembly.GetManifestResourceStream(builder.ToString());
                    int depth = 1;
                    StackTrace trace = new StackTrace(depth, false);
                    state ^= -782163671 - baseKey + salt | depth;
                    depth--;
                    StackFrame frame = trace.GetFrame(depth);
                    MethodBase method = (frame == null) ? null : frame.GetMethod();
                    state ^= depth + (baseKey ^ 1902577533 ^ salt);
                    Type callerType = (method == null) ? null : method.DeclaringType;
                    if (frame == null)
                    {
                        state ^= 782389456 + baseKey - salt;
                    }
                    bool untraceable = callerType == typeof(RuntimeMethodHandle);
                    state ^= -782169981 - baseKey + salt;
                    if (!untraceable)
                    {
                        untraceable = callerType == null;
                        if (untraceable)
                        {
                            state ^= 1902403438 ^ baseKey ^ salt;
                        }
                    }
                    if (untraceable == (trace != null))
                    {
                        state ^= 32;
                    }
                    state ^= -1970744987 + baseKey + salt | 1 + depth;
                    reader = new ResourceStreamReader(resourceStream);
                    // A zero length means there is no shared key and the next Int16 gives
                    // fixedKeyLength; otherwise that many bytes become the shared key.
                    short headerKeyLength = (short)(reader.ReadInt16() ^ (short)(~(-782178524 - baseKey ^ salt) - 1));
                    if (headerKeyLength == 0)
                    {
                        fixedKeyLength = (short)(reader.ReadInt16() ^ (short)(~((baseKey ^ 1902604464) - salt) - 1));
                    }
                    else
                    {
                        sharedKey = reader.ReadBytes(headerKeyLength);
                    }
                    nameSource = assembly;
                    AssemblyName name;
                    try
                    {
                        name = nameSource.GetName();
                    }
                    catch
                    {
                        name = new AssemblyName(nameSource.FullName);
                    }
                    // An empty token is normalised to null, so the token pass later depends on
                    // null alone.
                    publicKeyToken = name.GetPublicKeyToken();
                    if ((publicKeyToken != null) && (publicKeyToken.Length == 0))
                    {
                        publicKeyToken = null;
                    }
                    // callerHash is used once and zeroed, so a later reopen derives its seed
                    // without it.
                    seed = callerHash;
                    callerHash = 0;
                    // Only the low 32 bits of the value from l.cu are mixed into the seed.
                    long ticks = l.cu();
                    seed ^= (int)(uint)ticks;
                    seed ^= -710077843 - baseKey + salt;
                    seed ^= (781558091 + baseKey ^ salt) + (1 - (-782170446 - baseKey | salt));
                    seed ^= 1 - (baseKey + 787331294 + salt);
                    state = (state & (-2124347537 - baseKey ^ salt)) ^ (782176929 + baseKey - salt);
                    keySeed = seed;
                    // Without the OwnAssembly flag, state is forced to a fixed value, which
                    // changes every later comparison on state.
                    if ((callerFlags & CallerKind.OwnAssembly) == 0)
                    {
                        state = (1902636091 ^ baseKey) - salt;
                    }
                }
                else
                {
                    seed = keySeed;
                }
                // For this one state value the call returns a three-character constant without
                // reading the resource.
                if (state == (1970779047 - baseKey ^ salt))
                {
                    char[] fallback = new char[3];
                    fallback[0] = (char)((baseKey ^ -1902590021) + salt);
                    fallback[1] = '0';
                    fallback[2] = (char)(1970751577 - baseKey - salt);
                    return new string(fallback);
                }
                // The entry's stream offset is index XORed with seed and fixed constants; the same
                // offset masks the per-entry key length and the header.
                int position = index ^ (1585531064 + baseKey ^ salt) ^ seed;
                position ^= (121749765 ^ baseKey) + salt;
                reader.GetStream().Position = (long)position;
                if (sharedKey != null)
                {
                    key = sharedKey;
                }
                else
                {
                    short keyLength;
                    if (fixedKeyLength == -1)
                    {
                        keyLength = (short)(reader.ReadInt16() ^ (-1970746767 + baseKey ^ salt) ^ position);
                    }
                    else
                    {
                        keyLength = fixedKeyLength;
                    }
                    if (keyLength == 0)
                    {
                        key = null;
                    }
                    else
                    {
                        key = reader.ReadBytes(keyLength);
                        // Each key byte is XORed with one byte of keySeed in little-endian order:
                        // index 0 uses bits 0-7, index 3 bits 24-31, and index 4 wraps back to
                        // bits 0-7.
                        for (int i = 0; i != key.Length; i = 1 + i)
                        {
                            key[i] ^= (byte)(keySeed >> ((i & 3) << 3));
                        }
                    }
                }
                header = reader.ReadInt32() ^ position ^ (~(-17033492 - baseKey + salt) - 3) ^ seed;
                // A header equal to this marker means the entry only points elsewhere: the next
                // four bytes give a new index, which the loop looks up, cache first.
                if (header != (1902577663 ^ baseKey) - salt)
                {
                    break;
                }
                byte[] redirect = reader.ReadBytes(4);
                index = baseKey + 1560520970 ^ salt ^ seed;
                // Byte order is mixed: redirect[2] is bits 0-7, redirect[0] bits 8-15, redirect[3]
                // bits 16-23, redirect[1] bits 24-31; bytes 11 22 33 44 (hex) give 0x22441133
                // before the XOR.
                index = (redirect[2] | redirect[3] << 16 | redirect[0] << 8 | redirect[1] << 24) ^ -index;
            }
            // Three header bits are flags (skip caching, compressed, one byte per char) and the
            // masked remainder is the encoded length in bytes.
            bool noCache = (header & ((baseKey ^ -244905987) - salt)) != 0;
            bool compressed = (header & (-291571683 + baseKey ^ salt)) != 0;
            bool singleByte = (header & (-1787344895 - baseKey - salt)) != 0;
            header &= -2124347422 - baseKey ^ salt;
            byte[] decrypted = StringCipher.Decrypt(key, reader.ReadBytes(header));
            // The token pass runs when exactly one of these holds: a token is present, or state
            // differs from the fixed value. It XORs byte i with token byte i mod 8 rotated left by
            // three bits.
            if ((publicKeyToken != null) != (state != baseKey + 783777955 - salt))
            {
                for (int i = 0; i < header; i++)
                {
                    byte tokenByte = publicKeyToken[7 & i];
                    tokenByte = (byte)(tokenByte << 3 | tokenByte >> 5);
                    decrypted[i] = (byte)(decrypted[i] ^ tokenByte);
                }
            }
            int mode = state - 12;
            int outputLength;
            byte[] output;
            if (!compressed)
            {
                outputLength = header;
                output = decrypted;
            }
            else
            {
                // For compressed entries the first four decoded bytes hold the expanded length in
                // the same mixed byte order as a redirect, and the compressed data starts at
                // offset 4.
                outputLength = decrypted[2] | decrypted[0] << 16 | decrypted[3] << 8 | decrypted[1] << 24;
                output = new byte[outputLength];
                Decompress(decrypted, 4, output);
            }
            // Bytes are widened one per char only when flagged and mode matches; otherwise they
            // are read as UTF-16 little-endian.
            if (singleByte && mode == (-1923002471 ^ baseKey) + salt)
            {
                char[] chars = new char[outputLength];
                for (int i = 0; i < outputLength; i = 1 + i)
                {
                    chars[i] = (char)output[i];
                }
                result = new string(chars);
            }
            else
            {
                result = Encoding.Unicode.GetString(output, 0, output.Length);
            }
            mode += 782170268 + baseKey - salt + (3 & mode) << 5;
            // Unless mode matches this value, the decoded text is replaced by a number computed
            // from index, header and mode, formatted with a one-character format string.
            if (mode != (-1922998407 ^ baseKey) + salt)
            {
                int number = index + header ^ 1971688057 - baseKey - salt ^ mode & -1970750196 + baseKey + salt;
                StringBuilder formatBuilder = new StringBuilder();
                int formatChar = 1970751577 - baseKey - salt;
                formatBuilder.Append((char)(byte)formatChar);
                result = number.ToString(formatBuilder.ToString());
            }
            // Entries flagged to skip caching are decoded again on every request.
            if (!noCache)
            {
                result = string.Intern(result);
                cache.Set(index, result);
                // At a fixed cache size the resource is closed and the key material dropped; a
                // later miss reopens it through the reader == null path.
                if (cache.Count() == (baseKey ^ -1902590277) + salt)
                {
                    reader.Close();
                    reader = null;
                    publicKeyToken = null;
                    sharedKey = null;
                }
            }
            return result;
        }
        finally
        {
            Monitor.Exit(lockObject);
        }
    }

    // Nested Types
    [Flags]
    private enum CallerKind
    {
        /// <summary>
        /// One flag per outcome of the caller check in the static constructor; only OwnAssembly is
        /// tested afterwards.
        /// </summary>
        NoCaller = 1,
        ForeignAssembly = 2,
        RuntimeHandle = 4,
        OwnAssembly = 16
    }

    /// <summary>
    /// Little-endian reader over the resource stream with a four-byte scratch buffer; GetString
    /// also seeks the underlying stream directly through GetStream.
    /// </summary>
    private sealed class ResourceStreamReader
    {
        // Fields
        private Stream stream;
        private byte[] buffer;

        // Methods
        public ResourceStreamReader(Stream stream)
        {
            this.stream = stream;
            this.buffer = new byte[4];
        }

        public Stream GetStream()
        {
            return this.stream;
        }

        public short ReadInt16()
        {
            this.Fill(2);
            return (short) (this.buffer[0] | (this.buffer[1] << 8));
        }

        public int ReadInt32()
        {
            this.Fill(4);
            return (((this.buffer[0] | (this.buffer[1] << 8)) | (this.buffer[2] << 0x10)) | (this.buffer[3] << 0x18));
        }

        private void ThrowEndOfStream()
        {
            throw new EndOfStreamException();
        }

        /// <summary>
        /// Reads exactly count bytes (at most four) into buffer, looping over partial reads and
        /// throwing EndOfStreamException if the stream ends first.
        /// </summary>
        private void Fill(int count)
        {
            int offset = 0;
            int read = 0;
            if (count == 1)
            {
                read = this.stream.ReadByte();
                if (read == -1)
                {
                    this.ThrowEndOfStream();
                }
                this.buffer[0] = (byte) read;
            }
            else
            {
                do
                {
                    read = this.stream.Read(this.buffer, offset, count - offset);
                    if (read == 0)
                    {
                        this.ThrowEndOfStream();
                    }
                    offset += read;
                }
                while (offset < count);
            }
        }

        /// <summary>
        /// Closes the stream once; repeated calls leave it alone, and further reads fail because
        /// stream and buffer are null.
        /// </summary>
        public void Close()
        {
            Stream stream = this.stream;
            this.stream = null;
            if (stream != null)
            {
                stream.Close();
            }
            this.buffer = null;
        }

        /// <summary>
        /// Unlike the fixed-size reads, reaching end of stream is not an error here: the result is
        /// trimmed to the bytes actually read. A negative count throws ArgumentOutOfRangeException.
        /// </summary>
        public byte[] ReadBytes(int count)
        {
            if (count < 0)
            {
                throw new ArgumentOutOfRangeException();
            }
            byte[] array = new byte[count];
            int offset = 0;
            do
            {
                int read = this.stream.Read(array, offset, count);
                if (read == 0)
                {
                    break;
                }
                offset += read;
                count -= read;
            }
            while (count > 0);
            if (offset != array.Length)
            {
                byte[] trimmed = new byte[offset];
                Buffer.BlockCopy(array, 0, trimmed, 0, offset);
                array = trimmed;
            }
            return array;
        }
    }

    /// <summary>
    /// Hash table from int keys to strings using linear probing over a power-of-two array, so key
    /// &amp; (length - 1) picks the home slot; a slot is empty when its Value is null.
    /// </summary>
    [DefaultMember("Item")]
    internal sealed class StringTable
    {
        // Fields
        private Entry[] entries;
        private int count;

        // Methods
        public StringTable()
        {
            this.entries = new Entry[0x10];
        }

        /// <summary>
        /// Picks the smallest power of two, at least 16, that is not below twice capacity; capacity
        /// 20 steps 16, 32, 64. If doubling overflows to a negative size, 16 is used.
        /// </summary>
        public StringTable(int capacity)
        {
            int size;
            for (size = 0x10; (size < (capacity << 1)) && (size > 0); size = size << 1)
            {
            }
            if (size < 0)
            {
                size = 0x10;
            }
            this.entries = new Entry[size];
        }

        public int Count()
        {
            return this.count;
        }

        /// <summary>
        /// Doubles the array and reinserts each live entry at its new home slot; if doubling
        /// overflows, the table keeps its size. count is recomputed from the entries moved.
        /// </summary>
        private void Grow()
        {
            Entry[] entries = this.entries;
            int length = entries.Length;
            int newLength = length * 2;
            if (newLength > 0)
            {
                Entry[] grown = new Entry[newLength];
                int used = 0;
                for (int i = 0; i < length; i++)
                {
                    string value = entries[i].Value;
                    if (value != null)
                    {
                        int key = entries[i].Key;
                        int index = key & (newLength - 1);
                        do
                        {
                            if (grown[index].Value == null)
                            {
                                grown[index].Value = value;
                                grown[index].Key = key;
                                used++;
                                break;
                            }
                            if (++index >= newLength)
                            {
                                index = 0;
                            }
                        }
                        while (true);
                    }
                }
                this.entries = grown;
                this.count = used;
            }
        }

        /// <summary>
        /// Probes from the home slot until the key matches or an empty slot is reached; null means
        /// missing, and an empty slot whose default key equals the requested key also yields null.
        /// The loop relies on an empty slot existing, which Set keeps by growing past half full.
        /// </summary>
        public string Get(int key)
        {
            Entry[] entries = this.entries;
            int length = entries.Length;
            int index = key & (length - 1);
            string value = null;
            do
            {
                if (entries[index].Key == key)
                {
                    value = entries[index].Value;
                    break;
                }
                if (entries[index].Value == null)
                {
                    break;
                }
                if (++index >= length)
                {
                    index = 0;
                }
            }
            while (true);
            return value;
        }

        /// <summary>
        /// Replaces the value of an existing key or claims the first empty slot on the probe path;
        /// only a new key raises count, and passing half the length triggers Grow.
        /// </summary>
        public void Set(int key, string value)
        {
            Entry[] entries = this.entries;
            int length = entries.Length;
            int limit = length >> 1;
            int index = key & (length - 1);
            while (true)
            {
                int existingKey = entries[index].Key;
                bool empty = entries[index].Value == null;
                if ((existingKey == key) || empty)
                {
                    entries[index].Value = value;
                    if (empty)
                    {
                        entries[index].Key = key;
                        this.count++;
                        if (this.count > limit)
                        {
                            this.Grow();
                        }
                    }
                    break;
                }
                if (++index >= length)
                {
                    index = 0;
                }
            }
        }

        // Nested Types
        internal struct Entry
        {
            // Fields
            public int Key;
            /// <summary>
            /// A null Value marks the slot unused; Key matters only while Value is set.
            /// </summary>
            public string Value;
        }
    }
}
