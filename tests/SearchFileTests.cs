/*
 * Tests SearchFile against real files in a fresh temporary folder that each test owns and that
 * Dispose deletes recursively. Make writes zero-filled files of a given size, creating parent
 * folders first. Search runs a search over that root, asserts success and the FILELIST table name,
 * then sorts rows by FILENAME so the asserts don't depend on enumeration order.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Xunit;

namespace IEHelper.Tests
{
    public class SearchFileTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so no two tests share a folder.
        /// </summary>
        readonly string root = Directory.CreateTempSubdirectory("iehelper").FullName;

        public void Dispose()
        {
            Directory.Delete(root, true);
        }

        string Make(string path, int size)
        {
            string full = Path.Combine(root, path);
            Directory.CreateDirectory(Path.GetDirectoryName(full));
            File.WriteAllBytes(full, new byte[size]);
            return full;
        }

        DataRow[] Search(string pattern)
        {
            SearchFile search = new SearchFile();
            Assert.True(search.searchfile(root, pattern));
            Assert.Equal("FILELIST", search.getDatatable().TableName);
            // Ordinal order puts uppercase before lowercase, which is why "B.TXT" comes before
            // "a.txt" below.
            return search.getDatatable().Rows.Cast<DataRow>().OrderBy(row => (string)row["FILENAME"], StringComparer.Ordinal).ToArray();
        }

        [Fact]
        public void AllPatternGivesARowForEveryFileInEverySubfolder()
        {
            string top = Make("a.txt", 10);
            string deep = Make(Path.Combine("sub", "inner", "b.log"), 20);

            DataRow[] rows = Search("*");

            Assert.Equal(2, rows.Length);
            // Columns run name, full path, upper-cased extension with its dot, size text and
            // creation time as a string.
            Assert.Equal(new object[] { "a.txt", top, ".TXT", "10 byte", File.GetCreationTime(top).ToString() }, rows[0].ItemArray);
            Assert.Equal(new object[] { "b.log", deep, ".LOG", "20 byte", File.GetCreationTime(deep).ToString() }, rows[1].ItemArray);
        }

        [Fact]
        public void ExtensionPatternGivesOnlyThoseFilesInAnyCase()
        {
            Make("a.txt", 1);
            string upper = Make(Path.Combine("sub", "B.TXT"), 1);
            Make(Path.Combine("sub", "c.log"), 1);

            DataRow[] rows = Search("*.txt");

            Assert.Equal(new[] { "B.TXT", "a.txt" }, rows.Select(row => row["FILENAME"]));
            Assert.Equal(upper, rows[0]["FILEPATH"]);
            Assert.Equal(".TXT", rows[0]["EXTNAME"]);
        }

        [Fact]
        public void SizeTextIsInWholeBytesKilobytesOrMegabytes()
        {
            Make("a.bin", 1023);
            Make("b.bin", 1536);
            // 1572864 bytes is 1.5 MB but is expected as "1 MB", just as 1536 gives "1 KB", so the
            // size is truncated, not rounded.
            Make("c.bin", 1024 * 1024 * 3 / 2);

            Assert.Equal(new[] { "1023 byte", "1 KB", "1 MB" }, Search("*.*").Select(row => row["FILESIZE"]));
        }

        [Fact]
        public void UnreadableSubfolderIsSkipped()
        {
            string top = Make("a.txt", 1);
            // UnixFileMode.None leaves the folder with no permissions, so its listing cannot be
            // read.
            string denied = Directory.CreateDirectory(Path.Combine(root, "denied"), UnixFileMode.None).FullName;
            try
            {
                Assert.Equal(new[] { top }, Search("*").Select(row => row["FILEPATH"]));
            }
            finally
            {
                // Restoring the permissions lets Dispose delete the folder.
                File.SetUnixFileMode(denied, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
            }
        }

        [Fact]
        public void MissingFolderThrows()
        {
            Assert.Throws<DirectoryNotFoundException>(() => new SearchFile().searchfile(Path.Combine(root, "none"), "*"));
        }
    }
}
