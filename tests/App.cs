using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using DemoCalculatorTest;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts frm_main as the program does, in a folder of its own (run.sh sets up the browser engine stand-in
// and the portal replacement); clicks its buttons by name and closes the dialogs they open.
public class App : IDisposable
{
    public readonly frm_main Form;
    public readonly string Folder;

    // files: name and text of each file to put into the folder before the start
    public App(params string[] files)
    {
        Folder = Path.Combine(Path.GetTempPath(), "edi-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Folder);
        // Arguments come in name/text pairs; an unpaired last name is ignored.
        for (int i = 0; i + 1 < files.Length; i += 2)
            File.WriteAllText(Path.Combine(Folder, files[i]), files[i + 1], files[i].EndsWith(".xml") ? Encoding.UTF8 : Encoding.Default);
        // frm_main finds and writes its files in the current directory, so this must come before
        // the form is created.
        Environment.CurrentDirectory = Folder;
        Form = new frm_main();
        Form.Show();
        Application.DoEvents();
    }

    public Control this[string name] => Form.Controls[name];
    public HtmlDocument Page => ((WebBrowser)this["webBrowser"]).Document;
    public string Value(string id) => Page.GetElementById(id).GetAttribute("value");

    // Clicks a button; returns the text of each dialog that it opened, which is closed at once.
    public List<string> Click(string button)
    {
        List<string> seen = new List<string>();
        // PerformClick blocks while a modal dialog runs its own message loop; this timer still
        // ticks inside that loop and closes the dialog.
        Timer timer = new Timer { Interval = 20 };
        timer.Tick += (s, e) =>
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
            {
                // Dialogs without a msgbox_text field, such as the file dialog, are recorded by
                // their title.
                FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                seen.Add(text == null ? f.Text : (string)text.GetValue(f));
                f.Close();
            }
        };
        timer.Start();
        ((Button)this[button]).PerformClick();
        timer.Dispose();
        Application.DoEvents();
        return seen;
    }

    public void Dispose()
    {
        if (!Form.IsDisposed)
            Form.Close();
        Application.DoEvents();
        Environment.CurrentDirectory = Path.GetTempPath();
        Directory.Delete(Folder, true);
    }
}
