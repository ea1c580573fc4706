/*
 * Entry point: applies the default WinForms settings on an STA thread, then runs a new SMS_Lİte
 * form until it closes.
 */
using System;
using System.Windows.Forms;

namespace SMSLiteLauncher
{
    internal static class Program
    {
        [STAThread]
        static void Main()
        {
            ApplicationConfiguration.Initialize();
            Application.Run(new SMS_Lİte());
        }
    }
}
