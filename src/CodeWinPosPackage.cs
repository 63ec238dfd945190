using System;
using System.ComponentModel.Design;
using System.Runtime.InteropServices;
using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio.Shell;

namespace Company.CodeWinPos
{
    /// <summary>
    /// The package Visual Studio loads: it hands the DTE to MyEvents, starts its timer and adds
    /// the menu command that switches the arrangement on and off.
    /// </summary>
    [PackageRegistration(UseManagedResourcesOnly = true)]
    [ProvideMenuResource("Menus.ctmenu", 1)]
    [Guid(GuidList.guidCodeWinPosPkgString)]
    public sealed class CodeWinPosPackage : Package
    {
        MyEvents Events;

        protected override void Initialize()
        {
            base.Initialize();

            Events = new MyEvents((DTE2)GetService(typeof(DTE)));
            Events.StartTimer();

            OleMenuCommandService mcs = GetService(typeof(IMenuCommandService)) as OleMenuCommandService;
            if (null != mcs)
            {
                CommandID menuCommandID = new CommandID(GuidList.guidCodeWinPosCmdSet, (int)PkgCmdIDList.cmdidCodeWinPos);
                mcs.AddCommand(new MenuCommand(MenuItemCallback, menuCommandID));
            }
        }

        void MenuItemCallback(object sender, EventArgs e)
        {
            MyEvents.Enabled = !MyEvents.Enabled;
        }
    }
}
