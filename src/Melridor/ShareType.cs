#region Using Directives

using System;

#endregion

namespace Melridor {
    /// <summary>
    /// An enum that provides the types of share.
    /// </summary>
    [Flags]
    public enum ShareType {
        /// <summary>
        /// Disk is zero, so a flag test for Disk is always true. Compare the value directly, or
        /// mask off Special first.
        /// </summary>
        Disk = 0,
        //The standard disk drive.

        Printer = 1,
        //A destination for which printer jobs can
        //be sent.

        Device = 2,
        //Other remote shares. These shares are used by
        //non-printing devices, such as serial connections to modems etc.

        IPC = 3,
        //Inter-Process communication. Used by named pipes.

        Special = -0x80000000 //Administrative share.
    }
}
