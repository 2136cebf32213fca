/*
 * Runs the font installer console program under Mono in a scratch folder that holds two of the
 * fonts it looks for, with WINDIR aimed at a fake Windows folder. It then checks that each font
 * found was copied into that folder's fonts directory and registered in its win.ini, in order, and
 * that the missing Bold face was neither copied nor listed.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace LORVETRO.Tests
{
    public class FontInstallTests
    {
        [Fact]
        public void CopiesAndRegistersEachFoundFontAndSkipsAMissingOne()
        {
            string work = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string windir = Path.Combine(work, "windows");
            Directory.CreateDirectory(Path.Combine(windir, "fonts"));
            File.WriteAllText(Path.Combine(work, "NotoSansHans-Regular.otf"), "regular");
            File.WriteAllText(Path.Combine(work, "NotoSansHans-Light.otf"), "light");

            ProcessStartInfo start = new ProcessStartInfo("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ConsoleApplication1.exe"));
            start.WorkingDirectory = work;
            start.UseShellExecute = false;
            start.EnvironmentVariables["WINDIR"] = windir;
            // MONO_IOMAP=all makes Mono accept backslashes and match names case-insensitively, so
            // Windows-style paths the program builds resolve on this file system.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process process = Process.Start(start))
                process.WaitForExit();

            Assert.Equal("regular", File.ReadAllText(Path.Combine(windir, "fonts", "NotoSansHans-Regular.otf")));
            Assert.Equal("light", File.ReadAllText(Path.Combine(windir, "fonts", "NotoSansHans-Light.otf")));
            Assert.False(File.Exists(Path.Combine(windir, "fonts", "NotoSansHans-Bold.otf")));
            Assert.Equal(new[] { "[fonts]",
                "Noto Sans S Chinese Regular (OpenType)=NotoSansHans-Regular.otf",
                "Noto Sans S Chinese Light (OpenType)=NotoSansHans-Light.otf" },
                File.ReadAllLines(Path.Combine(windir, "win.ini")));
        }
    }
}
