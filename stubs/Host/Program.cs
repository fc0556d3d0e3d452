/*
 * Stands in for the host program: it loads the plug-in for one account and shows its form.
 */
using System;
using System.Windows.Forms;
using Obsalin;

/// <summary>
/// Embeds the plug-in form, borderless, filling a window below a bar of buttons that call Start,
/// Stop and ResetCount.
/// </summary>
static class Program
{
    [STAThread]
    static void Main()
    {
        var window = new Form { Width = 1100, Height = 700 };
        var plugin = new AppPlugin(new Account { Code = "bakeca", Id = "1" }, window);
        window.Text = plugin.Name();
        FrmTemplate form = plugin.PluginForm();
        form.TopLevel = false;
        form.FormBorderStyle = FormBorderStyle.None;
        form.Dock = DockStyle.Fill;
        var bar = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 36 };
        bar.Controls.Add(Button("Start", () => plugin.Start()));
        bar.Controls.Add(Button("Stop", plugin.Stop));
        bar.Controls.Add(Button("Reset count", plugin.ResetCount));
        window.Controls.Add(form);
        window.Controls.Add(bar);
        form.Show();
        Application.Run(window);
    }

    static Button Button(string text, Action click)
    {
        var button = new Button { Text = text, AutoSize = true };
        button.Click += (s, e) => click();
        return button;
    }
}
