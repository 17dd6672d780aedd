/*
 * Reads one value from a device over SNMP v1, resolves printer names to addresses through the INI
 * configuration or the local WMI printer and TCP/IP port tables, and checks dotted IPv4 strings.
 * get_status and get_drum use the same request path. If the target contains "TE", it is resolved
 * through DNS first. One Get for the given OID is then sent to UDP port 161 with the "public"
 * community, and the first returned variable is returned as text. get_drum also keeps its last
 * good reading in G.drum and can return it after a failure, depending on G.initeTime. domian_2_ip
 * uses check_ip_ok to skip DNS for literal addresses.
 */
using System;
using System.Linq;
using System.Net;
using System.Management;
using SnmpSharpNet;

namespace gardeto
{
    class net_status
    {
        /// <summary>
        /// Public and mutable, so any code can replace this OID before it is passed to get_status.
        /// </summary>
        public static string oid_status = "1.3.6.1.4.1.53303.2.7.1.1";

        /// <summary>
        /// Public and mutable like oid_status; it is meant to be passed as the oid argument of
        /// get_drum.
        /// </summary>
        public static string oid_drum = "1.3.6.1.4.1.53303.2.7.4.1";

        /// <summary>
        /// Returns the agent's value as text. It returns "" when the agent reports a nonzero error
        /// status or when anything throws (DNS, address parsing, timeout). It returns "-3" only
        /// when Request itself returns null.
        /// </summary>
        static public string get_status(string ipOrDomain, string oid)
        {
            string ret = string.Empty;
            try
            {
                // Only inputs containing "TE" are resolved as host names. Anything else goes to
                // IpAddress unchanged.
                if (ipOrDomain.Contains("TE"))
                {
                    IPAddress[] addr = System.Net.Dns.GetHostAddresses(ipOrDomain);
                    if (addr.Length > 0)
                    {
                        // Takes the first address in the order DNS returned them.
                        ipOrDomain = addr[0].ToString();
                    }
                    else
                    {
                        // Sends an empty DNS answer into the catch, so it gives "" like any other
                        // failure.
                        throw new Exception("Domain error 01");
                    }
                }
                OctetString community = new OctetString("public");
                AgentParameters param = new AgentParameters(community);
                // The reply is cast to SnmpV1Packet below, so this version and that cast must
                // change together.
                param.Version = SnmpVersion.Ver1;
                IpAddress agent = new IpAddress(ipOrDomain);//目标PC的IP地址

                // Agent port 161, a 300 ms timeout and 1 retry. The using block disposes the
                // socket even when Request throws.
                using (UdpTarget target = new UdpTarget((IPAddress)agent, 161, 300, 1))
                {
                    Pdu pdu = new Pdu(PduType.Get);
                    pdu.VbList.Add(oid);
                    SnmpV1Packet result = (SnmpV1Packet)target.Request(pdu, param);
                    if (result != null)
                    {
                        // A nonzero status, for example noSuchName for an OID the agent lacks,
                        // gives "" rather than a value.
                        if (result.Pdu.ErrorStatus != 0)
                        {
                            ret = string.Empty;
                        }
                        else
                        {
                            // Only index 0 is read because exactly one OID was added to the
                            // request.
                            ret = (result.Pdu.VbList[0].Value).ToString();
                        }

                    }
                    else
                    {
                        ret = "-3";
                    }
                }
                return ret;
            }
            catch (Exception)
            {
                return string.Empty;
            }

        }


        /// <summary>
        /// Sends the same request as get_status, but gives "0" instead of "" for an error status or
        /// a null reply. Each successful value is also stored in G.drum, so a later failure can
        /// return it.
        /// </summary>
        static public string get_drum(string ipOrDomain, string oid)
        {
            string ret = "0";
            try
            {
                if (ipOrDomain.Contains("TE"))
                {
                    IPAddress[] addr = System.Net.Dns.GetHostAddresses(ipOrDomain);
                    if (addr.Length > 0)
                    {
                        ipOrDomain = addr[0].ToString();
                    }
                    else
                    {
                        throw new Exception("Domain error 02");
                    }
                }
                OctetString community = new OctetString("public");
                AgentParameters param = new AgentParameters(community);
                param.Version = SnmpVersion.Ver1;
                IpAddress agent = new IpAddress(ipOrDomain);//目标PC的IP地址

                using (UdpTarget target = new UdpTarget((IPAddress)agent, 161, 300, 1))
                {
                    Pdu pdu = new Pdu(PduType.Get);
                    pdu.VbList.Add(oid);
                    SnmpV1Packet result = (SnmpV1Packet)target.Request(pdu, param);
                    if (result != null)
                    {
                        if (result.Pdu.ErrorStatus != 0)
                        {
                            ret = "0";
                        }
                        else
                        {
                            ret = (result.Pdu.VbList[0].Value).ToString();
                            // Caches the reading for the catch block below.
                            G.drum = ret;
                        }

                    }
                    else
                    {
                        ret = "0";
                    }
                }
                return ret;
            }
            catch (Exception)
            {
                // When G.initeTime is above 2, an exception yields "0". Otherwise the previous
                // successful reading in G.drum is returned.
                if (G.initeTime > 2)
                {
                    return "0";
                }
                else
                {
                    return G.drum;
                }
            }

        }


        /// <summary>
        /// Reads key "status_net" from the INI section named after the device. The two helpers
        /// below work the same way with keys "drum_net" and "hotspotip".
        /// </summary>
        public static string get_status_oid_from_name(string name)
        {
            return func.IniReadConfValue(name, "status_net");
        }

        public static string get_drum_oid_from_name(string name)
        {
            return func.IniReadConfValue(name, "drum_net");
        }

        public static string get_hotspot_ip_from_name(string name)
        {
             return func.IniReadConfValue(name, "hotspotip");
        }

        /// <summary>
        /// Finds the local printer whose DeviceID equals name, ignoring case, and takes its
        /// PortName. It then finds the Win32_TCPIPPrinterPort with exactly that Name and returns
        /// its HostAddress. The result is "" if no printer matches, the port is not a TCP/IP port,
        /// or WMI throws.
        /// </summary>
        public static string get_hostaddress_from_name(string name)
        {
            string ret = "";
            try
            {
                //WMI连接选项设置
                ConnectionOptions conn = new ConnectionOptions();
                conn.Impersonation = ImpersonationLevel.Impersonate;
                conn.Authentication = System.Management.AuthenticationLevel.Default;
                conn.EnablePrivileges = true;

                // Builds the cimv2 path for this machine by its own host name, so the queries
                // below always run against the local computer.
                string _strNamespacePath = @"\\" + System.Net.Dns.GetHostName() + @"\root\cimv2";

                ManagementScope scope = new ManagementScope(_strNamespacePath, conn);
                scope.Connect();//这一步连接WMI关键

                //注册表查看printer注册表对应的端口：HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\Print\Printers
                //获取本机的打印机列表
                ManagementClass wmiGetPrinterClass = new ManagementClass(scope, new ManagementPath("Win32_Printer"), new ObjectGetOptions());
                wmiGetPrinterClass.Get();
                ManagementObjectCollection wmiGetPrinters = wmiGetPrinterClass.GetInstances();

                string prnPortName = "";
                foreach (ManagementObject wmiGetPrinter in wmiGetPrinters)
                {
                    // The loop does not break, so if several printers match, the last one wins.
                    if (wmiGetPrinter["DeviceID"].ToString().ToUpper().Equals(name.ToUpper()))
                    {
                        prnPortName = wmiGetPrinter["PortName"].ToString();//获取打印机端口名称
                    }
                }

                //由获得的打印机端口名称查询对应的主机IP地址
                if (prnPortName.Length > 0)
                {
                    ManagementClass wmiPrnPortClass = new ManagementClass(scope, new ManagementPath("Win32_TCPIPPrinterPort"), new ObjectGetOptions());
                    wmiPrnPortClass.Get();
                    ManagementObjectCollection moPrnPorts = wmiPrnPortClass.GetInstances();
                    foreach (ManagementObject instance in moPrnPorts)
                    {
                        // Port names are compared case-sensitively, unlike the printer name above.
                        if (instance["Name"].ToString().Equals(prnPortName))
                        {
                            ret = instance["HostAddress"].ToString();//主机IP地址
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
        /// Returns a literal IPv4 string unchanged, otherwise the first address DNS gives for the
        /// name, and "" on any failure.
        /// </summary>
        public static string domian_2_ip(string domain)
        {
            try
            {
                if (check_ip_ok(domain))
                {
                    return domain;
                }
                System.Net.IPHostEntry myHost = System.Net.Dns.GetHostEntry(domain);
                // The first entry may be of any address family.
                return myHost.AddressList[0].ToString();
            }
            catch (Exception)
            {
                return "";
            }
        }

        public static bool check_ip_ok(string ip)
        {
            // Matches any run of digits with no sign, so "010" is accepted and a negative part
            // cannot reach the range checks.
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"^[0-9]\d*$");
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
                // Convert.ToInt16 throws for values above 32767, such as "99999". The catch then
                // returns false, so huge parts are rejected too.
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
    }
}
