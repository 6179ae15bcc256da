/*
 * Tests cSafe's licence record, kept encrypted in an XmlConfig over an in-memory stream, its
 * machine key taken from the disk serial, and MsSQL.Beep's timing. cSafe reads and writes through
 * the config it is given, so the test can inspect the raw sn value under the key section.
 */
using System;
using System.Diagnostics;
using System.IO;
using RenvaVik.Base;
using RenvaVik.Safe;
using RenvaVik.Xml;
using Xunit;

namespace RenvaVik.Tests
{
    public class SafeTests
    {
        [Fact]
        public void cSafeKeepsTheLicenceInfoEncrypted()
        {
            XmlConfig config = new XmlConfig(new MemoryStream());
            cSafe safe = new cSafe(config, "klucz");
            // Load on an empty config returns null, not a blank cSafeInfo.
            Assert.Null(safe.Load());

            safe.Save(new cSafeInfo { MaxClients = 5, DaneFirmy = "Firma Łódź", Wersja = new Version(2, 1, 0, 3) });
            // The stored sn value must not contain the company text in plain form.
            Assert.DoesNotContain("Firma", config.GetValue("key", "sn", ""));
            cSafeInfo info = safe.Load();
            Assert.Equal(5, info.MaxClients);
            Assert.Equal("Firma Łódź", info.DaneFirmy);
            Assert.Equal(new Version(2, 1, 0, 3), info.Wersja);

            // A different key and a corrupted value both make Load return null instead of
            // throwing.
            Assert.Null(new cSafe(config, "inny").Load());
            config.SetValue("key", "sn", "uszkodzone");
            Assert.Null(safe.Load());
        }

        [Fact]
        public void cSafeKeepsTheMachineKeyFromTheDiskSerial()
        {
            // The constructor without a key is enough for the hardware queries.
            cSafe safe = new cSafe(new XmlConfig(new MemoryStream()));
            string serial = safe.GetDiskSN();
            Assert.Matches("^[0-9A-F]{8}$", serial);
            Assert.NotEqual("null", safe.GetBiosSN());

            // After GenerateSrcKey, GetSrcKey must return the same disk serial read above.
            safe.GenerateSrcKey();
            Assert.Equal(serial, safe.GetSrcKey());
        }

        [Fact]
        public void BeepWaitsForAValidFrequencyAndRefusesAnInvalidOne()
        {
            Stopwatch watch = Stopwatch.StartNew();
            // Beep blocks for about its duration, with 10 ms of slack, and returns false for a 20
            // Hz tone.
            Assert.True(MsSQL.Beep(440, 200));
            Assert.True(watch.ElapsedMilliseconds >= 190);
            Assert.False(MsSQL.Beep(20, 200));
        }
    }
}
