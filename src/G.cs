using System.Windows.Forms;

namespace gardeto
{
    /// <summary>
    /// Shared state of the monitor: the drum cache, the start-up counter and the USB printer
    /// registry names.
    /// </summary>
    class G
    {
        // Last good drum reading, reported by get_drum while initeTime is 2 or less.
        public static string drum = "0";

        // Advanced by callers as the monitor starts up.
        public static int initeTime = 0;

        // The USB printer interface class under HKEY_LOCAL_MACHINE.
        public static string reg_usb_printer_folder = @"SYSTEM\CurrentControlSet\Control\DeviceClasses\{28d78fad-5a12-11d1-ae5b-0000f803a8c2}\";

        public static string reg_usb_printer_port = "Port Number";

        public static void show_msg(string msg)
        {
            MessageBox.Show(msg);
        }
    }
}
