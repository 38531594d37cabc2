/*
 * Tests the Console form end to end: startup through the assembly entry point, running commands on
 * Enter, and resize layout. Keys are simulated by calling the protected OnKeyUp through
 * reflection, so no focus or real input is needed.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace Process_Viewer.Tests
{
    public class ConsoleTests
    {
        [Fact]
        public void StartOpensTheConsoleWithItsTitleAndIcon()
        {
            Form shown = null;
            EventHandler idle = null;
            idle = (sender, e) =>
            {
                // Unsubscribes first so the handler runs once; closing the only open form ends
                // Application.Run, so Main returns.
                Application.Idle -= idle;
                shown = Application.OpenForms[0];
                shown.Close();
            };
            Application.Idle += idle;
            // Runs Main synchronously; it blocks until the idle handler closes the form.
            typeof(Console).Assembly.EntryPoint.Invoke(null, null);
            Assert.IsType<Console>(shown);
            Assert.Equal("Коммандная  строка", shown.Text);
            Assert.Equal(16, shown.Icon.Width);
        }

        [Fact]
        public void EnterRunsTheLastLineAndShowsItsOutputOrError()
        {
            using (Console console = new Console())
            {
                RichTextBox box = (RichTextBox)console.Controls[0];
                box.Text = "echo привет\n";
                PressKey(box, Keys.Return);
                Assert.Equal("Команда: echo привет\nпривет\n", box.Text);
                box.AppendText("ls /nope\n");
                PressKey(box, Keys.Return);
                Assert.StartsWith("Команда: ls /nope\nОшибка: ls: ", box.Text);
                Assert.Contains("'/nope'", box.Text);
                box.Text = "seq 20000 >&2\n";
                // Floods stderr with 20000 lines; the 60-second bound turns a hang into a failure
                // instead of a stuck run.
                Assert.True(Task.Run(() => PressKey(box, Keys.Return)).Wait(TimeSpan.FromSeconds(60)));
                Assert.EndsWith("\n19999\n20000\n\n", box.Text);
                box.Text = "echo x";
                // A key other than Return must leave the text unchanged.
                PressKey(box, Keys.A);
                Assert.Equal("echo x", box.Text);
            }
        }

        [Fact]
        public void ResizingLaysOutTheTextBoxAgainstTheNewSize()
        {
            using (Console console = new Console())
            {
                // Shown so the handle exists and resizing triggers layout.
                console.Show();
                console.ClientSize = new System.Drawing.Size(1071, 597);
                Assert.Equal(console.ClientSize, console.Controls[0].Size);
            }
        }

        private static void PressKey(Control control, Keys key)
        {
            typeof(Control).GetMethod("OnKeyUp", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(control, new object[] { new KeyEventArgs(key) });
        }
    }
}
