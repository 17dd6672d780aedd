using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace gardeto
{
    /// <summary>
    /// conf.ini beside the executable, read and written through kernel32's profile functions.
    /// </summary>
    class func
    {
        [DllImport("kernel32", CharSet = CharSet.Auto)]
        private static extern int GetPrivateProfileString(
            string section,
            string key,
            string def,
            StringBuilder retVal,
            int size,
            string filePath);

        [DllImport("kernel32", CharSet = CharSet.Auto)]
        private static extern bool WritePrivateProfileString(
            string section,
            string key,
            string val,
            string filePath);

        static string conf_path()
        {
            return Application.StartupPath + "\\conf.ini";
        }

        /// <summary>
        /// The value of key in section, or "" when there is none.
        /// </summary>
        public static string IniReadConfValue(string section, string key)
        {
            StringBuilder retVal = new StringBuilder(2550);
            GetPrivateProfileString(section, key, "", retVal, 2550, conf_path());
            return retVal.ToString();
        }

        public static void IniWriteConfValue(string section, string key, string value)
        {
            WritePrivateProfileString(section, key, value, conf_path());
        }

        /// <summary>
        /// The supported model names from [DEVICE] list=NameA,NameB, empty entries dropped.
        /// </summary>
        public static List<string> IniGetDeviceList()
        {
            return IniReadConfValue("DEVICE", "list").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }
    }
}
