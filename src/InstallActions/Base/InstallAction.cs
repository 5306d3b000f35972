/*
 * Abstract install step with a fixed description and an error text that subclasses fill in. Commit
 * performs the step and Rollback undoes it.
 */
namespace Setup.Core.InstallActions.Base
{
    public abstract class InstallAction
    {
        #region Members...

        private readonly string m_description;
        protected string m_lastError;

        #endregion

        protected InstallAction(string description)
        {
            this.m_description = description;
        }

        public string Description { get { return this.m_description; } }

        public string LastError { get { return this.m_lastError; } }

        public abstract void Commit();

        public abstract void Rollback();
    }
}
