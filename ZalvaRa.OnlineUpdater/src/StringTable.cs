/*
 * Shared static state for string lookup by integer id: a binary reader, raw data, a key with its
 * length, two flags and a cache of strings.
 */
using System.Collections.Generic;

internal static partial class StringTable
{
    private static System.IO.BinaryReader _reader;
    private static byte[] _data;
    private static short _keyLength;
    private static bool _isInitialized;
    private static byte[] _key;
    private static bool _isLoaded;
    private static readonly Dictionary<int, string> _cache = new Dictionary<int, string>(99);
}
