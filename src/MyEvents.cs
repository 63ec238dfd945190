/*
 * Keeps C and C++ editor windows in Visual Studio arranged by file type. When the IDE shows tabbed
 * documents, headers and .c/.cpp sources are pushed into separate tab groups. When it shows plain
 * MDI windows, new document windows are handed to Win32Tools.WindowMove. WindowCreated only
 * records what happened, either a split request in CreateNewTabGroup or a queued window in
 * MDIDocumentsCreated, and the timer tick does the real work later on the UI thread. Documents are
 * matched to native view windows by comparing document names with window captions, with a trailing
 * "*" allowed. A document is moved between groups by closing it with save and reopening it.
 */
using System;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Interop;
using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio.Package;
using System.Collections;
using System.Linq;
namespace Company.CodeWinPos
{
    /// <summary>
    /// Most of the coordinating state is static, so every instance shares DTEObj, the enable switch
    /// and the pending split request. The timer, the event subscription, the tab-group state and
    /// the MDI queue belong to one instance.
    /// </summary>
    internal class MyEvents
    {
        /// <summary>
        /// Shared by all instances and by the static CloseAllTabGroups. It must be assigned, by the
        /// DTE2 constructor or by MyDte, before the timer ticks or a window event arrives.
        /// </summary>
        static EnvDTE80.DTE2 DTEObj;
        /// <summary>
        /// Checked at the start of both the tick handler and WindowCreated. While it is false,
        /// neither one rearranges anything.
        /// </summary>
        static bool _Enabled;
        EnvDTE.WindowEvents WindEv;
        EnvDTE.TextEditorEvents TextEditorEv;

        /// <summary>
        /// Request flag that asks the next tick to split into a second tab group. WindowCreated
        /// sets it, and so does the switch from MDI to tabs. The tick clears it only after
        /// Window.TileVertically succeeds, so a failed attempt is retried on the following tick.
        /// </summary>
        static bool CreateNewTabGroup;
        /// <summary>
        /// The display mode the timer last acted on. When it disagrees with DTEObj.DisplayMode, the
        /// tick closes and reopens all documents and then flips it.
        /// </summary>
        static bool MdiWasSelected;

        Win32Tools Wind32Tools;
        /// <summary>
        /// Lets the tick run the one-to-two group rearrangement only on the transition, not on
        /// every tick while two groups exist. The tick resets it to 1 when the feature is disabled,
        /// when the IDE is in MDI mode, or when only one group remains.
        /// </summary>
        int PrevTabGroupState;
        //1 - One tab group with .h and .cpp
        //2 - Two tab groups

        public static bool TimerFirstRun;

        /// <summary>
        /// Document windows created while in MDI mode, stored as Window2. They are kept until the
        /// next MDI tick positions them, and the list is then cleared whether or not positioning
        /// succeeded.
        /// </summary>
        ArrayList MDIDocumentsCreated = new ArrayList();
        /// <summary>
        /// A Windows Forms timer, so Tm1_Tick runs on the UI thread between messages. It is created
        /// disabled, and only StartTimer turns it on.
        /// </summary>
        System.Windows.Forms.Timer Tm1;

        //Constructor - Get the DTE object from package
        public MyEvents(EnvDTE80.DTE2 DTEObje)
        {

            // DTEObj is static, so constructing a second instance replaces the DTE seen by every
            // instance.
            DTEObj = DTEObje;
            // Holding the WindowEvents object in a field keeps the COM event source referenced
            // while this instance lives. If it were only a local variable, it could be collected
            // and the handler would stop firing.
            WindEv = DTEObj.Events.WindowEvents;
            WindEv.WindowCreated += new EnvDTE._dispWindowEvents_WindowCreatedEventHandler(WindEv_WindowCreated);

            Wind32Tools = new Win32Tools();

            CreateNewTabGroup = false;
                // Creating the timer does not start it. Interval is set to 200 ms later by
                // StartTimer.
                Tm1 = new System.Windows.Forms.Timer();
                Tm1.Interval = 1000;
                Tm1.Tick += new EventHandler(Tm1_Tick);
                TimerFirstRun = false;
    
                PrevTabGroupState = 1;
            
        }
        /// <summary>
        /// Unlike the other constructor, this one neither sets DTEObj nor subscribes to
        /// WindowCreated. An instance made this way relies on MyDte or on another instance to
        /// supply the static DTE, and it receives no window-created events.
        /// </summary>
        public MyEvents()
        {
            Wind32Tools = new Win32Tools();

            CreateNewTabGroup = false;
            TimerFirstRun = false;
            Tm1 = new System.Windows.Forms.Timer();
            Tm1.Interval = 1000;
            Tm1.Tick += new EventHandler(Tm1_Tick);
            PrevTabGroupState = 1;
        }
        /// <summary>
        /// The setter writes the static field, so it changes the DTE for all instances and for
        /// CloseAllTabGroups.
        /// </summary>
        public DTE2 MyDte
        {
            get { return DTEObj; }
            set { DTEObj = value; }
        }

        /// <summary>
        /// Static switch shared by every instance. Turning it off does not stop the timer; ticks
        /// just return early.
        /// </summary>
        public static bool Enabled
        {
            get { return _Enabled; }
            set { _Enabled = value; }
           
        }

        /// <summary>
        /// Forces every open document to be rebuilt in the current display mode. It closes them
        /// all, saving changes, and then reopens each one by full path in code view.
        /// </summary>
        public static void CloseAllTabGroups()
        {
            EnvDTE.Documents Docs = DTEObj.Documents;
            ArrayList Table = new ArrayList();
            // ToList takes a snapshot because closing documents while enumerating the live
            // Documents collection would change it under the loop.
            foreach (EnvDTE.Document doc in Docs.Cast<EnvDTE.Document>().ToList())
            {
                try
                {
                    // The name is recorded before Close. A document that fails to close is
                    // therefore still passed to OpenFile in the second loop.
                    Table.Add(doc.FullName);
                    doc.Close(EnvDTE.vsSaveChanges.vsSaveChangesYes);
                }
                catch (Exception E)
                {
                    if (doc != null)
                    {
                        MessageBox.Show("Could not close file: " + doc.Name + "     The Error is: " + E.Message);
                    }

                }
            }

            // Reopens in the order the documents were closed. A failure for one file is reported
            // and does not stop the others.
            for (int Index = 0; Index < Table.Count; Index++)
            {
                try
                {
                    string Name = (string)Table[Index];
                    DTEObj.ItemOperations.OpenFile(Name, EnvDTE.Constants.vsViewKindCode);
                }
                catch (Exception E)
                {

                    MessageBox.Show("Could not ReOpen file: " + Table[Index] + "     The Error is: " + E.Message);
                }
            }
        }

        /// <summary>
        /// PrevTabGroupState is reset so the first tick with two groups counts as a transition.
        /// TimerFirstRun makes the first tick record the current display mode in MdiWasSelected
        /// instead of reacting to a change.
        /// </summary>
        public void StartTimer()
        {
            PrevTabGroupState = 1;
            Tm1.Interval = 200;
            TimerFirstRun = true;
            Tm1.Enabled = true;
        }
        /// <summary>
        /// Runs one pass of the state machine. It first handles a change of display mode between
        /// MDI and tabs by closing and reopening everything. Next it performs a pending split, then
        /// handles the move from one tab group to two. In MDI mode it positions queued windows
        /// instead. The finally block re-enables the timer on every path, including early returns
        /// and exceptions.
        /// </summary>
        void Tm1_Tick(object sender, EventArgs e)
        {
            try
            {
                //Make sure we do not get fired until we are done
                Tm1.Enabled = false;

                // While disabled, the state is reset to one group, so enabling again while two
                // groups already exist triggers the rearrangement.
                if ((!(_Enabled)))
                {
                    PrevTabGroupState = 1;
                    Tm1.Enabled = true;
                    return;
                }
                // The first tick after StartTimer sets MdiWasSelected to true only if the IDE is
                // in MDI mode. In tabs mode it becomes false, so this tick does not close and
                // reopen everything.
                if ((TimerFirstRun))
                {
                    TimerFirstRun = false;
                    MdiWasSelected = DTEObj.DisplayMode == EnvDTE.vsDisplay.vsDisplayMDI;
                }
                if ((DTEObj.DisplayMode == EnvDTE.vsDisplay.vsDisplayMDITabs))
                {
                    // The mode changed from MDI to tabs since the last tick. Documents are rebuilt
                    // as tabs and a split is requested. The split itself runs on the next tick,
                    // once the new tabs exist.
                    if ((MdiWasSelected))
                    {
                        MdiWasSelected = false;
                        CloseAllTabGroups();
                        CreateNewTabGroup = true;
                        Tm1.Enabled = true;
                        return;
                    }
                    try
                    {
                        // Splits at most once per request. The outer loop over Documents does not
                        // use item, and it only repeats the scan. MovedWindowTogether stops any
                        // further split after the first .c/.cpp view is found.
                        if ((CreateNewTabGroup))
                        {

                            Wind32Tools.DoAllWork();

                            bool MovedWindowTogether = false;

                            foreach (EnvDTE.Document item in DTEObj.Documents)
                            {
                                for (int Index = 0; Index < Wind32Tools.hFirstDockingViews.Count; Index++)
                                {
                                    IntPtr hwndS = new IntPtr((int)Wind32Tools.hFirstDockingViews[Index]);

                                    int length = Win32Tools.GetWindowTextLength(hwndS);
                                    StringBuilder Caption;
                                    // GetWindowTextLength excludes the terminating null, so the
                                    // buffer gets one extra character. For a caption "main.cpp*",
                                    // the length is 9, the capacity is 10, and 10 is passed as the
                                    // maximum count.
                                    Caption = new System.Text.StringBuilder(length + 1);
                                    Win32Tools.GetWindowText(hwndS, Caption, Caption.Capacity);
                                    string ExtTemp = FilePathUtilities.GetFileExtension(Caption.ToString());
                                    ExtTemp = ExtTemp.ToLower();
                                    // The "*" forms cover captions with a trailing asterisk. A
                                    // view titled "main.cpp*" yields ".cpp*" here and still counts
                                    // as a source file.
                                    if ((ExtTemp == ".cpp" | ExtTemp == ".c" | ExtTemp == ".cpp*" | ExtTemp == ".c*"))
                                    {
                                        if ((!(MovedWindowTogether)))
                                        {
                                            try
                                            {
                                                MovedWindowTogether = true;
                                                Win32Tools.SetFocus((int)Wind32Tools.hFirstDockingViews[Index]);
                                                // Focus is set to the source view first, so
                                                // Window.TileVertically acts on it. This is the step
                                                // the code uses to produce the second tab group.
                                                DTEObj.ExecuteCommand("Window.TileVertically", "");
                                                CreateNewTabGroup = false;
                                            }
                                            catch (Exception Theerr)
                                            {
                                                MessageBox.Show("Could not create new tabGroup because: " + Theerr.Message);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Called again after a possible split, so the hTabWndList count and the
                        // view lists reflect the current layout.
                        Wind32Tools.DoAllWork();

                        //Check if there are two tabGroups
                        bool TwoTabGroups = Wind32Tools.hTabWndList.Count > 1;

                            // Only the change from one group to two is handled here. While two
                            // groups persist, PrevTabGroupState stays 2 and this block is skipped.
                            if ((TwoTabGroups & PrevTabGroupState == 1))
                            {
                                // Set before any document is moved, so an exception later in this
                                // block does not cause the whole rearrangement to repeat on the
                                // next tick.
                                PrevTabGroupState = 2;
                                EnvDTE.Documents Docs;
                                Docs = DTEObj.Documents;

                                ArrayList FirstGroupDocs = new ArrayList();
                                ArrayList Tabs = new ArrayList();

                                bool IsCppOrC = true;
                                int Index = 0;
                                // Gathers the documents whose captions match a tab in the first
                                // group, with or without the "*" suffix. IsCppOrC is tested against
                                // the matched ones only.
                                foreach (EnvDTE.Document doc in Docs)
                                {
                                    Index = 0;
                                    for (Index = 0; Index < Wind32Tools.hFirstDockingViews.Count; Index++)
                                    {
                                        IntPtr hwndS = new IntPtr((int)Wind32Tools.hFirstDockingViews[Index]);

                                        int length = Win32Tools.GetWindowTextLength(hwndS);
                                        StringBuilder Caption;
                                        Caption = new System.Text.StringBuilder(length + 1);
                                        Win32Tools.GetWindowText(hwndS, Caption, Caption.Capacity);
                                        // A caption equals the document name, or that name with
                                        // "*" appended. For example, "util.h" matches both
                                        // "util.h" and "util.h*".
                                        if ((doc.Name == Caption.ToString() | doc.Name + "*" == Caption.ToString()))
                                        {
                                            FirstGroupDocs.Add(doc);
                                            string Ext = FilePathUtilities.GetFileExtension(doc.Name);
                                            Ext = Ext.ToLower();
                                            if ((Ext != ".cpp" & Ext != ".c"))
                                            {
                                                IsCppOrC = false;
                                            }
                                        }
                                    }
                                }
                                // When the first group holds only source files, the only remaining work
                                // is to move headers out of the second group. Closing and reopening a
                                // header makes it open in the focused group.
                                if (IsCppOrC)
                                {
                                    Docs = DTEObj.Documents;
                                    // A snapshot again, because headers are closed inside the
                                    // loop.
                                    foreach (EnvDTE.Document doc in Docs.Cast<EnvDTE.Document>().ToList())
                                    {
                                        Index = 0;
                                        for (Index = 0; Index < Wind32Tools.hSecondDockingViews.Count; Index++)
                                        {
                                            IntPtr hwndS = new IntPtr((int)Wind32Tools.hSecondDockingViews[Index]);

                                            int length = Win32Tools.GetWindowTextLength(hwndS);
                                            StringBuilder Caption;
                                            Caption = new System.Text.StringBuilder(length + 1);
                                            Win32Tools.GetWindowText(hwndS, Caption, Caption.Capacity);
                                            if ((doc.Name == Caption.ToString() | doc.Name + "*" == Caption.ToString()))
                                            {
                                                string Ext = FilePathUtilities.GetFileExtension(doc.Name);
                                                Ext = Ext.ToLower();

                                                // Only .h documents found in the second group are
                                                // moved. Sources and other files stay where they
                                                // are.
                                                if ((Ext == ".h"))
                                                {
                                                    string FN = doc.FullName;
                                                    try
                                                    {
                                                        doc.Close(EnvDTE.vsSaveChanges.vsSaveChangesYes);
                                                        DTEObj.ItemOperations.OpenFile(FN, EnvDTE.Constants.vsViewKindCode);
                                                    }
                                                    catch (Exception Theerr)
                                                    {
                                                        System.Windows.Forms.MessageBox.Show("Unable to move *.h file to first TabGroup beacause: " +  Theerr.Message + "   " + Theerr.StackTrace);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // The finally block would also re-enable the timer. The early
                                    // return skips the source-moving steps below.
                                    Tm1.Enabled = true;
                                    return;
                                }
                                // Ensures headers in the second group are moved only once, right
                                // after the first source file has been reopened.
                                bool Moved = false;
                                //Close all of the cpp
                                for (int Count = 0; Count < FirstGroupDocs.Count; Count++)
                                {
                                    EnvDTE.Document doc = (EnvDTE.Document)FirstGroupDocs[Count];

                                    string Ext = FilePathUtilities.GetFileExtension(doc.Name);
                                    Ext = Ext.ToLower();
                                    // Only .c and .cpp documents from the first group are closed
                                    // and reopened. Other files in that group stay in place.
                                    if ((Ext == ".cpp" | Ext == ".c"))
                                    {
                                        string FN = doc.FullName;
                                        try
                                        {
                                            // Closing with vsSaveChangesYes writes unsaved edits
                                            // to disk before the file is reopened. Moving a
                                            // modified file therefore also saves it.
                                            doc.Close(EnvDTE.vsSaveChanges.vsSaveChangesYes);
                                            DTEObj.ItemOperations.OpenFile(FN, EnvDTE.Constants.vsViewKindCode);

                                            if (!Moved)
                                            {
                                                Moved = true;
                                                // Reads the collection again because the close and
                                                // reopen above changed it.
                                                Docs = DTEObj.Documents;
                                                foreach (EnvDTE.Document item in Docs.Cast<EnvDTE.Document>().ToList())
                                                {
                                                    Index = 0;
                                                    for (Index = 0; Index < Wind32Tools.hSecondDockingViews.Count; Index++)
                                                    {
                                                        IntPtr hwndS = new IntPtr((int)Wind32Tools.hSecondDockingViews[Index]);

                                                        int length = Win32Tools.GetWindowTextLength(hwndS);
                                                        StringBuilder Caption;
                                                        Caption = new System.Text.StringBuilder(length + 1);
                                                        Win32Tools.GetWindowText(hwndS, Caption, Caption.Capacity);
                                                        if ((item.Name == Caption.ToString() | item.Name + "*" == Caption.ToString()))
                                                        {
                                                            Ext = FilePathUtilities.GetFileExtension(item.Name);
                                                            Ext = Ext.ToLower();

                                                            if ((Ext == ".h"))
                                                            {
                                                                FN = item.FullName;
                                                                try
                                                                {
                                                                    item.Close(EnvDTE.vsSaveChanges.vsSaveChangesYes);
                                                                    DTEObj.ItemOperations.OpenFile(FN, EnvDTE.Constants.vsViewKindCode);
                                                                }
                                                                catch (Exception Theerr)
                                                                {
                                                                    MessageBox.Show("Unable to move *.h file to first TabGroup beacause: " + Theerr.Message + "   " + Theerr.StackTrace);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception Theerr)
                                        {
                                            MessageBox.Show("Unable to move to second tab group" + Theerr.Message + "     " + Theerr.StackTrace);
                                        }
                                    }
                                }
                            }
                            else if (!TwoTabGroups)
                            {
                                // Back to a single group, so the next split is treated as a new
                                // transition.
                                PrevTabGroupState = 1;
                            }
                            else if (TwoTabGroups)
                            {
                                PrevTabGroupState = 2;
                            }
                       
                    }
                    catch (Exception Theerr)
                    {
                        // Catches failures anywhere in the tabs-mode work and reports them with
                        // the stack trace. The outer finally block still re-enables the timer.
                        MessageBox.Show(Theerr.Message + "        " + Theerr.StackTrace);
                    }
                }
                else
                {
                        // MDI mode. Tab-group tracking is reset, so returning to tabs starts from
                        // the one-group state.
                        PrevTabGroupState = 1;
                        // The mode changed from tabs to MDI. Every document is rebuilt as an MDI
                        // window, and queued windows wait for the next tick.
                        if (!(MdiWasSelected))
                        {
                            MdiWasSelected = true;
                            CloseAllTabGroups();
                            Tm1.Enabled = true;
                            return;
                        }
                        else
                        {
                            if (MDIDocumentsCreated.Count > 0)
                            {
                                Wind32Tools.DoAllWork();

                                for (int Index = 0; Index < MDIDocumentsCreated.Count; Index++)
                                {
                                    try
                                    {
                                        // Each queued entry is cast back to Window2 and given to
                                        // WindowMove together with the lowercased extension of its
                                        // document. Any failure for a single window is ignored, so
                                        // the rest are still processed.
                                        EnvDTE80.Window2 TheWindow = (EnvDTE80.Window2)MDIDocumentsCreated[Index];

                                        EnvDTE.Document Doc;
                                        Doc = TheWindow.Document;
                                        string Ext = FilePathUtilities.GetFileExtension(Doc.Name);

                                        Ext = Ext.ToLower();
                                        Wind32Tools.WindowMove(TheWindow, Ext);
                                    }
                                    catch
                                    {
                                    }
                                }

                                // The queue is emptied after each pass, including entries whose
                                // move failed, so no window is processed twice.
                                MDIDocumentsCreated.Clear();
                            }
                        }
                }
            }
            catch (Exception Theerr)
            {
                MessageBox.Show("ERROR is:" + Theerr.Message + " at " + Theerr.StackTrace);
            }
            finally
            {
                // Re-enables the timer on every exit, which undoes the disable at the start of the
                // handler.
                Tm1.Enabled = true;
            }
        }

        /// <summary>
        /// Handles a newly created window without moving any documents itself. In tabs mode it
        /// either focuses the group that matches the file type or sets CreateNewTabGroup for the
        /// timer. In MDI mode it queues the window for the next tick. Windows whose Kind is not
        /// "Document" are ignored.
        /// </summary>
        void WindEv_WindowCreated(EnvDTE.Window MyWindow)
        {
            if ((!(_Enabled)))
            {
                return;
            }
            if ((DTEObj.DisplayMode == EnvDTE.vsDisplay.vsDisplayMDITabs))
            {

                if (MyWindow.Kind == "Document")
                {
                    Wind32Tools.DoAllWork();

                    // Treats more than one entry in hTabWndList as two tab groups, the same test
                    // the tick uses.
                    bool TwoTabGroups = Wind32Tools.hTabWndList.Count > 1;

                    string Ext = FilePathUtilities.GetFileExtension(MyWindow.Document.Name);
                    Ext = Ext.ToLower();
                    // With two groups, a header focuses the first tab window and a .c/.cpp file
                    // focuses the second. Files with other extensions leave focus unchanged.
                    if ((TwoTabGroups))
                    {
                        if ((Ext == ".h"))
                        {
                            Win32Tools.SetFocus((int)Wind32Tools.hTabWndList[0]);
                        }
                        else if ((Ext == ".cpp" | Ext == ".c"))
                        {
                            Win32Tools.SetFocus((int)Wind32Tools.hTabWndList[1]);
                        }
                    }
                    else
                    {
                        // Only while a single group is being tracked. After a transition to two
                        // groups, nothing here runs.
                        if ((PrevTabGroupState == 1))
                        {
                            if ((Ext == ".cpp" | Ext == ".c"))
                            {
                                // Stays true when every first-group document matched by caption is
                                // .c/.cpp, and also when none match. In either case no split is
                                // requested.
                                bool IsCppOrC = true;
                                EnvDTE.Documents Docs;
                                Docs = DTEObj.Documents;
                                foreach (EnvDTE.Document doc in Docs)
                                {
                                    int Index = 0;
                                    for (Index = 0; Index < Wind32Tools.hFirstDockingViews.Count; Index++)
                                    {
                                        IntPtr hwndS = new IntPtr((int)Wind32Tools.hFirstDockingViews[Index]);

                                        int length = Win32Tools.GetWindowTextLength(hwndS);
                                        StringBuilder Caption;
                                        Caption = new System.Text.StringBuilder(length + 1);
                                        Win32Tools.GetWindowText(hwndS, Caption, Caption.Capacity);
                                        if ((doc.Name == Caption.ToString() | doc.Name + "*" == Caption.ToString()))
                                        {
                                            Ext = FilePathUtilities.GetFileExtension(doc.Name);
                                            Ext = Ext.ToLower();

                                            if ((Ext != ".cpp" & Ext != ".c"))
                                            {
                                                IsCppOrC = false;
                                            }
                                        }
                                    }
                                }
                                // A split is requested only when a new source file joins a group
                                // that already holds something other than .c/.cpp.
                                if ((IsCppOrC))
                                {
                                    return;
                                }
                                else
                                {
                                    CreateNewTabGroup = true;
                                    return;
                                }
                            }
                        }
                        if ((Ext == ".h"))
                        {
                            if ((PrevTabGroupState == 1))
                            {
                                // Only the first source match sets the request. Any later matches
                                // are skipped.
                                bool SplitRequested = false;
                                Wind32Tools.DoAllWork();

                                EnvDTE.Documents Docs;
                                Docs = DTEObj.Documents;
                                foreach (EnvDTE.Document doc in Docs)
                                {
                                    int Index = 0;
                                    for (Index = 0; Index < Wind32Tools.hFirstDockingViews.Count; Index++)
                                    {
                                        IntPtr hwndS = new IntPtr((int)Wind32Tools.hFirstDockingViews[Index]);

                                        int length = Win32Tools.GetWindowTextLength(hwndS);
                                        StringBuilder Caption;
                                        Caption = new System.Text.StringBuilder(length + 1);
                                        Win32Tools.GetWindowText(hwndS, Caption, Caption.Capacity);
                                        if ((doc.Name == Caption.ToString() | doc.Name + "*" == Caption.ToString()))
                                        {
                                            Ext = FilePathUtilities.GetFileExtension(doc.Name);
                                            Ext = Ext.ToLower();

                                            if ((Ext == ".cpp" | Ext == ".c"))
                                            {
                                                if ((!(SplitRequested)))
                                                {
                                                    try
                                                    {
                                                        CreateNewTabGroup = true;
                                                        SplitRequested = true;
                                                    }
                                                    catch (Exception Theerr)
                                                    {
                                                        MessageBox.Show("Unable to create new tab group, Error is:" + Theerr.Message + " AT " + Theerr.StackTrace);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

            }
            else
            {
                // In MDI mode the window is only queued. The next tick calls DoAllWork and
                // positions it with WindowMove.
                if (MyWindow.Kind == "Document")
                {
                    MDIDocumentsCreated.Add((EnvDTE80.Window2)MyWindow);

                }
            }
        }

        void TextEditorEv_LineChanged(EnvDTE.TextPoint StartPoint, EnvDTE.TextPoint EndPoint, int Hint)
        {

        }

    }
}
