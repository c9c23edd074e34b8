/*
 * Starts the editor's Windows Forms UI with visual styles, and exposes internal members to the
 * test assembly.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

[assembly: InternalsVisibleTo("Quarizo.Tests")]

namespace IndicatorEditor
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // Must run before any window is created, or it throws InvalidOperationException.
            Application.SetCompatibleTextRenderingDefault(false);
            // Blocks until MainForm closes.
            Application.Run(new MainForm());
        }
    }
}
