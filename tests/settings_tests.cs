/*
 * Unit tests of the language setting, status text lookup, conf.ini model settings and the address
 * helpers. Parallel runs are turned off for the whole assembly because the test classes share
 * static fields, conf.ini beside the executable, the WMI_DATA variable and a single snmpd.
 */
using System.Collections.Generic;
using System.Net;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace gardeto
{
    public class settings_tests
    {
        [Fact]
        public void language_is_stored_one_based()
        {
            // Index 0 is stored as "1", which is the offset that Program's lang() takes back off.
            printers.set_Language(0);
            Assert.Equal("1", printers.get_Language());
            printers.set_Language(1);
            Assert.Equal("2", printers.get_Language());
        }

        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        public void status_text_comes_from_the_language_file(int langind)
        {
            Assert.Equal(new[] { "Printer status" }, printers.get_status_text("STATUS_TITLE", langind));
            string[] unknown = { "4444", "Unknown status", "The printer reported a status that is not known" };
            // The "4444" entry comes back both for a code missing from the file and for a
            // comma-joined code such as "9999,1". It gives three lines: the code, a title and a
            // description.
            Assert.Equal(unknown, printers.get_status_text("4444", langind));
            Assert.Equal(unknown, printers.get_status_text("9999,1", langind));
        }

        [Fact]
        public void status_text_of_a_language_with_no_file_is_unknown()
        {
            // Index 2 has no language file, so the same entry comes back with an empty title and
            // description.
            Assert.Equal(new[] { "4444", "", "" }, printers.get_status_text("4444", 2));
        }

        [Fact]
        public void device_settings_come_from_conf_ini()
        {
            func.IniWriteConfValue("TESTMODEL", "status_net", net_status.oid_status);
            func.IniWriteConfValue("TESTMODEL", "drum_net", net_status.oid_drum);
            func.IniWriteConfValue("TESTMODEL", "hotspotip", "127.0.0.1");
            // The empty item between the commas is dropped, leaving two models.
            func.IniWriteConfValue("DEVICE", "list", "ModelA,,TESTMODEL");
            Assert.Equal(net_status.oid_status, net_status.get_status_oid_from_name("TESTMODEL"));
            Assert.Equal(net_status.oid_drum, net_status.get_drum_oid_from_name("TESTMODEL"));
            Assert.Equal("127.0.0.1", net_status.get_hotspot_ip_from_name("TESTMODEL"));
            // A model with no section gives "", which is the value Program's oid_or treats as "use
            // the default".
            Assert.Equal("", net_status.get_status_oid_from_name("NOSUCHMODEL"));
            Assert.Equal(new List<string> { "ModelA", "TESTMODEL" }, func.IniGetDeviceList());
        }

        [Fact]
        public void address_helpers_tell_addresses_from_text()
        {
            Assert.True(net_status.check_ip_ok("127.0.0.1"));
            // 256 is past an octet's range, so both helpers reject it. A bare name is not an
            // address either.
            Assert.False(net_status.check_ip_ok("127.0.0.256"));
            Assert.False(net_status.check_ip_ok("printer"));
            Assert.True(printers.check_if_ip("127.0.0.1"));
            Assert.False(printers.check_if_ip("127.0.0.256"));
            Assert.False(printers.check_if_ip("printer"));
            Assert.Equal("127.0.0.2", net_status.domian_2_ip("127.0.0.2"));
            Assert.True(IPAddress.IsLoopback(IPAddress.Parse(net_status.domian_2_ip("localhost"))));
            // The .invalid top-level domain is reserved and never resolves, so the lookup gives
            // "".
            Assert.Equal("", net_status.domian_2_ip("no-such-host.invalid"));
        }
    }
}
