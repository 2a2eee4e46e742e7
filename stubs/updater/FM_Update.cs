// Stand-in for the updater, a separate program that is not available here. It says what it
// is and shows the arguments the program started it with.
using System;
using System.Windows.Forms;

internal static class FM_Update
{
    [STAThread]
    private static void Main(string[] args)
    {
        MessageBox.Show("Updater stand-in: the real updater is a separate program and is not installed here.\n" +
                        "Arguments: " + string.Join(" ", args), "FM_Update");
    }
}
