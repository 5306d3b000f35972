/*
 * Process-wide singleton holding the install mode, the current Installation, and a hook that fails
 * the step whose id equals FailAt.
 */
namespace Setup.Core
{
    public class Installer
    {
        public enum Initialization { Install, Repair }

        #region Members...

        private static readonly Installer m_instance = new Installer();

        #endregion

        public static Installer Instance { get { return m_instance; } }

        public Initialization InitializeAs { get; set; }

        public Installation Installation { get; set; } = new Installation();

        public string FailAt { get; set; }

        /// <summary>
        /// Uses ordinal string equality, so with FailAt null only a null actionId matches. On a
        /// match, the message is logged, returned through lastError and marks the installation
        /// failed.
        /// </summary>
        public void FailUponRequest(string actionId, ref string lastError)
        {
            if (actionId == this.FailAt)
            {
                lastError = string.Format("Failure requested at {0}", actionId);
                Log.Instance.Write(lastError);
                this.Installation.Fail();
            }
        }
    }
}
