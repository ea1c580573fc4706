/*
 * Enables visual styles and GDI text rendering, and must run before any window exists.
 */
using System.Windows.Forms;

namespace SMSLiteLauncher
{
    internal static class ApplicationConfiguration
    {
        public static void Initialize()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
        }
    }
}
