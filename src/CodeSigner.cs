using System;
using System.Runtime.InteropServices;

namespace Setup.Core
{
    /// <summary>
    /// Sequential layout keeps the fields in declared order, so the struct matches the native
    /// layout across P/Invoke.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct PROCESS_INFORMATION
    {
        public IntPtr hProcess;
        public IntPtr hThread;
        public uint dwProcessId;
        public uint dwThreadId;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct SECURITY_ATTRIBUTES
    {
        public uint nLength;
        public IntPtr lpSecurityDescriptor;
        public bool bInheritHandle;
    }

    enum TOKEN_TYPE
    {
        /// <summary>
        /// Values start at 1 to match the native enumeration.
        /// </summary>
        TokenPrimary = 1,
        TokenImpersonation = 2
    }

    enum SECURITY_IMPERSONATION_LEVEL
    {
        SecurityAnonymous,
        SecurityIdentification,
        SecurityImpersonation,
        SecurityDelegation
    }
}
