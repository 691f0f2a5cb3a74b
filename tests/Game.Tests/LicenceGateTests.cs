// The licence gate (scene "Serial"): the activation form, the licence server's refusal and the local checks.
using System;
using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
    public class LicenceGateTests
    {
        /// <summary>
        /// Four fields of four letters, 16 characters in all, then Check at frame 35.
        /// </summary>
        static readonly string[] Serial = { "30 field 0 ABCD", "31 field 1 EFGH", "32 field 2 IJKL", "33 field 3 MNOP", "35 gui Check >" };
        /// <summary>
        /// The field is static, so every test in the class shares one server and one proxy setting.
        /// </summary>
        static LicenceServerStandIn server;

        /// <summary>The code's licence URL reaches the stand-in through the standard proxy setting, on this machine.</summary>
        static void PointProxyAtStandIn()
        {
            // Later calls reuse the server that is already running.
            if (server != null) return;
            server = new LicenceServerStandIn();
            // The server is started with port 0, and its actual port is then read back from Port
            // for the proxy URL.
            server.Start(0);
            // The variable is set for the whole process and stays in place after the test.
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + server.Port);
        }

        [Fact]
        public void ASerialCheckedOnlineIsRefusedAndTheGameStaysAtTheGate()
        {
            PointProxyAtStandIn();
            using (GameRun run = new GameRun())
            {
                run.Start("Serial", Serial).Until(60);
                Assert.True(run.Saw("GUI label 2 = The entered serial is invalid. Please contact support."));
                Assert.False(run.Saw("scene: Boot"));
            }
        }

        [Fact]
        public void WithoutTheLicenceServerTheCheckShowsTheInternalError()
        {
            PointProxyAtStandIn();
            // The server is stopped so that the check fails. The finally block restarts it on the
            // same port, so the proxy setting still points at it.
            server.Stop();
            try
            {
                using (GameRun run = new GameRun())
                {
                    run.Start("Serial", Serial).Until(60);
                    Assert.True(run.Saw("GUI label 2 = An error occurred while checking the entered serial."));
                }
            }
            finally { server.Start(server.Port); }
        }

        [Fact]
        public void PhoneActivationWithAMadeUpHashShowsThePhoneError()
        {
            using (GameRun run = new GameRun())
            {
                // The phone form opens at 20, the hash goes into field 4 at 34, and Check is
                // pressed at 36.
                List<string> input = new List<string> { "20 gui phoneIcon", "34 field 4 0123456789ABCDEF0123456789ABCDEF01234567", "36 gui Check >" };
                // Only the four field entries of Serial are taken; its Check at 35 is left out.
                input.AddRange(Serial.AsSpan(0, 4).ToArray());
                run.Start("Serial", input.ToArray()).Until(60);
                Assert.True(run.Saw("An error occurred during activation process. Please contact support."));
                Assert.False(run.Saw("scene: Boot"));
            }
        }

        [Fact]
        public void ASerialShorterThanSixteenCharactersLeavesTheCheckButtonDisabled()
        {
            using (GameRun run = new GameRun())
            {
                // The third field has three letters, so the serial has 15 characters.
                run.Start("Serial", "30 field 0 ABCD", "31 field 1 EFGH", "32 field 2 IJK", "33 field 3 MNOP", "35 gui Check >").Until(60);
                Assert.True(run.Saw("gui: button 'Check >' is disabled"));
                // The button never becomes enabled at any point in the run.
                Assert.False(run.Saw("gui: button 'Check >' enabled"));
            }
        }

        [Fact]
        public void OfflineTheFormSaysSoAndTakesNoSerial()
        {
            // The setting makes the engine report no network.
            using (GameRun run = new GameRun(null, "NETWORK_REACHABLE=0"))
            {
                run.Start("Serial", Serial).Until(60);
                Assert.True(run.Saw("You are offline. Please connect to the internet"));
                Assert.True(run.Saw("gui: field 0 is disabled"));
            }
        }
    }

    public class JsonParserTests
    {
        [Fact]
        public void ParsesTheCodeAndTheHash()
        {
            // The escaped slash \/ inside the JSON string comes out as a plain /.
            Dictionary<string, object> d = new WbJsonParser("{\"code\": 0, \"hash\": \"ab\\/cd+=\"}").Parse();
            // Convert accepts whichever numeric type the parser returns for code.
            Assert.Equal(0, Convert.ToInt32(d["code"]));
            Assert.Equal("ab/cd+=", Convert.ToString(d["hash"]));
        }

        /// <summary>
        /// The cases are not JSON at all, an unclosed object, a missing colon, and text after the
        /// object.
        /// </summary>
        [Theory]
        [InlineData("<html>502 Bad Gateway</html>")]
        [InlineData("{\"code\": 2")]
        [InlineData("{\"code\" 2}")]
        [InlineData("{\"code\": 2} trailing")]
        public void MalformedTextThrows(string text)
        {
            // ThrowsAny also accepts types derived from FormatException.
            Assert.ThrowsAny<FormatException>(() => new WbJsonParser(text).Parse());
        }
    }
}
