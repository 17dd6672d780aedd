/*
 * Tests of the printers and net_status queries against tab-separated records, one per line, each a
 * WMI class name followed by Property=Value fields. The file is named by WMI_DATA. xUnit builds a
 * new instance for each test, so every test gets a fresh file and a [DEVICE] list naming only
 * ModelA, and Dispose clears the variable and deletes the file. The registry test writes under
 * HKEY_LOCAL_MACHINE, which needs rights to create keys there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace gardeto
{
    /// <summary>
    /// Printers, print jobs and ports from a WMI_DATA file that each test writes, with conf.ini's
    /// [DEVICE] list naming ModelA.
    /// </summary>
    public class wmi_tests : IDisposable
    {
        /// <summary>
        /// GetTempFileName creates an empty file, and the constructor then writes the records over
        /// it.
        /// </summary>
        readonly string data = Path.GetTempFileName();

        public wmi_tests()
        {
            // The fourth printer's device id holds backslashes and an apostrophe, and its driver
            // ModelQ is not in the device list.
            File.WriteAllLines(data, new[]
            {
                "Win32_Printer\tDeviceID=Office USB\tDriverName=ModelA\tPortName=USB001",
                "Win32_Printer\tDeviceID=Office Net\tDriverName=ModelA\tPortName=IP_127.0.0.9",
                "Win32_Printer\tDeviceID=Office Ip\tDriverName=ModelA\tPortName=127.0.0.9",
                "Win32_Printer\tDeviceID=\\\\srv\\O'Brien\tDriverName=ModelQ\tPortName=USB003",
                "Win32_PrintJob\tName=Office USB, 13\tDriverName=ModelB\tJobStatus=Paused",
                "Win32_PrintJob\tName=Office Net, 12\tDriverName=ModelA\tJobStatus=Printing",
                "Win32_TCPIPPrinterPort\tName=IP_127.0.0.9\tHostAddress=127.0.0.9",
            });
            Environment.SetEnvironmentVariable("WMI_DATA", data);
            func.IniWriteConfValue("DEVICE", "list", "ModelA");
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("WMI_DATA", null);
            File.Delete(data);
        }

        [Fact]
        public void installed_printers_of_listed_drivers_are_named_by_port()
        {
            Assert.Equal(new List<string> { "Office USB(USB)", "ModelA(IP_127.0.0.9)", "ModelA(127.0.0.9)" }, printers.get_printers_installed());
        }

        [Fact]
        public void printing_checks_match_jobs_by_driver_device_and_port_host()
        {
            // The ModelA job is Printing while the ModelB job is Paused.
            Assert.True(printers.get_if_printing("ModelA"));
            Assert.False(printers.get_if_printing("ModelB"));
            // "office net" matches the job "Office Net, 12" despite the case and the job-number
            // suffix. The Office USB job belongs to ModelB, so it fails for ModelA.
            Assert.True(printers.get_if_printing("ModelA", "office net", ""));
            Assert.False(printers.get_if_printing("ModelA", "Office USB", ""));
            Assert.True(printers.get_if_printing("Office", "127.0.0.9"));
            Assert.False(printers.get_if_printing("Office", "127.0.0.8"));
        }

        [Fact]
        public void host_address_comes_from_the_printers_tcpip_port()
        {
            Assert.Equal("127.0.0.9", net_status.get_hostaddress_from_name("office net"));
            Assert.Equal("", net_status.get_hostaddress_from_name("Office USB"));
        }

        [Fact]
        public void driver_and_port_of_a_device_id()
        {
            Assert.Equal("ModelQ", printers.get_drivername_from_deviceid("\\\\srv\\O'Brien"));
            Assert.Equal("USB003", printers.get_portname_from_deviceid("\\\\srv\\O'Brien"));
            Assert.Equal("", printers.get_drivername_from_deviceid("Nowhere"));
            Assert.Equal("", printers.get_portname_from_deviceid("Nowhere"));
        }

        [Fact]
        public void usb_device_path_of_a_port()
        {
            // The key name carries the VID, PID and serial of a USB printer interface. Its
            // "#\Device Parameters" subkey holds port number 3 as a DWORD, so USB003 maps back to
            // the DeviceInstance value while USB004 finds nothing.
            string entry = "##?#USB#VID_04F9&PID_0042#A1#{28d78fad-5a12-11d1-ae5b-0000f803a8c2}";
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(G.reg_usb_printer_folder + entry))
            {
                key.SetValue("DeviceInstance", "USB\\VID_04F9&PID_0042\\A1");
                key.CreateSubKey("#\\Device Parameters").SetValue(G.reg_usb_printer_port, 3, RegistryValueKind.DWord);
            }
            // The finally block removes the key tree even when an assertion fails, so later runs
            // start without it.
            try
            {
                // The ids match the VID_04F9&PID_0042 part of the key name.
                tmp.dev_vid = "04F9";
                tmp.dev_pid = "0042";
                Assert.Equal("USB\\VID_04F9&PID_0042\\A1", printers.get_devpath_from_usbport("USB003"));
                Assert.Equal("", printers.get_devpath_from_usbport("USB004"));
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(G.reg_usb_printer_folder + entry);
            }
        }
    }
}
