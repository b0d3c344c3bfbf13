/*
 * Static helpers: paths relative to the executable's startup folder, and a text pass-through that
 * returns its input unchanged.
 */
using System.Windows.Forms;
using System.Xml.Serialization;

namespace BelviDex.Tools
{
    public class GTools
    {
        public static string FilePath
        {
            get
            {
                return Application.StartupPath;
            }
        }
        public static string GetPath(string name)
        {
            return Application.StartupPath + "\\" + name;
        }
    }
    public class GLanguage
    {
        public static string TRS_T(string str)
        {
            return str;
        }
    }
}
