/*
 * Reads the server's shares from the registry into name, folder and type, and rewrites a local
 * path as a UNC path through the disk share with the longest matching folder. LocalShares reads
 * the registry again on every get, so PathToUnc sees a share added just before the call.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using Microsoft.Win32;

#endregion

namespace Melridor {
    /// <summary>
    /// Shares as Windows keeps them in the registry: one value a share, holding Path=... and Type=....
    /// </summary>
    public class ShareCollection {
        private readonly List<Tuple<string, string, ShareType>> shares = new List<Tuple<string, string, ShareType>>();

        /// <summary>
        /// This machine's shares.
        /// </summary>
        public static ShareCollection LocalShares {
            get {
                ShareCollection local = new ShareCollection();
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(
                    @"SYSTEM\CurrentControlSet\Services\LanmanServer\Shares")) {
                    foreach (string name in key == null ? new string[0] : key.GetValueNames()) {
                        string path = "";
                        ShareType type = ShareType.Disk;
                        // Each value is read as a multi-string, and a value of another kind makes
                        // this cast throw. Lines other than Path= and Type= are ignored.
                        foreach (string line in (string[])key.GetValue(name)) {
                            if (line.StartsWith("Path="))
                                path = line.Substring(5);
                            else if (line.StartsWith("Type="))
                                type = (ShareType)(int)long.Parse(line.Substring(5));
                        }
                        local.shares.Add(Tuple.Create(name, path, type));
                    }
                }
                return local;
            }
        }

        /// <summary>
        /// A path under disk shares becomes \\MACHINE\share\rest of the longest; others come back unchanged.
        /// </summary>
        public static string PathToUnc(string path) {
            if (path.StartsWith(@"\\"))
                return path;
            string unc = path;
            int longest = -1;
            foreach (var share in LocalShares.shares) {
                string folder = share.Item2.TrimEnd('\\');
                // Masking off Special counts special disk shares as disk. The boundary test stops
                // D:\GumNotesTest from matching D:\GumNotesTestX\a, and case is ignored.
                // D:\GumNotesTest and D:\GumNotesTest\Sub both match d:\gumnotestest\SUB\a, and
                // the 19-character folder wins over the 15-character one.
                if ((share.Item3 & ~ShareType.Special) == ShareType.Disk &&
                    folder.Length > longest && path.StartsWith(folder, StringComparison.OrdinalIgnoreCase) &&
                    (path.Length == folder.Length || path[folder.Length] == '\\')) {
                    longest = folder.Length;
                    unc = @"\\" + Environment.MachineName + @"\" + share.Item1 + path.Substring(folder.Length);
                }
            }
            return unc;
        }
    }
}
