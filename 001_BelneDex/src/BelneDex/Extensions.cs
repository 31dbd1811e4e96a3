using System;
using System.IO.Ports;
using System.Windows.Forms;

namespace BelneDex
{
    public static class Extensions
    {
        public static string RemoveLocal(this string scannerName)
        {
            string str = scannerName;
            int startIndex = scannerName.IndexOf(".local");
            if (startIndex >= 0)
                str = scannerName.Substring(0, startIndex);
            return str;
        }
    }
}
