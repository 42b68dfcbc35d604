using System;
using System.Windows.Forms;

namespace SP3connector
{
    static class Program
    {
        /// <summary>
        /// Runs the SP6 form as a tray program.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.Run(new SP6());
        }
    }
}
