/*
 * Singleton logger that writes each line to standard output. Installer.FailUponRequest sends its
 * failure message here.
 */
using System;

namespace Setup.Core
{
    public class Log
    {
        #region Members...

        private static readonly Log m_instance = new Log();

        #endregion

        public static Log Instance { get { return m_instance; } }

        public void Write(string line)
        {
            Console.WriteLine(line);
        }
    }
}
