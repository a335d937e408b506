/*
 * Enables visual styles, then runs ParentFormBase, given an InitializeCommand, as the main window.
 */
using System;
using System.Windows.Forms;

namespace GraphLib
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new ParentFormBase(new InitializeCommand()));
        }
    }
}
