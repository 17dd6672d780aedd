/*
 * Runs one query of the printers and net_status helpers per invocation and prints its result. Main
 * joins the command with the count of arguments after it, so a command matches only with exactly
 * its own arguments; anything else prints the usage line and exits with 1. The status and drum
 * commands take a model name and an address. They use the OID configured for that model, or
 * net_status's default when the model has none. Language indexes are converted between the
 * one-based stored setting and the zero-based index that get_status_text takes.
 */
using System;
using System.Collections.Generic;

namespace gardeto
{
    /// <summary>
    /// One command a job of the gardeto helper classes; prints what comes back, a value a line.
    /// </summary>
    class Program
    {
        // get_Language is stored one-based; get_status_text takes the index.
        static int lang()
        {
            // int.Parse throws when the stored setting is not a number; a stored "1" gives index
            // 0.
            return int.Parse(printers.get_Language()) - 1;
        }

        static string oid_or(string configured, string fallback)
        {
            // The model lookups give "" for a model with no setting, so "" means the fallback is
            // used; a null configured value would throw here.
            return configured.Length > 0 ? configured : fallback;
        }

        static void print(IEnumerable<string> lines)
        {
            // A null list prints nothing instead of throwing.
            foreach (string line in lines ?? new string[0])
            {
                Console.WriteLine(line);
            }
        }

        static int Main(string[] args)
        {
            string cmd = args.Length > 0 ? args[0] : "";
            // For example "status NAME IP" gives "status/2", while a run with no arguments gives
            // "/-1" and reaches the usage line.
            switch (cmd + "/" + (args.Length - 1))
            {
                case "printers/0":
                    print(printers.get_printers_installed());
                    break;
                case "net/0":
                    print(printers.get_printers_connected_net());
                    break;
                case "status/2":
                    string status = net_status.get_status(args[2], oid_or(net_status.get_status_oid_from_name(args[1]), net_status.oid_status));
                    Console.WriteLine(status);
                    // The raw status is printed first, then its text lines in the stored language.
                    print(printers.get_status_text(status, lang()));
                    break;
                case "drum/2":
                    Console.WriteLine(net_status.get_drum(args[2], oid_or(net_status.get_drum_oid_from_name(args[1]), net_status.oid_drum)));
                    break;
                case "hotspot/1":
                    Console.WriteLine(net_status.get_hotspot_ip_from_name(args[1]));
                    break;
                case "host/1":
                    Console.WriteLine(net_status.get_hostaddress_from_name(args[1]));
                    break;
                case "ip/1":
                    Console.WriteLine(net_status.domian_2_ip(args[1]));
                    break;
                case "printing/1":
                    Console.WriteLine(printers.get_if_printing(args[1]));
                    break;
                case "printing-dev/2":
                    // The empty third argument selects the three-argument overload, which also
                    // takes the device name.
                    Console.WriteLine(printers.get_if_printing(args[1], args[2], ""));
                    break;
                case "printing-ip/2":
                    Console.WriteLine(printers.get_if_printing(args[1], args[2]));
                    break;
                case "device/1":
                    Console.WriteLine(printers.get_drivername_from_deviceid(args[1]));
                    Console.WriteLine(printers.get_portname_from_deviceid(args[1]));
                    break;
                case "usb/3":
                    // The ids are stored in tmp before the port lookup and stay there afterwards,
                    // because tmp's fields are static.
                    tmp.dev_vid = args[2];
                    tmp.dev_pid = args[3];
                    Console.WriteLine(printers.get_devpath_from_usbport(args[1]));
                    break;
                case "text/1":
                    print(printers.get_status_text(args[1], lang()));
                    break;
                case "lang/1":
                    // The argument is the zero-based index and the stored value printed back is
                    // one-based, so "lang 0" prints 1.
                    printers.set_Language(int.Parse(args[1]));
                    Console.WriteLine(printers.get_Language());
                    break;
                default:
                    Console.WriteLine("usage: printers | net | status NAME IP | drum NAME IP | hotspot NAME | host DEVICEID | ip NAME | printing DRIVER | printing-dev DRIVER DEVICE | printing-ip PREFIX IP | device DEVICEID | usb PORT VID PID | text CODE | lang INDEX");
                    return 1;
            }
            return 0;
        }
    }
}
