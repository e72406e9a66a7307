// Stand-in for the expert programs WTE<n>.exe (an owner's expert, started by Expert.Run with
// /entity:<Tool|Part>). Copied as WTE<n>.exe, it shows for two seconds which expert it is and for
// which entity, adds the same line to WTExperts.log beside itself, and exits.
using System;
using System.IO;
using System.Windows.Forms;

static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        string exe = Path.GetFileNameWithoutExtension(Environment.GetCommandLineArgs()[0]);
        string line = exe + " " + string.Join(" ", args);
        File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WTExperts.log"), line + Environment.NewLine);
        var form = new Form { Text = exe, Width = 320, Height = 120, StartPosition = FormStartPosition.CenterScreen };
        form.Controls.Add(new Label { Text = "Expert " + line, Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleCenter });
        var timer = new Timer { Interval = 2000 };
        timer.Tick += (s, e) => form.Close();
        timer.Start();
        Application.Run(form);
    }
}
