/*
 * Tests for the RenvaVik.Functions helpers: keyed text encryption with base64 wrapping, the dated
 * FileLog and the size-limited cLog, and cSerialize's XML round trips through a string, a stream
 * and a file. Each test instance gets its own temp folder with a random GUID name. Either the code
 * under test or the test itself creates that folder, and Dispose deletes it recursively
 * afterwards. The assembly-wide attribute turns off parallel test runs, so the test classes in
 * this assembly run one after another.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using RenvaVik.Functions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RenvaVik.Tests
{
    /// <summary>
    /// XmlSerializer writes public fields, so both Name and Number appear in the XML. The implicit
    /// parameterless constructor is what it needs to rebuild a Sample.
    /// </summary>
    public class Sample
    {
        public string Name;
        public int Number;
    }

    public class FunctionsTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new FunctionsTests for every test, so each test gets a different folder
        /// and no two tests share files.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "renvavik-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // Some tests never create the folder, hence the existence check. The recursive delete
            // removes the logs and the saved file left behind.
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }

        [Fact]
        public void CryptRoundTripsAndRefusesAWrongKey()
        {
            // Non-ASCII text checks that multibyte characters survive the encrypt, encode, decode
            // and decrypt chain.
            string secret = Crypt.CryptAndEncodebase64("Zażółć gęślą jaźń", "klucz");

            Assert.Equal("Zażółć gęślą jaźń", Crypt.DecryptAndDecodebase64(secret, "klucz"));
            // With the wrong key, DecryptText returns null instead of throwing or returning
            // garbled text.
            Assert.Null(Crypt.DecryptText(Crypt.CryptText("tekst", "klucz"), "inny"));
            // base64Decode swallows malformed input and returns an empty string.
            Assert.Equal("", Crypt.base64Decode("not base64!"));
        }

        [Fact]
        public void FileLogWritesADatedFileAndCleansOnlyItsOwnFiles()
        {
            FileLog log = new FileLog(folder, "app.log");
            log.Log(FileLog.FileLogType.Error, "awaria");

            // The log file name is today's date as yyyy-MM-dd, an underscore, then the base name
            // given to the constructor.
            string today = Path.Combine(folder, DateTime.Now.ToString("yyyy-MM-dd") + "_app.log");
            // Each line is a millisecond timestamp, a one-letter type code (E for Error) and the
            // text. Single also asserts that exactly one line was written.
            Assert.Matches(@"^\d\d:\d\d:\d\d\.\d{3} E awaria$", File.ReadAllLines(today).Single());

            // Two old files, one with this log's base name and one with another, show that cleanup
            // matches only its own name.
            string old = Path.Combine(folder, "2000-01-01_app.log");
            string other = Path.Combine(folder, "2000-01-01_other.log");
            File.WriteAllText(old, "");
            File.WriteAllText(other, "");

            // RemoveBefore deletes this log's files dated before the cutoff, and today's file is
            // kept.
            log.RemoveBefore(DateTime.Now.AddDays(-1));
            Assert.False(File.Exists(old));
            Assert.True(File.Exists(today));

            // DeleteAll removes every file with this base name but leaves other.log alone.
            log.DeleteAll();
            Assert.False(File.Exists(today));
            Assert.True(File.Exists(other));
        }

        [Fact]
        public void FileLogRemovesOldFilesOnItsFirstWriteOfTheDay()
        {
            Directory.CreateDirectory(folder);
            // With the third constructor argument set to 2, a file from three days ago is outside
            // the window and yesterday's is inside it. The first Log call of the day triggers the
            // purge.
            string old = Path.Combine(folder, DateTime.Now.AddDays(-3).ToString("yyyy-MM-dd") + "_app.log");
            string recent = Path.Combine(folder, DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd") + "_app.log");
            File.WriteAllText(old, "");
            File.WriteAllText(recent, "");

            new FileLog(folder, "app.log", 2).Log(FileLog.FileLogType.Info, "start");

            Assert.False(File.Exists(old));
            Assert.True(File.Exists(recent));
        }

        [Fact]
        public void cLogRollsTheFileOverPastMaxSize()
        {
            string file = Path.Combine(folder, "app.log");
            // A maximum size of 10 is smaller than the first entry, so the second LogAdd finds the
            // file over the limit and renames it before writing.
            cLog log = new cLog(file, 10);

            log.LogAdd("pierwszy wpis");
            log.LogAdd("drugi wpis");

            // After the rollover the folder holds exactly two files; the one that is not the live
            // path is the renamed copy.
            string rolled = Directory.GetFiles(folder).Single(f => f != file);
            // The renamed copy carries a six-digit and a four-digit stamp before the original
            // name.
            Assert.Matches(@"\d{6}-\d{4}_app\.log$", rolled);
            // Entries are written as a prefix ending in "> " followed by the text. So the rolled
            // file ends with the first entry and the live file holds only the second.
            Assert.EndsWith("> pierwszy wpis", File.ReadAllText(rolled).TrimEnd());
            Assert.EndsWith("> drugi wpis", File.ReadAllLines(file).Single());
        }

        [Fact]
        public void cLogWritesNoDateTimeWhenAddDateTimeIsOff()
        {
            string file = Path.Combine(folder, "bez-daty.log");
            // With AddDateTime off, the line is the bare text with no prefix.
            new cLog(file) { AddDateTime = false }.LogAdd("Wpis");
            Assert.Equal("Wpis", File.ReadAllLines(file).Single());
        }

        [Fact]
        public void cSerializeKeepsAnObjectAsStringStreamAndZipFile()
        {
            cSerialize<Sample> serialize = new cSerialize<Sample>();
            Sample sample = new Sample { Name = "Zażółć", Number = 42 };

            // LoadFromXML is static while GetXMLString is an instance method; together they must
            // keep non-ASCII characters intact.
            Sample fromString = cSerialize<Sample>.LoadFromXML(serialize.GetXMLString(sample));
            Assert.Equal("Zażółć", fromString.Name);
            Assert.Equal(42, fromString.Number);

            // A plain XmlSerializer reads the returned stream directly, so the stream must be
            // positioned at the start of the XML.
            Sample fromStream = (Sample)new XmlSerializer(typeof(Sample)).Deserialize(serialize.GetXMLStream(sample));
            Assert.Equal("Zażółć", fromStream.Name);

            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "sample.zip");
            serialize.SaveToFile(file, sample);
            // The second save to the same path must replace the first, because the reload expects
            // the second object.
            serialize.SaveToFile(file, new Sample { Name = "drugi", Number = 7 });
            Sample fromFile = cSerialize<Sample>.LoadFromFile(file);
            Assert.Equal("drugi", fromFile.Name);
            Assert.Equal(7, fromFile.Number);
        }
    }
}
