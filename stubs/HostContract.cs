/*
 * Stands in for the host program's contract, which is not to be had: the plug-in interface, the
 * account, the template form, App, label texts (CT), leads and logs.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Obsalin
{
    public interface IPlugin2
    {
        String Name();
        FrmTemplate PluginForm();
        Task Start();
        void Stop();
        void ResetCount();
    }

    public class Account
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }

    public class FrmTemplate : Form
    {
        public FrmTemplate(Account account, dynamic frmMenu, Form plugin)
        {
            Embed(this, plugin);
        }

        // Shows a form borderless inside a parent, filling it.
        public static void Embed(Control parent, Form form)
        {
            form.TopLevel = false;
            form.FormBorderStyle = FormBorderStyle.None;
            form.Dock = DockStyle.Fill;
            parent.Controls.Add(form);
            form.Show();
        }
    }

    public static class App
    {
        public static List<Form> TranslateForms = new List<Form>();

        public static void Debug(string message, string type) => Console.WriteLine(type + ": " + message);
    }

    public class CT : Sunny.UI.BaseConfig<CT>
    {
        public string Options = "Options", Filters = "Filters", Login = "Login", Username = "Username",
            Password = "Password", IsSaveOnlyHasPhone = "Save only sellers with a phone", Interval = "Intervals",
            GetList = "List page", NextPage = "Next page", GetDetail = "Ad page", Seconds = "seconds",
            FilterBlockedUrls = "Blocked URLs, one a line", ResetDefault = "Reset default", PhoneInitial = "phones kept";
    }

    public class Lead
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string Name { get; set; }
        public string Phone { get; set; }
        public string Url { get; set; }
    }

    public class LeadTarget { }

    public class Log
    {
        public string Message;
    }
}
