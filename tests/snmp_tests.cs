/*
 * Tests of net_status's SNMP reads against a local snmpd. The IClassFixture starts snmpd once for
 * the class and kills it when the class is done. The agent's answers come from stubs/snmpd.conf.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace gardeto
{
    /// <summary>
    /// Starts snmpd from stubs/snmpd.conf for the SNMP tests and stops it after them.
    /// </summary>
    public class snmpd_agent : IDisposable
    {
        readonly Process snmpd;

        public snmpd_agent()
        {
            string conf = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/snmpd.conf"));
            // The -f flag keeps snmpd in the foreground so that Kill stops it, -C reads only the
            // given config, and -Ln turns logging off.
            snmpd = Process.Start(new ProcessStartInfo("snmpd", "-f -C -c " + conf + " -Ln") { UseShellExecute = false });
            // The pause gives snmpd time to bind its port before the first request is sent.
            Thread.Sleep(1500);
        }

        public void Dispose()
        {
            snmpd.Kill();
            snmpd.WaitForExit();
        }
    }

    public class snmp_tests : IClassFixture<snmpd_agent>
    {
        [Fact]
        public void status_and_drum_come_from_the_agent()
        {
            func.IniWriteConfValue("SNMPMODEL", "status_net", net_status.oid_status);
            func.IniWriteConfValue("SNMPMODEL", "drum_net", net_status.oid_drum);
            Assert.Equal("1001", net_status.get_status("127.0.0.1", net_status.get_status_oid_from_name("SNMPMODEL")));
            // G.drum is reset first, so the 87 read back afterwards proves that get_drum stored
            // the new reading.
            G.drum = "0";
            Assert.Equal("87", net_status.get_drum("127.0.0.1", net_status.get_drum_oid_from_name("SNMPMODEL")));
            Assert.Equal("87", G.drum);
        }

        [Fact]
        public void failed_reads_give_each_ones_fallback()
        {
            // The agent has no value at this OID, so status gives "" and drum gives "0".
            Assert.Equal("", net_status.get_status("127.0.0.1", "1.3.6.1.4.1.53303.9"));
            Assert.Equal("0", net_status.get_drum("127.0.0.1", "1.3.6.1.4.1.53303.9"));
            Assert.Equal("-3", net_status.get_status("127.0.0.2", net_status.oid_status));
            Assert.Equal("0", net_status.get_drum("127.0.0.2", net_status.oid_drum));
            Assert.Equal("", net_status.get_status("printer", net_status.oid_status));
            // "printer" is not an address. Drum falls back to the cached 55 while initeTime is at
            // most 2, and gives "0" at 3.
            G.drum = "55";
            G.initeTime = 2;
            Assert.Equal("55", net_status.get_drum("printer", net_status.oid_drum));
            G.initeTime = 3;
            Assert.Equal("0", net_status.get_drum("printer", net_status.oid_drum));
            // initeTime is reset so that tests run later see the starting value.
            G.initeTime = 0;
        }
    }
}
