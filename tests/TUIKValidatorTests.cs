/*
 * Each test writes a form under a fixed file name into a fresh temp folder, registers the stubs
 * folder as the host's install folder through Example.Install, then validates the folder. The
 * expected answers are "ok" with no results.xml, "nok" plus the position of "failed-assert" in
 * results.xml, or an answer starting with "nokex" when no form exists.
 */
using System;
using System.IO;
using TuikSch;
using Xunit;

namespace Tests
{
    public class TUIKValidatorTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own empty folder.
        /// </summary>
        readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        string Validate(string form)
        {
            if (form != null)
                File.WriteAllText(Path.Combine(folder, "2015_TUIK_Anket_Formu_test_utf_v.xml"), form);
            Example.Example.Install(Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory + "/../../../../stubs"));
            return new TUIKValidator().tuikvalidate(folder);
        }

        [Fact]
        public void FormThatKeepsTheRulesGivesOk()
        {
            Assert.Equal("ok", Validate("<anket><firma vergiNo=\"1234567890\"/><tutar>0</tutar></anket>"));
            Assert.False(File.Exists(Path.Combine(folder, "results.xml")));
        }

        [Fact]
        public void FormThatBreaksTheRulesGivesNokAndItsReport()
        {
            string answer = Validate("<anket><firma vergiNo=\"12\"/><tutar>-5</tutar></anket>");
            string report = File.ReadAllText(Path.Combine(folder, "results.xml"));
            // The answer must carry the index of the first "failed-assert" in the report, so a
            // report without one expects "nok-1".
            Assert.Equal("nok" + report.IndexOf("failed-assert"), answer);
            Assert.Contains("10 characters", report);
            Assert.Contains("negative", report);
        }

        [Fact]
        public void FolderWithoutFormGivesNokex()
        {
            Assert.StartsWith("nokex", Validate(null));
        }
    }
}
