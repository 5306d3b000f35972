/*
 * Commits one install action, optionally forcing a failure at the step id given as the first
 * argument, and rolls the action back if the installation is marked failed.
 */
using System;
using Setup.Core;
using Setup.Core.InstallActions.Install;

if (args.Length > 0)
{
    Installer.Instance.FailAt = args[0];
}
LicensePrivileges action = new LicensePrivileges();
Console.WriteLine(action.Description);
action.Commit();
if (Installer.Instance.Installation.Failed)
{
    Console.WriteLine(action.LastError);
    action.Rollback();
    Console.WriteLine("Rolled back");
}
