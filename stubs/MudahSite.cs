/*
 * Stands in for the mudah.my site, which can't be reached from here: list pages, ad pages, the user
 * API (phones for logged-in callers) and the login, served from a JSON file of ads, sellers and accounts.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;

public static class MudahSite
{
    public static HttpListener Start(string prefix, string dataFile)
    {
        var data = JObject.Parse(File.ReadAllText(dataFile));
        var sessions = new HashSet<string>();
        var listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                var ctx = await listener.GetContextAsync();
                lock (sessions) Serve(ctx, data, sessions);
            }
        });
        return listener;
    }

    static void Serve(HttpListenerContext ctx, JObject data, HashSet<string> sessions)
    {
        var req = ctx.Request;
        var path = req.Url.AbsolutePath;
        string body = "";
        var ad = data["ads"].FirstOrDefault(a => path == "/ad/" + a["id"] + ".htm");
        var seller = data["sellers"].FirstOrDefault(s => path == "/api/users/" + s["id"]);
        if (path == "/search")
        {
            int.TryParse(req.QueryString["o"], out var page);
            body = string.Concat(data["ads"].Where(a => ((string)a["title"]).IndexOf(req.QueryString["q"], StringComparison.OrdinalIgnoreCase) >= 0)
                .Skip((page - 1) * 3).Take(3).Select(a => $"<a href=\"/ad/{a["id"]}.htm\">{WebUtility.HtmlEncode((string)a["title"])}</a>"));
        }
        else if (ad != null)
            body = $"<main data-ad=\"{ad["id"]}\" data-seller=\"{ad["seller"]}\"><h1>{WebUtility.HtmlEncode((string)ad["title"])}</h1></main>";
        else if (seller != null)
        {
            var loggedIn = sessions.Contains(req.Cookies["sid"]?.Value ?? "");
            body = new JObject { ["data"] = new JObject { ["id"] = seller["id"], ["name"] = seller["name"], ["phone"] = loggedIn ? seller["phone"] : null } }.ToString();
        }
        else if (path == "/login")
        {
            var login = JObject.Parse(new StreamReader(req.InputStream).ReadToEnd());
            if (data["accounts"].Any(a => JToken.DeepEquals(a["username"], login["username"]) && JToken.DeepEquals(a["password"], login["password"])))
            {
                var sid = Guid.NewGuid().ToString("N");
                sessions.Add(sid);
                ctx.Response.SetCookie(new Cookie("sid", sid, "/"));
            }
            else ctx.Response.StatusCode = 401;
        }
        else ctx.Response.StatusCode = 404;
        var bytes = Encoding.UTF8.GetBytes(body);
        ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
        ctx.Response.Close();
    }
}
