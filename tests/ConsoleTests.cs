using System;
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
                Application.Idle -= idle;
                shown = Application.OpenForms[0];
                shown.Close();
            };
            Application.Idle += idle;
            typeof(Console).Assembly.EntryPoint.Invoke(null, null);
            Assert.IsType<Console>(shown);
            Assert.Equal("Коммандная  строка", shown.Text);
            Assert.Equal(16, shown.Icon.Width);
        }

        [Fact]
        public void ResizingLaysOutTheTextBoxAgainstTheNewSize()
        {
            using (Console console = new Console())
            {
                console.Show();
                console.ClientSize = new System.Drawing.Size(1071, 597);
                Assert.Equal(console.ClientSize, console.Controls[0].Size);
            }
        }
    }
}
