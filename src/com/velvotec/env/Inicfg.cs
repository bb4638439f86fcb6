/*
 * Returns the value of the first line in velvotecgui.cfg inside defaultParmDir that starts with
 * "profilePathChars=" (any case), trimmed; if the file or that line is absent, defaultParmDir
 * itself is returned.
 */
using System.IO;

namespace com.velvotec.env
{
    internal static class Inicfg
    {
        public static string readTeamParmDir(string defaultParmDir)
        {
            string configFile = Path.Combine(defaultParmDir, "velvotecgui.cfg");

            if (File.Exists(configFile))
            {
                foreach (string line in File.ReadAllLines(configFile))
                {
                    if (line.StartsWith("profilePathChars=", System.StringComparison.OrdinalIgnoreCase))
                    {
                        // Substring(17) skips exactly the 17-character key and its equals sign, so
                        // a line with nothing after it yields an empty string, not the default
                        // directory.
                        return line.Substring(17).Trim();
                    }
                }
            }

            return defaultParmDir;
        }
    }
}
