/*
 * Runs the Console form as the application's main window on an STA thread.
 */
using System;
using System.Windows.Forms;

namespace Process_Viewer
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Application.Run(new Console());
        }
    }
}
