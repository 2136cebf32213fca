/*
 * Checks the CommonMethod helper's reversible lock codes, its GB2312 file writer and its registry
 * write.
 */
using System.IO;
using System.Text;
using Lock;
using Microsoft.Win32;
using Xunit;

namespace LORVETRO.Tests
{
    public class LockTests
    {
        private readonly CommonMethod lockHelper = new CommonMethod();

        [Fact]
        public void LockCodeTurnsAndTurnsBack()
        {
            // AddLock drops the colons of the address and ReleaseLock gives back that bare form;
            // AddLockPass and Decrypt are the matching pair that brings the colons back.
            string code = lockHelper.AddLock("00:1A:2B:3C:4D:5E");
            Assert.Equal("3B1@2C014E5D", code);
            Assert.Equal("001A2B3C4D5E", lockHelper.ReleaseLock(code));

            string pass = lockHelper.AddLockPass("001A2B3C4D5E");
            Assert.Equal("110@3C2B5E4D", pass);
            Assert.Equal("00:1A:2B:3C:4D:5E", lockHelper.Decrypt(pass));
        }

        [Fact]
        public void WritesGb2312FileAndRegistryKey()
        {
            string file = Path.GetTempFileName();
            Assert.True(lockHelper.CreateFile(file, "注册码"));
            // Byte equality shows the file holds GB2312 bytes with no byte-order mark. A path
            // under a file makes CreateFile return false instead of throwing.
            Assert.Equal(Encoding.GetEncoding("gb2312").GetBytes("注册码"), File.ReadAllBytes(file));
            Assert.False(lockHelper.CreateFile(Path.Combine(file, "x"), "注册码"));

            lockHelper.WriteRegister("110@3C2B5E4D");
            // Writes AnswerInputKey directly under HKLM\SOFTWARE, so this test needs rights to
            // write that key.
            Assert.Equal("110@3C2B5E4D", Registry.LocalMachine.OpenSubKey("SOFTWARE").GetValue("AnswerInputKey"));
        }
    }
}
