// Stand-in for Visual Studio, the host of CodeWinPos, as far as CodeWinPos reaches it: it loads the
// package as Visual Studio does, serves the DTE members that CodeWinPos calls, keeps the IDE's
// window tree in the user32 stand-in, takes the user's actions as typed lines and prints the layout.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text;
using System.Windows.Forms;
using Company.CodeWinPos;
using EnvDTE;
using EnvDTE80;
using Microsoft.VisualStudio.OLE.Interop;

namespace VisualStudio
{
    /// <summary>Serves an EnvDTE interface by handing each call, by name, to a plain object.</summary>
    class Forward : RealProxy
    {
        readonly object Target;

        Forward(Type type, object target) : base(type) { Target = target; }

        public static T To<T>(object target) { return (T)new Forward(typeof(T), target).GetTransparentProxy(); }

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            try
            {
                object result = Target.GetType().GetMethod(call.MethodName).Invoke(Target, call.Args);
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
            catch (TargetInvocationException e)
            {
                return new ReturnMessage(e.InnerException, call);
            }
        }
    }

    /// <summary>An open document and its window: serves EnvDTE.Document and EnvDTE80.Window2.</summary>
    public class Doc
    {
        readonly Ide Ide;
        public Document Document { get; }
        public Window2 Window { get; }
        public string FullName { get; }
        public string Text;
        public bool Modified;
        public int Hwnd;

        public Doc(Ide ide, string path)
        {
            Ide = ide;
            FullName = Path.GetFullPath(path);
            Text = File.ReadAllText(FullName);
            Document = Forward.To<Document>(this);
            Window = Forward.To<Window2>(this);
        }

        public string Name => Path.GetFileName(FullName);
        public string Caption => Name + (Modified ? "*" : "");
        public string Kind => "Document";

        public void Close(vsSaveChanges save)
        {
            if (Modified && save == vsSaveChanges.vsSaveChangesYes)
                File.WriteAllText(FullName, Text);
            Ide.Remove(this);
        }
    }

    /// <summary>
    /// The IDE: serves DTE2, Documents, Events, WindowEvents and ItemOperations, and keeps the
    /// window tree: the main window and its MDI client, holding one tab group per group, left to
    /// right, in tabbed mode, or one frame per document in MDI mode.
    /// </summary>
    public class Ide : IDisposable
    {
        const string Usage = "commands: open PATH | edit NAME TEXT | command | mode tabs | mode mdi | show | quit\n";

        readonly List<Doc> Docs = new List<Doc>();
        readonly CodeWinPosPackage Package = new CodeWinPosPackage();
        public vsDisplay DisplayMode { get; private set; } = vsDisplay.vsDisplayMDITabs;
        public event _dispWindowEvents_WindowCreatedEventHandler WindowCreated;
        readonly int MainWindow, Mdi;

        [DllImport("user32.dll")]
        static extern int CreateWindowEx(int exStyle, string cls, string text, int style, int x, int y, int width, int height, int parent, int menu, int instance, IntPtr param);
        [DllImport("user32.dll")]
        static extern bool DestroyWindow(int hWnd);
        [DllImport("user32.dll")]
        static extern int SetParent(int hWnd, int parent);
        [DllImport("user32.dll")]
        static extern int GetParent(int hWnd);
        [DllImport("user32.dll")]
        static extern bool SetWindowText(int hWnd, string text);
        [DllImport("user32.dll")]
        static extern int GetFocus();
        [DllImport("user32.dll")]
        static extern bool GetWindowRect(int hWnd, int[] rect);

        /// <summary>Starts the IDE and loads the package, as Visual Studio's SetSite would.</summary>
        public Ide()
        {
            MainWindow = CreateWindowEx(0, Win32Tools.MainWindowClass, "Visual Studio", 0, 0, 0, 1000, 700, 0, 0, 0, IntPtr.Zero);
            Mdi = CreateWindowEx(0, Win32Tools.MdiClientClass, "", 0, 0, 0, 1000, 700, MainWindow, 0, 0, IntPtr.Zero);
            ((IServiceContainer)Package).AddService(typeof(DTE), Forward.To<DTE2>(this));
            typeof(Microsoft.VisualStudio.Shell.Package).GetMethod("Initialize", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Package, null);
        }

        public void Dispose() { DestroyWindow(MainWindow); }

        public Documents Documents => Forward.To<Documents>(this);
        public Events Events => Forward.To<Events>(this);
        public ItemOperations ItemOperations => Forward.To<ItemOperations>(this);
        public WindowEvents get_WindowEvents(Window filter) { return Forward.To<WindowEvents>(this); }

        /// <summary>Documents: walks the live list by index, so a document closed on the way shifts the next one past it.</summary>
        public IEnumerator GetEnumerator() { for (int i = 0; i < Docs.Count; i++) yield return Docs[i].Document; }

        public Window OpenFile(string path, string kind)
        {
            Doc doc = Docs.Find(d => d.FullName == Path.GetFullPath(path));
            if (doc == null)
            {
                doc = new Doc(this, path);
                Docs.Add(doc);
                WindowCreated?.Invoke(doc.Window);
                doc.Hwnd = CreateWindowEx(0, Win32Tools.DockingViewClass, doc.Caption, 0, 0, 0, 0, 0, 0, 0, 0, IntPtr.Zero);
                Place(doc.Hwnd, Docs.Count - 1);
            }
            Win32Tools.SetFocus(doc.Hwnd);
            return doc.Window;
        }

        /// <summary>
        /// In tabbed mode puts a window into the tab group that holds the focus (the first group
        /// when none does, a new one when there is none); in MDI mode makes it a frame of the MDI
        /// client at a cascade position.
        /// </summary>
        void Place(int hWnd, int index)
        {
            int parent = Mdi;
            if (DisplayMode == vsDisplay.vsDisplayMDITabs)
            {
                ArrayList groups = Children(Mdi, Win32Tools.TabGroupClass);
                int focus = GetFocus();
                parent = groups.Contains(focus) ? focus : groups.Contains(GetParent(focus)) ? GetParent(focus)
                    : groups.Count > 0 ? (int)groups[0] : NewGroup();
            }
            SetParent(hWnd, parent);
            Win32Tools.MoveWindow(hWnd, index % 10 * 20, index % 10 * 20, 400, 300, true);
        }

        int NewGroup() { return CreateWindowEx(0, Win32Tools.TabGroupClass, "", 0, 0, 0, 0, 0, Mdi, 0, 0, IntPtr.Zero); }

        static ArrayList Children(int parent, string cls)
        {
            var list = new ArrayList();
            Win32Tools.AddChildren(list, parent, cls);
            return list;
        }

        void DropIfEmpty(int group)
        {
            if (group != Mdi && Children(group, null).Count == 0)
                DestroyWindow(group);
        }

        public void Remove(Doc doc)
        {
            Docs.Remove(doc);
            int group = GetParent(doc.Hwnd);
            DestroyWindow(doc.Hwnd);
            DropIfEmpty(group);
        }

        /// <summary>Window.TileVertically moves the focused tab into a new group to the right.</summary>
        public void ExecuteCommand(string name, string args)
        {
            if (name != "Window.TileVertically")
                throw new COMException("Command \"" + name + "\" is not valid.");
            int view = GetFocus(), group = GetParent(view);
            if (DisplayMode != vsDisplay.vsDisplayMDITabs || !Docs.Exists(d => d.Hwnd == view))
                return;
            SetParent(view, NewGroup());
            DropIfEmpty(group);
        }

        /// <summary>Switches the display mode as the Options dialog does, carrying the windows over.</summary>
        public void SetMode(vsDisplay mode)
        {
            if (mode == DisplayMode)
                return;
            DisplayMode = mode;
            ArrayList oldGroups = Children(Mdi, Win32Tools.TabGroupClass);
            for (int i = 0; i < Docs.Count; i++)
                Place(Docs[i].Hwnd, i);
            foreach (int group in oldGroups)
                DestroyWindow(group);
        }

        public void Edit(string name, string text)
        {
            Doc doc = Docs.Find(d => d.Name == name) ?? throw new ArgumentException("No open document " + name);
            doc.Text += text + Environment.NewLine;
            doc.Modified = true;
            SetWindowText(doc.Hwnd, doc.Caption);
        }

        /// <summary>The menu click, as Visual Studio sends it to the package.</summary>
        public void Click()
        {
            Guid cmdSet = GuidList.guidCodeWinPosCmdSet;
            ((IOleCommandTarget)Package).Exec(ref cmdSet, PkgCmdIDList.cmdidCodeWinPos, 0, IntPtr.Zero, IntPtr.Zero);
        }

        /// <summary>Each tab group's captions in order, or each MDI frame's caption and rectangle.</summary>
        public string Show()
        {
            var text = new StringBuilder();
            int number = 1;
            foreach (int group in Children(Mdi, Win32Tools.TabGroupClass))
                text.AppendLine("group " + number++ + ": " + string.Join(" ", Children(group, null).Cast<int>().Select(Caption)));
            foreach (int frame in Children(Mdi, Win32Tools.DockingViewClass))
            {
                int[] r = new int[4];
                GetWindowRect(frame, r);
                text.AppendLine(Caption(frame) + " " + r[0] + "," + r[1] + " " + (r[2] - r[0]) + "x" + (r[3] - r[1]));
            }
            return text.ToString();
        }

        static string Caption(int hWnd)
        {
            var text = new StringBuilder(Win32Tools.GetWindowTextLength(new IntPtr(hWnd)) + 1);
            Win32Tools.GetWindowText(new IntPtr(hWnd), text, text.Capacity);
            return text.ToString();
        }

        /// <summary>Runs the message loop, so the package's timer ticks.</summary>
        public static void Pump(int milliseconds)
        {
            for (DateTime end = DateTime.Now.AddMilliseconds(milliseconds); DateTime.Now < end; System.Threading.Thread.Sleep(10))
                Application.DoEvents();
        }

        public string Run(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 2);
            string rest = words.Length > 1 ? words[1] : "";
            try
            {
                switch (words[0])
                {
                    case "open": OpenFile(rest, EnvDTE.Constants.vsViewKindCode); return "";
                    case "edit": string[] edit = rest.Split(new[] { ' ' }, 2); Edit(edit[0], edit.Length > 1 ? edit[1] : ""); return "";
                    case "command": Click(); return "";
                    case "mode" when rest == "tabs": SetMode(vsDisplay.vsDisplayMDITabs); return "";
                    case "mode" when rest == "mdi": SetMode(vsDisplay.vsDisplayMDI); return "";
                    case "show": return Show();
                }
            }
            catch (Exception e)
            {
                return e.Message + Environment.NewLine;
            }
            return Usage;
        }

        [STAThread]
        static void Main()
        {
            using (var ide = new Ide())
            {
                Console.Write(Usage);
                for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit"; Pump(1000))
                    Console.Write(ide.Run(line));
            }
        }
    }
}
