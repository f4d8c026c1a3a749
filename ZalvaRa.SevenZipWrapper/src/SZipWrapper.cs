using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace ZalvaRa.SevenZipWrapper
{
    public static class SZipWrapper
    {
        /// <summary>
        /// The values match 7-Zip compression levels, which is why the numbering skips from 1 to 3
        /// and then rises in steps of 2.
        /// </summary>
        public enum CompressionTypes
        {
            NONE = 0,
            FASTEST = 1,
            FAST = 3,
            NORMAL = 5,
            GOOD = 7,
            BEST = 9
        }

        private static string sevenZipPath;
        private static byte[] sevenZipPackage = { 0x37, 0x7A, 0xBC, 0xAF, 0x27, 0x1C }; // 0x37 0x7A 0xBC 0xAF 0x27 0x1C


        /// <summary>
        /// Path to 7z.exe (create exe file if it is not exists)
        /// </summary>
        public static string SevenZipPath
        {
            get
            {
                // The lazy initialisation has no lock, so two threads reading this property at
                // once can each write their own copy of the executable.
                if(sevenZipPath == null)
                {
                    // path to current exe
                    Assembly o = Assembly.GetExecutingAssembly();
                    string path = Path.Combine(Path.GetDirectoryName(o.Location), Resource._7z);

                    // on Linux 7-Zip is not shipped beside the assembly: take the one on PATH (p7zip-full)
                    if (!File.Exists(path) && Environment.OSVersion.Platform == PlatformID.Unix)
                        foreach (var dir in Environment.GetEnvironmentVariable("PATH").Split(Path.PathSeparator))
                            if (File.Exists(Path.Combine(dir, Resource._7z)))
                            {
                                path = Path.Combine(dir, Resource._7z);
                                break;
                            }

                    // When no 7z executable sits next to the assembly, the embedded 7za is written
                    // to a new random folder under the temp path; this happens once per process
                    // because the result is cached in sevenZipPath.
                    if(!File.Exists(path))
                    {
                        // create a temp short name (8 symbols) dir name
                        string tempDir = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(Path.GetRandomFileName()));

                        Directory.CreateDirectory(tempDir);

                        path = Path.Combine(tempDir, Resource._7za);

                        File.WriteAllBytes(path, Resource._7za_exe);
                    }

                    // save path
                    sevenZipPath = path;
                }

                return sevenZipPath;
            }
        }

        /// <summary>
        /// Check sygnature of 7zip package
        /// </summary>
        /// <param name="data">Data of package</param>
        public static bool Is7zCompressed(byte[] data)
        {
            // Anything shorter than 10 bytes is rejected before the 6-byte signature is compared,
            // so a 6 to 9 byte buffer that starts with the signature still returns false.
            if (data.Length < 10)
                return false;

            // Each signature in this array is checked in turn, and a mismatch against any of them
            // returns false, so adding a second signature here would require data to match both.
            foreach (byte[] array in new byte[][] { sevenZipPackage })
            {
                var dataEnums = data.GetEnumerator();
                var packageEnums = array.GetEnumerator();

                while (packageEnums.MoveNext())
                {
                    // A buffer that ends before the signature does is treated as not matching
                    // rather than read past its end.
                    if(!dataEnums.MoveNext())
                        return false;

                    if ((byte)packageEnums.Current != (byte)dataEnums.Current)
                    {
                        return false;
                    }
                }
            }

            return true;
        }


        /// <summary>
        /// Simple method for decompression needs data. Create temp file, decompress it, ready data is returned.
        /// Temp files then will be removed
        /// </summary>
        /// <param name="data">Archived data, must have signature (see Is7zCompressed)</param>
        public static byte[] DecompressData(byte[] data)
        {
            // create temp file
            string zipfilepath = Path.GetTempFileName();

            // write data to temp file
            File.WriteAllBytes(zipfilepath, data);

            // path to extract
            string extractDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

            // decompress temp file to temp dir
            Decompress(zipfilepath, extractDir);

            // read extract data
            byte[] returnData = File.ReadAllBytes(Path.Combine(extractDir, Resource.res));

            // remove temp data and dir
            try
            {
                // Cleanup failures are swallowed, so leftover temp files never hide an extracted
                // result that was read successfully.
                File.Delete(Path.Combine(extractDir, Resource.res));
                File.Delete(zipfilepath);
                Directory.Delete(extractDir, true);
            }
            catch { /* I do not care */ }

            // return ready data
            return returnData;
        }


        /// <summary>
        /// Simple method for compresstion needs data. Create temp file, compress to it, ready data is returned.
        /// Temp files then will be removed
        /// </summary>
        /// <param name="data">Data for compression</param>
        public static byte[] CompressData(byte[] data)
        {
            // temp local dir for compressing
            string tempDir = Path.GetTempPath() + Path.GetFileNameWithoutExtension(Path.GetRandomFileName());

            // needs directory for creating in 7zip
            Directory.CreateDirectory(tempDir);

            // path to 'res' data
            string path = Path.Combine(tempDir, Resource.res);

            // write data to archive
            File.WriteAllBytes(path, data);

            // get path of existed file
            string pathToArch = Path.GetTempFileName();

            // delete the file, because it create len = 0 file and 7zip send exception
            File.Delete(pathToArch);

            // compress local to temp archive
            Compress(path, pathToArch, CompressionTypes.NORMAL, 0);

            // readed package data
            byte[] rdata = File.ReadAllBytes(pathToArch);

            // remove temp files
            try
            {
                // The archive bytes were already read into rdata, so deleting the files here
                // cannot affect the returned data.
                File.Delete(pathToArch);
                Directory.Delete(tempDir, true);
            }
            catch { /* I not care */ }

            // return data of package
            return rdata;
        }


        #region For large data
        /// <summary>
        /// It may not return because wait for ending of archivator process
        /// </summary>
        public static void Compress(string inputFile, string outputFile, CompressionTypes compression, uint volumeSize)
        {
            // check for exists
            if (File.Exists(outputFile) || File.Exists(outputFile + Resource.v0001))
                throw new FileExists(Resource._7zExists);


            // create str args
            string args = GetCompressArgs(inputFile, outputFile, compression, volumeSize);


            // start 7zip process
            var process = new System.Diagnostics.Process();

            var startInfo = new ProcessStartInfo(SevenZipPath, args);
            // workaround of loading zip - try set working dir to 7zip path (needs in some machines)
            startInfo.WorkingDirectory = Path.GetDirectoryName(SevenZipPath);

            process.StartInfo = startInfo;

            process.StartInfo.UseShellExecute = false;
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.RedirectStandardError = true;
            process.StartInfo.CreateNoWindow = true;

            process.Start();

            // drain the redirected output so that 7-Zip never blocks on a full pipe
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            process.WaitForExit();

            // A non-zero exit code from 7-Zip is the only failure signal, and its output text is
            // not passed on in the exception.
            if (process.ExitCode != 0)
                throw new ArchivatorExceprion(Resource.archError);
        }

        /// <summary>
        /// It may not return because wait for ending of archivator process
        /// </summary>
        /// <param name="arhive">First compressed volume xxx.zip001</param>
        /// <param name="extractPath">If value = empty string or null then extract on current dir</param>
        public static void Decompress(string arhive, string extractPath)
        {
            var process = new System.Diagnostics.Process();
            string args = GetDecompressArgs(arhive, extractPath);
            var startInfo = new ProcessStartInfo(SevenZipPath, args);

            // workaround of loading zip - try set working dir to 7zip path (needs in some machines)
            startInfo.WorkingDirectory = Path.GetDirectoryName(SevenZipPath);

            process.StartInfo = startInfo;

            process.StartInfo.UseShellExecute = false;
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.RedirectStandardError = true;
            process.StartInfo.CreateNoWindow = true;

            process.Start();

            // drain the redirected output so that 7-Zip never blocks on a full pipe
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            process.WaitForExit();

            if (process.ExitCode != 0)
                throw new ArchivatorExceprion(Resource.archError);
        }

        /// <summary>
        /// Build the command line arguments for compression
        /// </summary>
        static private string GetCompressArgs(string inputFile, string outputFile, CompressionTypes compression, uint volumeSize)
        {
            // The template's placeholders are replaced one after another, so a path that contains
            // the text of a later placeholder would be altered too.
            string str = Resource.compressArgs;


            // create str input parameters
            str = str.Replace(Resource.archiveOutputParam, "\"" + Path.GetFullPath(outputFile) + "\"");
            // Unlike the output path, the input path is inserted exactly as given, so a relative
            // input is resolved against the working directory set to the 7-Zip folder.
            str = str.Replace(Resource.inputParam, "\"" + inputFile + "\"");

            // create str compress type enum
            str = str.Replace(Resource.compressTypesParam, Resource.cTypeArg + ((int)compression).ToString());

            // create split param
            if (volumeSize == 0)
                str = str.Replace(Resource.splitParam, String.Empty);
            else
                str = str.Replace(Resource.splitParam, Resource.sArg + volumeSize.ToString() + Resource.kArg);


            return str;
        }

        static private string GetDecompressArgs(string archive, string extractDir)
        {
            string str;

            // Without an extract directory, no output switch is added, so files land in the
            // process working directory, which is the 7-Zip folder.
            if (!String.IsNullOrEmpty(extractDir))
                str = Resource.extractArgs + Path.GetFullPath(archive) + Resource.extractDir2 + Path.GetFullPath(extractDir) + Resource.extractEnd;
            else
                str = Resource.extractArgs + Path.GetFullPath(archive) + Resource.extractEnd;


            return str;
        }

        static public string[] GetAllVolumeFiles(string archive)
        {
            // Only when the archive path itself does not exist is it treated as a base name for
            // numbered volumes; if even the first volume is missing, an empty array is returned.
            if (!File.Exists(archive))
            {
                var tempFileArray = new System.Collections.Generic.List<string>();

                // Volumes are probed in order from 1 to 999, and the scan stops at the first
                // missing number, so a gap hides every later volume.
                for (int volNumber = 1; volNumber < 1000; volNumber++)
                {

                    // at least 3 symbols (v.001 v.043 e.t.c.)
                    string volNumberStr = volNumber.ToString();

                    // increase str size
                    while (volNumberStr.Length < 3)
                        volNumberStr = Resource.zerro + volNumberStr;

                    // create Fileadr for each volume
                    string vol = archive + Resource.dotV + volNumberStr;

                    // if volume found - add it to array
                    if (File.Exists(vol))
                        tempFileArray.Add(vol);
                    else
                        return tempFileArray.ToArray();

                }
            }

            // This is reached when the archive file exists, and also when all 999 volume names
            // exist, in which case the collected volumes are dropped and only the base path is
            // returned.
            return new string[] { archive };
        }

        public class FileExists : System.Exception
        {
            public FileExists() { }
            public FileExists(string message) : base(message) { }
        }

        public class ArchivatorExceprion : System.Exception
        {
            public ArchivatorExceprion() { }
            public ArchivatorExceprion(string message) : base(message) { }
        }
        #endregion For large data

    }
}
