// Stand-in for explorer.exe (the Windows file browser): `explorer.exe FOLDER` opens the folder with
// xdg-open where the machine has it; elsewhere it lists the folder's files in a plain window.
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

static class Explorer
{
    static void Main(string[] args)
    {
        string folder = args.Length > 0 ? string.Join(" ", args) : Environment.CurrentDirectory;
        try
        {
            Process.Start(new ProcessStartInfo("xdg-open", "\"" + folder + "\"") { UseShellExecute = false });
        }
        catch (Win32Exception)
        {
            string[] files = Directory.Exists(folder) ? Directory.GetFileSystemEntries(folder) : new string[0];
            MessageBox.Show(string.Join(Environment.NewLine, Array.ConvertAll(files, Path.GetFileName)), folder);
        }
    }
}
