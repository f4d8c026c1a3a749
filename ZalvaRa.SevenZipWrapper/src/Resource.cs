namespace ZalvaRa.SevenZipWrapper
{
    /// <summary>
    /// Names, command line pieces and messages of the 7-Zip wrapper
    /// </summary>
    internal static class Resource
    {
        // 7-Zip executables: beside the assembly, on PATH (p7zip-full), or the embedded one
        internal const string _7z = "7z";
        internal const string _7za = "7za";

        // the Windows 7za.exe that the wrapper embedded is not part of this build
        internal static readonly byte[] _7za_exe = new byte[0];

        // name of the single entry of a data archive
        internal const string res = "res";

        // volumes: archive.001, archive.002, ...
        internal const string v0001 = ".001";
        internal const string dotV = ".";
        internal const string zerro = "0";

        internal const string _7zExists = "The archive already exists";
        internal const string archError = "7-Zip could not complete the operation";

        // a -t7z "<archive>" "<input>" -mx<level> [-v<size>k] -y
        internal const string archiveOutputParam = "%ARCHIVE%";
        internal const string inputParam = "%INPUT%";
        internal const string compressTypesParam = "%COMPRESSION%";
        internal const string splitParam = "%SPLIT%";
        internal const string compressArgs = "a -t7z %ARCHIVE% %INPUT% %COMPRESSION% %SPLIT% -y";
        internal const string cTypeArg = "-mx";
        internal const string sArg = "-v";
        internal const string kArg = "k";

        // x -y "<archive>" [-o"<dir>"]
        internal const string extractArgs = "x -y \"";
        internal const string extractDir2 = "\" -o\"";
        internal const string extractEnd = "\"";
    }
}
