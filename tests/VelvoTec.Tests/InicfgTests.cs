/*
 * Checks how Inicfg.readTeamParmDir picks a folder from velvotecgui.cfg. xUnit builds a fresh
 * instance for each test, so each test gets its own temporary folder, which Dispose deletes
 * recursively afterwards.
 */
using System;
using System.IO;
using com.velvotec.env;
using Xunit;

namespace VelvoTec.Tests
{
    public class InicfgTests : IDisposable
    {
        private readonly string dir = Directory.CreateTempSubdirectory("velvotec").FullName;

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ReadsTheFirstProfilePathLineTrimmedInAnyCasing()
        {
            File.WriteAllLines(Path.Combine(dir, "velvotecgui.cfg"), new[]
            {
                "language=en",
                "PROFILEPATHCHARS=  /team/parms  ",
                "profilePathChars=/other",
            });

            // The key matches in any casing, the first matching line wins over the later one, and
            // surrounding spaces are trimmed from the value.
            Assert.Equal("/team/parms", Inicfg.readTeamParmDir(dir));
        }

        [Fact]
        public void GivesTheGivenFolderWhenFileOrLineIsMissing()
        {
            Assert.Equal(dir, Inicfg.readTeamParmDir(dir));

            File.WriteAllLines(Path.Combine(dir, "velvotecgui.cfg"), new[] { "language=en" });
            Assert.Equal(dir, Inicfg.readTeamParmDir(dir));
        }
    }
}
