using Obsalin;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

public class PluginTests
{
    // Opens the settings as the working form does, types into boxes, closes with OK or Cancel.
    static string Settings(AppSession session, bool ok, params string[] boxAndText)
    {
        string password = null;
        using (var frm = new FrmMudahMyXSetting(session))
        {
            // Boxes are the dialog's private fields, looked up by their designer names.
            TextBox Box(string name) => (TextBox)frm.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(frm);
            frm.Shown += (s, e) =>
            {
                // Read before any typing, so it shows what the dialog loaded from the session.
                password = Box("Password").Text;
                for (int i = 0; i < boxAndText.Length; i += 2) Box(boxAndText[i]).Text = boxAndText[i + 1];
                ((Button)(ok ? frm.AcceptButton : frm.CancelButton)).PerformClick();
            };
            frm.ShowDialog();
        }
        return password;
    }

    [Fact]
    public void HostLoadsPluginForAccount()
    {
        var plugin = new AppPlugin(new Account { Id = 42, Code = "ACC" }, null);
        Assert.StartsWith("ACC", plugin.Name());
        Assert.EndsWith("42", plugin.Name());
        Assert.Same(plugin.PluginForm(), plugin.FrmPlugin.Parent);
    }

    [Fact]
    public void SettingsOkStoresBoxesAndCancelStoresNone()
    {
        var session = new AppSession("S", "S", new AppSettings());
        var cfg = session.Cfg;
        // x is not a number, so IntervalDetailMax keeps its default.
        Settings(session, true, "Username", "user", "Password", "secret", "IntervalListMin", "3", "IntervalDetailMax", "x", "FilterUrls", "/ad/9");
        Assert.Equal(new[] { "user", "/ad/9" }, new[] { cfg.Username, cfg.FilterUrls });
        Assert.NotEqual("secret", cfg.Password);
        Assert.Equal(new[] { 3, new AppSettings().IntervalDetailMax }, new[] { cfg.IntervalListMin, cfg.IntervalDetailMax });

        // Cancel stores nothing, and reopening shows the stored password as it was typed.
        Assert.Equal("secret", Settings(session, false, "Username", "other"));
        Assert.Equal("user", cfg.Username);
    }

    [Fact]
    public void StartCollectsLeadsFromSite()
    {
        // Binding port 0 picks a free port, which is released at once so the site can take it.
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        var url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
        free.Stop();
        var data = Path.GetTempFileName();
        // Car ads 1-3 are on page 1, 5-6 on page 2; seller 2 has no phone, seller 3 a wrong initial, ad 5 is blocked.
        File.WriteAllText(data, @"{ ads: [ {id:1, title:'Car one', seller:1}, {id:2, title:'Car', seller:2}, {id:3, title:'Car', seller:3},
            {id:4, title:'Bike', seller:1}, {id:5, title:'Car', seller:1}, {id:6, title:'Car', seller:4} ], sellers: [ {id:1, name:'Ali',
            phone:'012-111 1111'}, {id:2}, {id:3, phone:'019-333 3333'}, {id:4, phone:'0124444444'} ], accounts: [ {username:'u', password:'p'} ] }");
        var site = MudahSite.Start(url, data);
        Environment.SetEnvironmentVariable("MUDAH_URL", url);
        var plugin = new AppPlugin(new Account { Id = 1, Code = "RUN" }, null);
        var session = plugin.FrmPlugin.Session;
        session.Cfg = new AppSettings { IsSaveOnlyHasPhone = true, FilterPhoneInitial = "12", FilterUrls = "/ad/5.htm",
            IntervalListMax = 0, IntervalDetailMax = 0, IntervalNextPageMax = 0, IntervalListMin = 0, IntervalDetailMin = 0, IntervalNextPageMin = 0 };
        // Logging in through the dialog stores the password the way Run expects; the site gives
        // phones only to logged-in callers.
        Settings(session, true, "Username", "u", "Password", "p");
        session.SearchKeyword = "car";
        void Run()
        {
            var task = plugin.FrmPlugin.Start();
            while (!task.IsCompleted) Application.DoEvents(); // the message loop, as in the host's window
            task.Wait();
        }
        Run();
        // The query car matches ads 1, 2, 3, 5 and 6, three a page. Ad 2 has no phone and ad 3 has
        // the wrong initial, so both are ignored; ad 5 is blocked, and the empty page 3 ends the
        // run.
        Assert.Equal(new[] { "1", "6" }, session.Results.Select(r => r.Id));
        var lead = session.Results[0];
        Assert.Equal(new[] { "Car one", "Ali", url + "ad/1.htm" }, new[] { lead.Title, lead.Name, lead.Url });
        Assert.EndsWith("121111111", lead.Phone);
        Assert.Equal(new[] { 2, 0, 2 }, new[] { session.JmlInsert, session.JmlUpdate, session.JmlIgnored });
        Assert.False(session.IsProcessing);

        // Results are cleared but ListIds stay, so ad 1 counts as an update, the limit stops the
        // run there, and the ignored count carries over.
        session.TargetLimit = 1;
        Run();
        Assert.Equal(new[] { "1" }, session.Results.Select(r => r.Id));
        Assert.Equal(new[] { 2, 1, 2 }, new[] { session.JmlInsert, session.JmlUpdate, session.JmlIgnored });
        site.Stop();
    }
}
