/*
 * xUnit tests that run LicensePrivileges against a fresh temporary folder set as ALLUSERSPROFILE.
 * Each test gets a new instance, so the constructor resets the shared Installer state and Dispose
 * deletes the folder.
 */
using System;
using System.IO;
using Setup.Core;
using Setup.Core.InstallActions.Install;
using Xunit;

public class LicensePrivilegesTests : IDisposable
{
    private readonly string m_profile = Directory.CreateTempSubdirectory().FullName;

    public LicensePrivilegesTests()
    {
        Environment.SetEnvironmentVariable("ALLUSERSPROFILE", this.m_profile);
        // Installer is a static singleton, so failure state or FailAt left by an earlier test
        // would otherwise leak into this one.
        Installer.Instance.Installation = new Installation();
        Installer.Instance.InitializeAs = Installer.Initialization.Install;
        Installer.Instance.FailAt = null;
    }

    public void Dispose()
    {
        Directory.Delete(this.m_profile, true);
    }

    [Fact]
    public void CommitFailsWithoutAclsAndRollbackRemovesItsFolders()
    {
        LicensePrivileges action = new LicensePrivileges();
        action.Commit();
        // Expects two folders created under the profile, a failed installation, and the
        // not-supported text as the error.
        Assert.Equal(2, Directory.GetDirectories(this.m_profile, "*", SearchOption.AllDirectories).Length);
        Assert.True(Installer.Instance.Installation.Failed);
        Assert.Equal(Localizer.Instance.GetText("EXCP_NOTSUPPORTED"), action.LastError);
        action.Rollback();
        Assert.Empty(Directory.GetFileSystemEntries(this.m_profile));
    }

    [Fact]
    public void RollbackKeepsAFolderThatWasThere()
    {
        // The first commit leaves two nested folders. Deleting the inner one means the second
        // commit creates only that one, so rollback must remove it and keep its parent.
        new LicensePrivileges().Commit();
        string first = Directory.GetDirectories(this.m_profile)[0];
        Directory.Delete(Directory.GetDirectories(first)[0]);
        LicensePrivileges action = new LicensePrivileges();
        action.Commit();
        action.Rollback();
        Assert.Empty(Directory.GetFileSystemEntries(first));
    }

    [Fact]
    public void NoProfileFailsOnlyUponRequest()
    {
        // Without ALLUSERSPROFILE, the test expects no failure unless FailAt names this action's
        // id.
        Environment.SetEnvironmentVariable("ALLUSERSPROFILE", null);
        new LicensePrivileges().Commit();
        Assert.False(Installer.Instance.Installation.Failed);
        Installer.Instance.FailAt = "LICENSE_PRIVILEGES";
        LicensePrivileges action = new LicensePrivileges();
        action.Commit();
        Assert.True(Installer.Instance.Installation.Failed);
        Assert.Contains("LICENSE_PRIVILEGES", action.LastError);
    }
}
