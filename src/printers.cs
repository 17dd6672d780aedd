/*
 * Inspects local printers and print jobs through WMI and the registry, discovers network devices
 * by sending a query datagram to port 5353, and maps firmware status codes to display text from
 * language resource files. Both the installed list and discovery filter by the names
 * func.IniGetDeviceList returns, so the INI configuration decides which devices appear.
 * dev_search_mDNS gathers local IPv4 addresses and calls sendMymDNSFrame once per address. Each
 * call appends name/IP pairs to the static mdns list, which is cleared at the start of each search
 * and read back in pairs. Registry helpers read under HKEY_LOCAL_MACHINE and return empty values
 * instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Management;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using Microsoft.Win32;
namespace gardeto
{
    class printers
    {
        /// <summary>
        /// Win32 INI reader used by get_status_text to look up keys in the language resource files.
        /// </summary>
        [DllImport("kernel32", CharSet = CharSet.Auto)]
        private static extern int GetPrivateProfileString(
            string section,
            string key,
            string def,
            StringBuilder retVal,
            int size,
            string filePath);

        /// <summary>
        /// Returns true once any job whose DriverName equals the argument has a JobStatus
        /// containing the Chinese or the English word for printing. A job with a null DriverName,
        /// or any WMI error, lands in the catch and returns true, so a failed query reads as busy.
        /// </summary>
        public static bool get_if_printing(string ipOrDomainOrName)
        {
            try
            {
                bool hav = false;
                string myQuery = "select * from win32_printjob";
                ManagementObjectSearcher objSearcher = new ManagementObjectSearcher(myQuery);
                ManagementObjectCollection printJobList = objSearcher.Get();
                foreach (ManagementObject printObject in printJobList)
                {
                    string drivername = (string)printObject.GetPropertyValue("DriverName");
                    if (drivername.Equals(ipOrDomainOrName))
                    {
                        string status = (string)printObject.GetPropertyValue("JobStatus");
                        // A null status leaves the flag false and the scan goes on to later jobs.
                        if (status == null)
                        {
                            hav = false;
                        }
                        else
                        {
                            if (status.Contains("正在打印") || status.Contains("Printing"))
                            {
                                hav = true;
                                break;
                            }
                        }
                    }
                }
                return hav;
            }
            catch (Exception)
            {
                return true;
            }
        }

        /// <summary>
        /// Adds one condition to the single-argument overload: the job's Name must contain devname
        /// followed by a comma, compared in upper case. Failures also return true.
        /// </summary>
        public static bool get_if_printing(string ipOrDomainOrName, string devname,string devname2)
        {
            try
            {
                bool hav = false;
                string myQuery = "select * from win32_printjob";
                ManagementObjectSearcher objSearcher = new ManagementObjectSearcher(myQuery);
                ManagementObjectCollection printJobList = objSearcher.Get();
                foreach (ManagementObject printObject in printJobList)
                {
                    string drivername = (string)printObject.GetPropertyValue("DriverName");
                    string jobname = (string)printObject.GetPropertyValue("name");
                    if (drivername.Equals(ipOrDomainOrName))
                    {
                        // Win32_PrintJob names have the form "printer, id", so devname "abc"
                        // matches a job named "ABC, 12".
                        if (jobname.ToUpper().Contains(devname.ToUpper() + ","))
                        {   
                            string status = (string)printObject.GetPropertyValue("JobStatus");
                            if (status == null)
                            {
                                hav = false;
                            }
                            else
                            {
                                if (status.Contains("正在打印") || status.Contains("Printing"))
                                {
                                    hav = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                return hav;
            }
            catch (Exception)
            {
                return true;
            }
        }

        /// <summary>
        /// Returns true when a job's printer name starts with the given prefix and that printer's
        /// TCP/IP host address equals ipnow. Job status is not checked here. Each job that matches
        /// the prefix runs a separate WMI lookup through net_status.get_hostaddress_from_name.
        /// </summary>
        public static bool get_if_printing(string ipOrDomainOrName, string ipnow)
        {
            try
            {
                bool hav = false;
                string myQuery = "select * from win32_printjob";
                ManagementObjectSearcher objSearcher = new ManagementObjectSearcher(myQuery);
                ManagementObjectCollection printJobList = objSearcher.Get();
                foreach (ManagementObject printObject in printJobList)
                {
                    // Takes the text before the first comma, so a job named "P1, 7" gives printer
                    // "P1".
                    string printername = printObject.Properties["Name"].Value.ToString().Split(',')[0];
                    if (printername.StartsWith(ipOrDomainOrName))
                    {
                        if (ipnow.Equals(net_status.get_hostaddress_from_name(printername)))
                        {
                            hav = true;
                            break;
                        }
                    }
                }
                return hav;
            }
            catch (Exception)
            {
                return true;
            }
        }

        /// <summary>
        /// Same rules as net_status.check_ip_ok: four parts, digits only, each 0..255, false on any
        /// exception. Keep the two in step.
        /// </summary>
        public static bool check_if_ip(string ip)
        {
            Regex reg = new Regex(@"^[0-9]\d*$");
            try
            {
                if (!ip.Contains('.'))
                {
                    return false;
                }
                string[] ipsplit = ip.Split('.');
                if (4 != ipsplit.Length)
                {
                    return false;
                }
                if (!reg.IsMatch(ipsplit[0]))
                {
                    return false;
                }
                if (!reg.IsMatch(ipsplit[1]))
                {
                    return false;
                }
                if (!reg.IsMatch(ipsplit[2]))
                {
                    return false;
                }
                if (!reg.IsMatch(ipsplit[3]))
                {
                    return false;
                }
                if (Convert.ToInt16(ipsplit[0]) > 255 || Convert.ToInt16(ipsplit[0]) < 0)
                {
                    return false;
                }
                if (Convert.ToInt16(ipsplit[1]) > 255 || Convert.ToInt16(ipsplit[1]) < 0)
                {
                    return false;
                }
                if (Convert.ToInt16(ipsplit[2]) > 255 || Convert.ToInt16(ipsplit[2]) < 0)
                {
                    return false;
                }
                if (Convert.ToInt16(ipsplit[3]) > 255 || Convert.ToInt16(ipsplit[3]) < 0)
                {
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Makes a value safe inside a single-quoted WQL literal; null becomes "". Backslashes are
        /// doubled first so that the backslash added before a quote is not doubled again. For
        /// example, a'b becomes a\'b.
        /// </summary>
        private static string escape_wql(string value)
        {
            return (value ?? "").Replace("\\", "\\\\").Replace("'", "\\'");
        }

        /// <summary>
        /// Returns the DriverName of the first Win32_Printer with this device id, or "" when none
        /// exists or the query fails.
        /// </summary>
        public static string get_drivername_from_deviceid(string deviceid)
        {
            try
            {
                ManagementObjectCollection prnCollection = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_Printer where deviceid='" + escape_wql(deviceid) + "'").Get();
                string drivername = "";
                foreach (ManagementObject prn in prnCollection)
                {
                    drivername = (string)prn.GetPropertyValue("DriverName");
                    break;
                }
                return drivername;
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Same query as get_drivername_from_deviceid, but returns PortName.
        /// </summary>
        public static string get_portname_from_deviceid(string deviceid)
        {
            try
            {
                ManagementObjectCollection prnCollection = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_Printer where deviceid='" + escape_wql(deviceid) + "'").Get();
                string portname = "";
                foreach (ManagementObject prn in prnCollection)
                {
                    portname = (string)prn.GetPropertyValue("PortName");
                    break;
                }
                return portname;
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// 从注册表取出项
        /// </summary>
        /// <param name="key">子健</param>
        /// <returns></returns>
        public static string[] getItemsfromReg(string key)
        {
            // A missing key makes OpenSubKey return null, GetSubKeyNames then throws, and this
            // empty array is returned.
            string[] ret = new string[0];
            try
            {
                using (RegistryKey regkey = Registry.LocalMachine.OpenSubKey(key))
                {
                    // 指定要检索的子项名称
                    ret = regkey.GetSubKeyNames();
                }
            }
            catch (Exception)
            {
                return ret;
            }
            return ret;
        }

        /// <summary>
        /// Reports whether a value named key exists under keyall, ignoring case. It returns false
        /// when the key itself is missing.
        /// </summary>
        public static bool ifExistRegKV(string keyall, string key)
        {
            try
            {
                bool flag = false;
                string[] valuenames;
                using (RegistryKey regkey = Registry.LocalMachine.OpenSubKey(keyall))
                {
                    valuenames = regkey.GetValueNames();
                }
                for(int i = 0;i< valuenames.Length; ++i)
                {
                    if(valuenames[i].ToUpper().Equals(key.ToUpper()))
                    {
                        flag = true;
                        // Pushes the index past the end to stop the loop after the first match.
                        i = valuenames.Length + 2;
                    }
                }
                return flag;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Scans the USB printer registry folder for entries whose name carries the PID_ and VID_
        /// of tmp.dev_pid and tmp.dev_vid, formats their port number as USBnnn, and returns the
        /// DeviceInstance of the entry whose port equals the given one. Returns "" if nothing matches.
        /// </summary>
        public static string get_devpath_from_usbport(string port)
        {
            try
            {
                string ret = "";
                string[] tmpPrintDevs = getItemsfromReg(G.reg_usb_printer_folder);
                string usbport = "";
                if (tmpPrintDevs.Length > 0)
                {
                    for (int i = 0; i < tmpPrintDevs.Length; ++i)
                    {
                        // Entry names are uppercased before matching, so tmp.dev_pid and
                        // tmp.dev_vid only match when they are held in upper case.
                        if (tmpPrintDevs[i].ToUpper().Contains("PID_" + tmp.dev_pid) && tmpPrintDevs[i].ToUpper().Contains("VID_" + tmp.dev_vid))
                        {
                            // check device port
                            // vid & pid ok
                            string tkey = G.reg_usb_printer_folder + tmpPrintDevs[i] + "\\#\\Device Parameters";
                            // The folder path is joined directly to the entry name, so
                            // G.reg_usb_printer_folder must end with a backslash for this key to
                            // exist.
                            if (ifExistRegKV(tkey, G.reg_usb_printer_port))
                            {
                                // port
                                usbport = string.Format("USB{0:D3}",Convert.ToInt16(getValuefromReg(tkey, G.reg_usb_printer_port)));
                                // A stored port number of 1 is formatted as "USB001" and matches
                                // "usb001" as well, since both sides are uppercased. A value that
                                // is not numeric throws and makes the whole call return "".
                                if (usbport.ToUpper().Equals(port.ToUpper()))
                                {
                                    // port match
                                    ret = getValuefromReg(G.reg_usb_printer_folder + tmpPrintDevs[i], "DeviceInstance");
                                    // Ends the scan at the first entry whose port matches.
                                    i = tmpPrintDevs.Length + 3;
                                }
                            }
                        }
                    }
                }
                return ret;
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// 获取打印机列表来自Win32_Printer
        /// </summary>
        /// <returns>List<string></returns>
        public static List<string> get_printers_installed()
        {
            // Makes at most two attempts. A COMException waits 2 s and retries. Any other
            // exception ends the loop and returns whatever was collected before it. If both
            // attempts hit COMException, the list comes back empty.
            int i = 0;
            List<string> installed = new List<string>();
            while (i < 2)
            {
                try
                {
                    // Cleared on each attempt so that a retry does not duplicate entries from a
                    // partly completed pass.
                    installed.Clear();
                    ManagementObjectCollection prnCollection = new ManagementObjectSearcher("root\\CIMV2", "SELECT * FROM Win32_Printer").Get();
                    List<string> drivernames = func.IniGetDeviceList();
                    foreach (ManagementObject prn in prnCollection)
                    {
                        string drivername = (string)prn.GetPropertyValue("DriverName");
                        string portname = (string)prn.GetPropertyValue("portName");
                        string deviceid = (string)prn.GetPropertyValue("deviceid");
                        string printerName = null;

                        Console.WriteLine("DriverName: {0}", drivername);
                        Console.WriteLine("portName: {0}", portname);
                        // Skips printers with no driver name, and then any whose driver is not in
                        // the configured device list.
                        if (!string.IsNullOrEmpty(drivername))
                        {
                            if (drivernames.Contains(drivername))
                            {
                                if (portname.Contains("USB"))
                                {
                                    Console.WriteLine("USB: {0}", portname);
                                    Console.WriteLine("Name: {0}", drivername);
                                    printerName = deviceid + "(USB)";
                                }
                                else if (portname.StartsWith("TE") || check_if_ip(portname))
                                {
                                    Console.WriteLine("NET: {0}", portname);
                                    Console.WriteLine("Name: {0}", drivername);
                                    printerName = drivername + "(" + portname + ")";
                                }
                                else
                                {
                                    Console.WriteLine("WLAN: {0}", portname);
                                    Console.WriteLine("Name: {0}", drivername);
                                    printerName = drivername + "(" + portname + ")";
                                }
                                Console.WriteLine("printerName: {0}", printerName);
                                installed.Add(printerName);
                            }
                        }
                    }
                    return installed;
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                    System.Threading.Thread.Sleep(2000);
                    i++;
                    continue;
                }
                catch (Exception e)
                {
                    Console.WriteLine("Exception: " + e.Message);
                }
                // Reached only after a non-COM exception; it stops without retrying.
                break;
            }
            return installed;
        }
        /// <summary> 
        /// 由注册表中都取键值
        /// </summary> 
        /// <param name="key">相对HKEY_LOCAL_MACHINE的路径</param>
        /// <param name="subkey">键</param>
        /// <returns>返回key指定的键值</returns>
        public static string getValuefromReg(string key, string subkey)
        {
            // Returns the value as text. It returns "" when the key is missing (rk is null) or the
            // value is missing (GetValue returns null); both throw inside the try.
            try
            {
                using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(key))
                {
                    return rk.GetValue(subkey).ToString();
                }
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// 获取网络打印机列表来自mDNS
        /// </summary>
        /// <returns>List<string></returns>
        public static List<string> get_printers_connected_net()
        {
            // Shows a message and returns null if discovery throws. Discovery also returns null
            // itself for no network or no local addresses.
            try
            {
                return dev_search_mDNS();
            }
            catch (Exception ex)
            {
                G.show_msg("printers.cs\r\nget_printers_connected_net\r\n" + ex.Message);
                return null;
            }            
        }

        /// <summary>
        /// Flat list holding a device name followed by its IP, repeated. sendMymDNSFrame appends to
        /// it, and dev_search_mDNS clears it and reads it back in pairs.
        /// </summary>
        public static List<string> mdns = new List<string>();

        public static List<string> dev_search_mDNS()
        {
            List<string> ret = new List<string>();
            try
            {
                // Returns null rather than an empty list, so callers must handle both.
                if (!NetworkInterface.GetIsNetworkAvailable())
                {
                    return null;
                }
                List<string> localips = getMyIPmsgFormDNS();

                // If getMyIPmsgFormDNS returned null, Count throws and the catch also returns
                // null.
                if (localips.Count == 0)
                {
                    return null;
                }
                int lipscount = localips.Count;
                mdns.Clear();

                // Queries run one after another. Each call blocks until its receive loop ends, so
                // the total time grows with the number of local addresses.
                for (int i = 0; i < lipscount; ++i)
                {
                    sendMymDNSFrame(localips[i]);
                }
                int ci;
                for (ci = 0; ci < mdns.Count - 1; ci = ci + 2)
                {
                    ret.Add(mdns[ci] + "(" + mdns[ci + 1] + ")");
                }
                return ret;
            }
            catch (Exception e)
            {
                G.show_msg("mdns devsearch error:" + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Binds to the given local address on UDP port 52684 and sends one query to port 5353 at
        /// the address in the INI "mDNS" section. It then reads replies, adding the configured
        /// device name found in each reply and the sender's IP to mdns.
        /// </summary>
        public static void sendMymDNSFrame(string ipnow)
        {
            //实例化Socket
            Socket sSend = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            try
            {
                IPEndPoint send = new IPEndPoint(IPAddress.Parse(func.IniReadConfValue("mDNS", "ip")), 5353); //向组播地址发送数据报

                sSend.Bind(new IPEndPoint(IPAddress.Parse(ipnow), 52684));

                // The frame is sent byte for byte as assembled here, so these leading bytes and
                // the fixed sequence after them must stay in this order.
                List<byte> frame = new List<byte>();
                frame.AddRange(new byte[2]);
                frame.Add(1);
                frame.AddRange(new byte[2]);
                frame.Add(1);
                frame.AddRange(new byte[2]);
                frame.AddRange(new byte[2]);
                frame.AddRange(new byte[2]);
                frame.AddRange(new byte[] { 0xf, 0x5f, 0x70, 0x64, 0x6c, 0x2d, 0x64, 0x61, 0x74, 0x61, 0x73, 0x74, 0x72, 0x65, 0x61, 0x6d, 0x4, 0x5f, 0x74, 0x63, 0x70, 0x5, 0x6c, 0x6f, 0x63, 0x61, 0x6c, 0, 0, 0xc, 0x80, 0x1 });

                byte[] buffer = new byte[2048];
                EndPoint server = new IPEndPoint(IPAddress.Any, 0);
                // Each ReceiveFrom waits at most 1 s. A timeout throws, leaves the loop and ends
                // in the catch, so the first quiet second ends the collection.
                sSend.ReceiveTimeout = 1000;//1秒
                sSend.Blocking = true;
                sSend.SendTo(frame.ToArray(), send); //发送数据

                Console.WriteLine("from " + ipnow + " send mDNS to");

                // Caps one call at 30 received datagrams.
                byte timeout_time = 30;
                int rlen = 0;
                while (timeout_time > 0)
                {
                    Console.WriteLine("start recv " + timeout_time);
                    timeout_time--;
                    rlen = sSend.ReceiveFrom(buffer, ref server);
                    // Replies of 10 bytes or fewer are ignored.
                    if (rlen > 10)
                    {
                        Console.WriteLine("recv len is " + rlen + " and 1st is " + buffer[0] + " 2nd is " + buffer[1] + " 3rd is " + buffer[2]);
                        // The endpoint text has the form "a.b.c.d:port", so the part before the
                        // colon is the sender's IPv4 address.
                        string devip = server.ToString().Split(':')[0];
                        List<string> devnames = func.IniGetDeviceList();
                        // Decodes the whole reply as ASCII and adds only the first configured name
                        // it contains. A device that answers twice is added twice.
                        string svrMsg = Encoding.ASCII.GetString(buffer, 0, rlen);
                        foreach (string devname in devnames)
                        {
                            if (svrMsg.Contains(devname))
                            {
                                mdns.Add(devname);
                                mdns.Add(devip);
                                break;
                            }
                        }
                    }
                    Thread.Sleep(1);//sleep 1/1000
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine("recv nothing try-catch: ex is " + e.Message);
            }
            finally
            {
                if (sSend.Connected)
                {
                    sSend.Disconnect(true);
                }
                // Always releases the socket, including after the timeout exception that normally
                // ends the loop.
                sSend.Dispose();
                System.Console.WriteLine("recv end");
            }
        }

        /// <summary>
        /// 遍历本机IP
        /// </summary>
        /// <returns></returns>
        public static List<string> getMyIPmsgFormDNS()
        {
            // Collects the IPv4 unicast addresses of all adapters that also appear among the
            // addresses DNS gives for this host name. Errors in the three calls before the try
            // propagate to the caller, while errors inside the loop return null.
            List<string> ret = new List<string>();

            string strHostName = Dns.GetHostName();   //获取本机主机名称
            NetworkInterface[] NetWorkAdapters = NetworkInterface.GetAllNetworkInterfaces();
            IPAddress[] localIPs = Dns.GetHostAddresses(strHostName);
            try
            {
                foreach (NetworkInterface adapter in NetWorkAdapters)
                {
                    IPInterfaceProperties adapterProperties = adapter.GetIPProperties();
                    if (adapterProperties.UnicastAddresses.Count > 0)
                    {
                        int uac = adapterProperties.UnicastAddresses.Count;
                        for (int i = 0; i < uac; i++)
                        {
                            UnicastIPAddressInformation ip = adapterProperties.UnicastAddresses[i];
                            // Requiring the DNS list as well excludes adapter addresses that the
                            // host name does not resolve to.
                            if ((ip.Address.AddressFamily == AddressFamily.InterNetwork) && localIPs.Contains(ip.Address))
                            {
                                ret.Add(ip.Address.ToString());
                            }
                        }
                    }
                }
                return ret;
            }
            catch (Exception e)
            {
                Console.WriteLine("getMyIPmsgFormDNS error, Exception: " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Maps a status code to display text from a language file in the startup folder: index 0
        /// uses RES_IR.DAT and index 1 uses RES_ENG.DAT. "STATUS_TITLE" returns a single string
        /// from section COMMON. Other codes return the code, the text before the first '-' and the
        /// text after it. For example, "1234,5" with value "Ready-OK" gives ["1234","Ready","OK"].
        /// </summary>
        public static string[] get_status_text(string getmsg, int langind)
        {
            string LanPath = Application.StartupPath + "\\";
            switch (langind)
            {
                case 0:
                    {
                        LanPath += "RES_IR.DAT";
                        break;
                    }
                case 1:
                    {
                        LanPath += "RES_ENG.DAT";
                        break;
                    }
            }
            try
            {
                // Any other language index leaves the path ending in a backslash, which reaches
                // the throw and then the fallback in the catch.
                if (LanPath.EndsWith(".DAT"))
                {
                    StringBuilder retVAL = new StringBuilder(2550);
                    if (getmsg.Equals("STATUS_TITLE"))
                    {
                        GetPrivateProfileString("COMMON", getmsg, "", retVAL, 2550, LanPath);
                        return new string[1] { retVAL.ToString() };
                    }
                    else
                    {                        
                        string[] ret = new string[3];
                        // Keeps only the code before the comma, so "1234,5" is looked up as
                        // "1234".
                        if (getmsg.Contains(','))
                        {
                            // Code,OffData
                            getmsg = getmsg.Split(',')[0];
                        }
                        GetPrivateProfileString("FW_MSG", getmsg, "", retVAL, 2550, LanPath);
                        if (retVAL.ToString().Length > 0)
                        {
                            ret[0] = getmsg;
                            ret[1] = retVAL.ToString().Split('-')[0];
                            // A value without '-' throws here and falls through to the catch
                            // fallback.
                            ret[2] = retVAL.ToString().Split('-')[1];
                        }
                        else
                        {
                            // UNKNOWN_STATUS
                            GetPrivateProfileString("FW_MSG", "4444", "", retVAL, 2550, LanPath);
                            // The fallback key is read with an empty default. If it is missing,
                            // Split('-')[1] throws and the catch repeats the lookup with a safer
                            // default.
                            ret[0] = "4444";
                            ret[1] = retVAL.ToString().Split('-')[0];
                            ret[2] = retVAL.ToString().Split('-')[1];
                        }
                        return ret;
                    }
                }
                else
                {
                    throw new Exception("Lost DAT File!");
                }
            }
            catch (Exception)
            {
                string[] ret = new string[3];
                StringBuilder retVAL = new StringBuilder(2550);
                // UNKNOWN_STATUS
                GetPrivateProfileString("FW_MSG", "4444", "-", retVAL, 2550, LanPath);
                ret[0] = "4444";
                ret[1] = retVAL.ToString().Split('-')[0];
                ret[2] = retVAL.ToString().Split('-')[1];
                return ret;
            }
        }


        /// <summary>
        /// Returns the raw stored value, which set_Language keeps one higher than the index.
        /// </summary>
        public static string get_Language()
        {
            return func.IniReadConfValue("Language", "monitor");
        }

        public static void set_Language(int lan)
        {
            // Stores the index plus one; index 0 is written as "1".
            func.IniWriteConfValue("Language", "monitor", (lan + 1).ToString());
        }
    }
}
