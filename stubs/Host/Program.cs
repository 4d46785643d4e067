/*
 * Stands in for the host program: a menu window that loads the plug-in for one account. When
 * MUDAH_URL points at this machine, it first starts the site's stand-in there.
 */
using System;
using System.Windows.Forms;

namespace Obsalin
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            var url = Environment.GetEnvironmentVariable("MUDAH_URL");
            if (url != null && new Uri(url).IsLoopback)
                MudahSite.Start(url, args.Length > 0 ? args[0] : "stubs/mudah.json");
            var menu = new Form { ClientSize = new System.Drawing.Size(900, 600) };
            var plugin = new AppPlugin(new Account { Id = 1, Code = "demo", Name = "Demo" }, menu);
            menu.Text = plugin.Name();
            var form = plugin.PluginForm();
            var bar = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32 };
            bar.Controls.AddRange(new[] { new Button { Text = "Start" }, new Button { Text = "Stop" }, new Button { Text = "Reset count" } });
            bar.Controls[0].Click += (s, e) => plugin.Start();
            bar.Controls[1].Click += (s, e) => plugin.Stop();
            bar.Controls[2].Click += (s, e) => plugin.ResetCount();
            menu.Controls.Add(bar);
            FrmTemplate.Embed(menu, form);
            form.BringToFront();
            Application.Run(menu);
        }
    }
}
