/*
 * Singleton lookup from text keys to fixed English strings.
 */
using System.Collections.Generic;

namespace Setup.Core
{
    public class Localizer
    {
        #region Members...

        private static readonly Localizer m_instance = new Localizer();
        private readonly Dictionary<string, string> m_texts = new Dictionary<string, string>
        {
            { "LICENSE_PRIVILEGES", "Granting everyone access to the licenses folder" },
            { "EXCP_DIRNOTFOUND", "A folder was not found." },
            { "EXCP_IOPROBLEM", "An I/O error occurred." },
            { "EXCP_NOTSUPPORTED", "The operation is not supported on this system." },
            { "EXCP_UNAUTHORIZED", "Access was denied." },
            { "EXCP_GENERAL", "An unexpected error occurred." }
        };

        #endregion

        public static Localizer Instance { get { return m_instance; } }

        /// <summary>
        /// An unknown key is returned unchanged, so GetText("MISSING") yields "MISSING" rather than
        /// throwing. A null key makes TryGetValue throw ArgumentNullException.
        /// </summary>
        public string GetText(string key)
        {
            string text;
            return this.m_texts.TryGetValue(key, out text) ? text : key;
        }
    }
}
