/*
 * Checks UpdateLog.txt. Entries written before Open are dropped, and the three-argument form is
 * written as source;code;message. Each Open starts a fresh, empty file.
 */
using System.IO;
using Xunit;

namespace FileCopy.Tests
{
    public class ErrorLogTests
    {
        [Fact]
        public void WriteEntry_OnlyAfterOpen_AndNewLogStartsEmpty()
        {
            ErrorLog log = new ErrorLog();
            log.writeEntry("before open");
            log.Open();
            log.writeEntry("plain");
            log.writeEntry("message", "UnZip", "42");
            log.Close();
            Assert.Equal(new string[] { "plain", "UnZip;42;message" }, File.ReadAllLines("UpdateLog.txt"));

            log = new ErrorLog();
            log.Open();
            log.Close();
            Assert.Equal("", File.ReadAllText("UpdateLog.txt"));
        }
    }
}
