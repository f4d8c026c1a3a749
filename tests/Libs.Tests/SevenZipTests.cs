/*
 * Checks SZipWrapper both ways: compressing and decompressing a byte array, and compressing a file
 * into split volumes and extracting it. It also checks the errors for bytes that are not an
 * archive and for an archive file that does not exist.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;
using ZalvaRa.SevenZipWrapper;

public class SevenZipTests
{
    [Fact]
    public void ByteArrayRoundTrip()
    {
        // Highly repetitive text compresses well, so the packed array must be shorter.
        var data = Encoding.UTF8.GetBytes(string.Concat(Enumerable.Repeat("Документ 42. ", 500)));
        var packed = SZipWrapper.CompressData(data);

        Assert.True(SZipWrapper.Is7zCompressed(packed));
        Assert.True(packed.Length < data.Length);
        Assert.Equal(data, SZipWrapper.DecompressData(packed));
    }

    [Fact]
    public void FileRoundTripInVolumes()
    {
        var dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(dir);
        var input = Path.Combine(dir, "res");
        // Seeded random bytes barely compress, so the archive split by the last argument, 100,
        // must span at least three volumes.
        var bytes = new byte[300 * 1024];
        new Random(7).NextBytes(bytes);
        File.WriteAllBytes(input, bytes);
        var archive = Path.Combine(dir, "update.7z");

        SZipWrapper.Compress(input, archive, SZipWrapper.CompressionTypes.FASTEST, 100);
        // The volumes come back first part first, and the first name ends in .001.
        var volumes = SZipWrapper.GetAllVolumeFiles(archive);
        Assert.True(volumes.Length >= 3);
        Assert.EndsWith(".001", volumes[0]);
        // Compressing again onto an existing archive throws FileExists instead of overwriting.
        Assert.Throws<SZipWrapper.FileExists>(() => SZipWrapper.Compress(input, archive, SZipWrapper.CompressionTypes.FASTEST, 100));

        var outDir = Path.Combine(dir, "out");
        // Extraction starts from the first volume and restores the file under its original name,
        // res.
        SZipWrapper.Decompress(volumes[0], outDir);
        Assert.Equal(bytes, File.ReadAllBytes(Path.Combine(outDir, "res")));
        Directory.Delete(dir, true);
    }

    [Fact]
    public void ErrorPaths()
    {
        var notAnArchive = Encoding.ASCII.GetBytes("plain text that is not 7z");
        Assert.False(SZipWrapper.Is7zCompressed(notAnArchive));
        // Is7zCompressed returns false for this six-byte array as well.
        Assert.False(SZipWrapper.Is7zCompressed(new byte[] { 0x37, 0x7A, 0xBC, 0xAF, 0x27, 0x1C }));
        Assert.Throws<SZipWrapper.ArchivatorExceprion>(() => SZipWrapper.DecompressData(notAnArchive));

        var missing = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        // A missing archive has no volumes: an empty array, not an exception.
        Assert.Empty(SZipWrapper.GetAllVolumeFiles(missing));
        Assert.Throws<SZipWrapper.ArchivatorExceprion>(() => SZipWrapper.Decompress(missing, missing + "_out"));
    }
}
