/*
 * Starts the app: enables visual styles, then runs frm_main until it closes.
 */
using System;
using System.Windows.Forms;

namespace DemoCalculatorTest
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new frm_main());
        }
    }
}
