using System;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Threading;
using Company.CodeWinPos;
using VisualStudio;
using Xunit;

namespace CodeWinPos.Tests
{
    /// <summary>
    /// Drives CodeWinPos through the Visual Studio stand-in as a user would, on files in a
    /// temporary folder, and reads the layout that the stand-in shows.
    /// </summary>
    public class CodeWinPosTests
    {
        readonly string Folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        /// <summary>
        /// Runs the typed lines in a newly started IDE, pumping after each so the package's timer
        /// ticks, and returns the layout. The IDE runs on its own thread: the package's timer ends
        /// with it.
        /// </summary>
        string Run(params string[] lines)
        {
            string layout = null;
            Exception error = null;
            var thread = new Thread(() =>
            {
                try
                {
                    MyEvents.Enabled = false;
                    System.Windows.Forms.Application.DoEvents(); // Mono keeps a thread's timers in its message queue, made by the first pump
                    using (var ide = new Ide())
                    {
                        foreach (string line in lines)
                        {
                            string file = line.StartsWith("open ") ? Path.Combine(Folder, line.Substring(5)) : null;
                            if (file != null)
                                File.AppendAllText(file, "");
                            Assert.Equal("", ide.Run(file != null ? "open " + file : line));
                            Ide.Pump(1000);
                        }
                        layout = ide.Show();
                    }
                }
                catch (Exception e)
                {
                    error = e;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
            return layout.Replace(Environment.NewLine, "\n");
        }

        [Fact]
        public void CommandSwitchesTheArrangementOnAndOff()
        {
            Assert.Equal("group 1: a.h a.cpp\n", Run("open a.h", "open a.cpp"));
            Assert.Equal("group 1: a.h\ngroup 2: a.cpp b.cpp c.h\n",
                Run("open a.h", "open a.cpp", "command", "open b.cpp", "command", "open c.h"));
        }

        [Fact]
        public void NewHeaderBesideSourceSplitsHeadersFirst()
        {
            Assert.Equal("group 1: a.h\ngroup 2: a.cpp\n", Run("command", "open a.cpp", "open a.h"));
        }

        [Fact]
        public void WithTwoGroupsNewDocumentGoesToTheGroupOfItsKind()
        {
            Assert.Equal("group 1: a.h b.h\ngroup 2: a.cpp b.c\n",
                Run("command", "open a.h", "open a.cpp", "open b.h", "open b.c"));
        }

        [Fact]
        public void MdiPlacesHeadersLeftAndSourcesRightAndLeavesOthers()
        {
            Assert.Equal("a.h 0,0 500x700\na.cpp 500,0 500x700\nnotes.txt 40,40 400x300\n",
                Run("command", "mode mdi", "open a.h", "open a.cpp", "open notes.txt"));
        }

        [Fact]
        public void ModeChangeSavesAndReopensEveryDocument()
        {
            Assert.Equal("a.h 0,0 500x700\na.cpp 500,0 500x700\n",
                Run("command", "open a.h", "open a.cpp", "edit a.cpp x", "mode mdi"));
            Assert.Equal("x" + Environment.NewLine, File.ReadAllText(Path.Combine(Folder, "a.cpp")));
            Assert.Equal("group 1: a.h\ngroup 2: a.cpp\n", Run("command", "mode mdi", "open a.h", "open a.cpp", "mode tabs"));
        }

        [Fact]
        public void SplitNeedsANonSourceInTheGroupEvenWhenModified()
        {
            Assert.Equal("group 1: a.cpp b.cpp\n", Run("command", "open a.cpp", "open b.cpp"));
            Assert.Equal("group 1: a.h*\ngroup 2: a.cpp\n", Run("command", "open a.h", "edit a.h x", "open a.cpp"));
        }
    }
}
