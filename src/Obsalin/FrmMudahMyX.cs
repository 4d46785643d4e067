/*
 * The working form of one account. A run reads the site's list pages for the keyword, each ad's
 * page and its seller, whose phone becomes a lead.
 */
using AngleSharp.Html.Parser;
using Newtonsoft.Json;
using Obsalin.Net;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Obsalin
{
    /// <summary>
    /// Drives one account's scrape: Start resets the session and calls Run, which walks the list
    /// pages and hands each ad link to Collect. Session holds all run state.
    /// </summary>
    public class FrmMudahMyX : Form
    {
        public readonly AppSession Session;
        /// <summary>
        /// Base directory plus Code-Id.json, e.g. Code demo and Id 1 give demo-1.json; the file is
        /// rewritten only when the settings dialog returns OK.
        /// </summary>
        private readonly string CfgFile;
        private readonly BindingSource Leads = new BindingSource();
        private readonly ListBox LogList = new ListBox { Dock = DockStyle.Bottom, Height = 120 };
        private readonly Label Counts = new Label { Dock = DockStyle.Bottom };
        private readonly Random Rnd = new Random();
        private readonly HtmlParser Parser = new HtmlParser();
        /// <summary>
        /// Set on close; it stops Run's loops and keeps AddLog off the disposed list box.
        /// </summary>
        private bool IsClosed;

        public FrmMudahMyX(Account account, dynamic frmMenu)
        {
            CfgFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, account.Code + "-" + account.Id + ".json");
            Session = new AppSession(account.Code, account.Name, File.Exists(CfgFile)
                ? JsonConvert.DeserializeObject<AppSettings>(File.ReadAllText(CfgFile)) : new AppSettings());

            var keyword = new TextBox { Width = 250 };
            // Run reads the keyword for each list page, so edits made during a run change later
            // queries.
            keyword.TextChanged += (s, e) => Session.SearchKeyword = keyword.Text;
            var settings = new Button { Text = "Settings" };
            settings.Click += (s, e) =>
            {
                using (var frm = new FrmMudahMyXSetting(Session))
                    if (frm.ShowDialog() == DialogResult.OK)
                        File.WriteAllText(CfgFile, JsonConvert.SerializeObject(Session.Cfg));
            };
            var top = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32 };
            top.Controls.AddRange(new Control[] { new Label { Text = "Keyword" }, keyword, settings });
            var grid = new DataGridView { Dock = DockStyle.Fill, DataSource = Leads, ReadOnly = true, AllowUserToAddRows = false };
            Controls.AddRange(new Control[] { grid, LogList, Counts, top });
            // Brought to the front so docking lays it out last, filling the space the other docked
            // controls leave.
            grid.BringToFront();
            FormClosed += (s, e) => IsClosed = true;
            ShowData();
        }

        public async Task Start()
        {
            // ListIds and the counters are not cleared, so ads seen in an earlier run count as
            // updates.
            Session.SetData(new List<Lead>(), new List<Log>());
            Session.IsProcessing = true;
            Session.Page = 1;
            LogList.Items.Clear();
            ShowData();
            try
            {
                using (var http = new HttpClient { BaseAddress = new Uri(Environment.GetEnvironmentVariable("MUDAH_URL") ?? "https://www.mudah.my/") })
                    await Run(http, Session.Cfg);
            }
            catch (Exception ex)
            {
                App.Debug(ex.Message, "Error");
                AddLog("Error: " + ex.Message);
            }
            Session.IsProcessing = false;
            AddLog("Done");
        }

        private async Task Run(HttpClient http, AppSettings cfg)
        {
            // A refused login is only logged. After a good one, the default handler's cookie
            // container sends the site's cookie on later requests.
            if (cfg.Username != "")
            {
                // The stored password is decrypted with the key container named by this SERT
                // result.
                var password = cfg.Password == "" ? "" : cfg.Password.DecryptRSA("pw".SERT(1006353081));
                var login = await http.PostAsync("login", new StringContent(JsonConvert.SerializeObject(new { username = cfg.Username, password })));
                if (!login.IsSuccessStatusCode) AddLog("Login refused for " + cfg.Username);
            }
            var blocked = cfg.FilterUrls.Split('\n').Select(l => l.Trim()).Where(l => l != "").ToList();
            // Empty when either marker is missing from the phone format.
            var code = cfg.PhoneFormat.GetBetween("睓".SERT(682719099), "\uE8DC".SERT(2083514613));
            // With no initials, every phone passes the initial check.
            var initials = cfg.FilterPhoneInitial == "" ? new string[0] : cfg.FilterPhoneInitial.Split("䎹".SERT(387793794), StringSplitOptions.None);
            // The loop also ends on a list page that has no ad links.
            while (!IsClosed && Session.Results.Count < Session.TargetLimit)
            {
                await Wait(cfg.IntervalListMin, cfg.IntervalListMax);
                var list = Parser.ParseDocument(await http.GetStringAsync("search?q=" + Uri.EscapeDataString(Session.SearchKeyword) + "&o=" + Session.Page));
                var links = list.QuerySelectorAll("a[href$='.htm']").Select(a => new Uri(http.BaseAddress, a.GetAttribute("href")).ToString()).ToList();
                if (links.Count == 0) break;
                foreach (var url in links.Where(u => !blocked.Any(u.Contains)))
                {
                    // Checked for each ad, so reaching the limit or closing the form stops the run
                    // mid-page.
                    if (IsClosed || Session.Results.Count >= Session.TargetLimit) break;
                    await Wait(cfg.IntervalDetailMin, cfg.IntervalDetailMax);
                    await Collect(http, cfg, url, code, initials);
                }
                await Wait(cfg.IntervalNextPageMin, cfg.IntervalNextPageMax);
                Session.Page++;
            }
        }

        private async Task Collect(HttpClient http, AppSettings cfg, string url, string code, string[] initials)
        {
            var ad = Parser.ParseDocument(await http.GetStringAsync(url)).QuerySelector("[data-ad]");
            var user = JsonConvert.DeserializeObject<MudahMyXUser>(await http.GetStringAsync("api/users/" + ad.GetAttribute("data-seller"))).data;
            // Keeps digits only, e.g. 012-111 1111 gives 0121111111; the leading 0 then becomes
            // the code, leaving the code followed by 121111111.
            var phone = new string((user.phone ?? "").Where(char.IsDigit).ToArray());
            if (phone.StartsWith("0")) phone = code + phone.Substring(1);
            // With no phone, the ad is skipped only when IsSaveOnlyHasPhone is set. With a phone,
            // it is skipped when initials are set and it starts with none of code plus initial,
            // e.g. initial 12 drops a 019 number.
            if (phone == "" ? cfg.IsSaveOnlyHasPhone : initials.Length > 0 && !initials.Any(i => phone.StartsWith(code + i)))
            {
                Session.JmlIgnored++;
                AddLog("Ignored " + url + " " + phone);
                return;
            }
            var id = ad.GetAttribute("data-ad");
            // Every kept ad joins Results; ListIds, which outlives runs, only decides whether it
            // counts as an insert or an update.
            Session.Results.Add(new Lead { Id = id, Title = ad.TextContent, Name = user.name, Phone = phone, Url = url });
            if (Session.ListIds.Contains(id)) Session.JmlUpdate++;
            else
            {
                Session.ListIds.Add(id);
                Session.JmlInsert++;
            }
            AddLog("Lead " + url + " " + phone);
        }

        /// <summary>
        /// Next excludes its upper bound, hence the +1; e.g. 2 and 5 wait 2 to 5 seconds, while 3
        /// and 1 wait exactly 3.
        /// </summary>
        private Task Wait(int min, int max) => Task.Delay(Rnd.Next(min, Math.Max(min, max) + 1) * 1000);

        private void AddLog(string message)
        {
            Session.Logs.Add(new Log { Message = message });
            if (IsClosed) return;
            LogList.Items.Add(message);
            ShowData();
        }

        public void ResetCount()
        {
            Session.JmlInsert = Session.JmlUpdate = Session.JmlIgnored = 0;
            ShowData();
        }

        private void ShowData()
        {
            // Reassigning the source and calling ResetBindings make the grid reread the list,
            // since a List raises no change events.
            Leads.DataSource = Session.Results;
            Leads.ResetBindings(false);
            Counts.Text = $"Inserted: {Session.JmlInsert}  Updated: {Session.JmlUpdate}  Ignored: {Session.JmlIgnored}";
        }
    }
}
