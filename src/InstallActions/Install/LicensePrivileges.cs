/*
 * Grants the Everyone group broad file rights on a licenses folder under the all-users profile,
 * and removes that grant on rollback. Commit reads the profile path, gets the folder path from
 * FsManip, makes sure the directory exists, then adds one inheritable allow rule to its ACL. The
 * rule and the DirectoryInfo are kept in fields so that Rollback can later remove exactly that
 * rule from the same directory. Rollback therefore relies on Commit having stored them first. Any
 * failure is logged, mapped to a localized message in m_lastError, and marks the installation as
 * failed.
 */
using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using Setup.Core.InstallActions.Base;

namespace Setup.Core.InstallActions.Install
{
	public class LicensePrivileges : InstallAction
	{
        #region Members...

        /// <summary>
        /// Set only after Commit has built the rule; Rollback treats null as nothing to undo.
        /// </summary>
        private FileSystemAccessRule m_accessRule;
        private DirectoryInfo m_dirInfo;
        /// <summary>
        /// Rolled back on every Rollback call, whether or not the ACL change happened.
        /// </summary>
        FsManip fsManip = new FsManip();

        #endregion

        public LicensePrivileges() : base(Localizer.Instance.GetText("LICENSE_PRIVILEGES"))
        {
        }

        /// <summary>
        /// Returns false when the variable is unset or empty, so Commit can skip the step instead
        /// of building a path from nothing.
        /// </summary>
        private bool AllUsersProfile(out string profilePath)
        {
            profilePath = Environment.GetEnvironmentVariable("ALLUSERSPROFILE");
            if (!string.IsNullOrEmpty(profilePath))
            {
                return true;
            }
            return false;
        }

        public override void Commit()
        {
            try
            {
                string profilePath;
                if (!this.AllUsersProfile(out profilePath))
                {
                    Log.Instance.Write("Profile path not found");
                    // No rule is stored and m_lastError is left as it was, so Rollback will not
                    // try to remove an ACL entry.
                    return;
                }
                string licensesPath = this.fsManip.CreateDir(profilePath, "ZaltaVex\\Licenses");
                Log.Instance.Write(string.Format("Setting ACL on {0}", licensesPath));
                // CreateDirectory returns the existing directory if it is already there, so a
                // repeated install reuses it instead of failing.
                this.m_dirInfo = Directory.CreateDirectory(licensesPath);
                DirectorySecurity accessControl = this.m_dirInfo.GetAccessControl();
                SecurityIdentifier identity = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
                // The rule is inherited by both files and subfolders. Its rights include read,
                // write, delete and attributes, but not ChangePermissions or TakeOwnership.
                this.m_accessRule = new FileSystemAccessRule(identity, FileSystemRights.ReadData | FileSystemRights.WriteData | FileSystemRights.AppendData | FileSystemRights.ReadExtendedAttributes | FileSystemRights.WriteExtendedAttributes | FileSystemRights.ExecuteFile | FileSystemRights.ReadAttributes | FileSystemRights.WriteAttributes | FileSystemRights.Delete | FileSystemRights.ReadPermissions | FileSystemRights.Synchronize, InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit, PropagationFlags.None, AccessControlType.Allow);
                accessControl.AddAccessRule(this.m_accessRule);
                this.m_dirInfo.SetAccessControl(accessControl);
                Log.Instance.Write("ACLs set");
            }
            catch (DirectoryNotFoundException exception)
            {
                // This handler must stay above the IOException one because
                // DirectoryNotFoundException derives from IOException; if the order were swapped,
                // the code would not compile.
                Log.Instance.Write(string.Format("{0} {1}", exception.Message, exception.StackTrace));
                this.m_lastError = Localizer.Instance.GetText("EXCP_DIRNOTFOUND");
                Installer.Instance.Installation.Fail();
            }
            catch (IOException exception)
            {
                Log.Instance.Write(string.Format("{0} {1}", exception.Message, exception.StackTrace));
                this.m_lastError = Localizer.Instance.GetText("EXCP_IOPROBLEM");
                Installer.Instance.Installation.Fail();
            }
            catch (NotSupportedException exception)
            {
                Log.Instance.Write(string.Format("{0} {1}", exception.Message, exception.StackTrace));
                this.m_lastError = Localizer.Instance.GetText("EXCP_NOTSUPPORTED");
                Installer.Instance.Installation.Fail();
            }
            catch (UnauthorizedAccessException exception)
            {
                Log.Instance.Write(string.Format("{0} {1}", exception.Message, exception.StackTrace));
                this.m_lastError = Localizer.Instance.GetText("EXCP_UNAUTHORIZED");
                Installer.Instance.Installation.Fail();
            }
            catch (Exception exception)
            {
                Log.Instance.Write(string.Format("{0} {1}", exception.Message, exception.StackTrace));
                this.m_lastError = Localizer.Instance.GetText("EXCP_GENERAL");
                Installer.Instance.Installation.Fail();
            }
            finally
            {
                // Runs on every path, including success and the early return, and passes
                // m_lastError by reference.
                Installer.Instance.FailUponRequest("LICENSE_PRIVILEGES", ref this.m_lastError);
            }
        }

		public override void Rollback()
		{
            // Removal is skipped in repair mode and whenever Commit never stored a rule. It uses
            // the same DirectoryInfo that Commit changed.
            if (Installer.Instance.InitializeAs != Installer.Initialization.Repair && this.m_accessRule != null)
			{
                DirectorySecurity accessControl = this.m_dirInfo.GetAccessControl();
				accessControl.RemoveAccessRule(this.m_accessRule);
				this.m_dirInfo.SetAccessControl(accessControl);
			}
            // Runs even when no ACL rule was removed.
            this.fsManip.Rollback();
		}
	}
}
