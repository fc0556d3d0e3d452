/*
 * The working form of one account: its settings, and a collection run on a background thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace Obsalin
{
    public class FrmBakecaIt : Form
    {
        private static readonly Regex AdLink = new Regex("<a class=\"ad\" href=\"([^\"]+)\"");
        private static readonly Regex NextLink = new Regex("<a class=\"next\" href=\"([^\"]+)\"");
        private static readonly Regex Title = new Regex("<h1>([^<]*)</h1>");
        private static readonly Regex Phone = new Regex("href=\"tel:([^\"]+)\"");

        public readonly AppSession Session;

        private readonly string settingsFile;
        private readonly Random random = new Random();
        private readonly Label lblStatus = new Label { Dock = DockStyle.Top };
        private readonly ListBox lstResults = new ListBox { Dock = DockStyle.Fill };
        private readonly ListBox lstLogs = new ListBox { Dock = DockStyle.Bottom, Height = 150 };

        public FrmBakecaIt(Account account, dynamic frmMenu)
        {
            // The settings file is per account and sits beside the executable, named Code-Id.json;
            // code "test" with id "42" gives "test-42.json".
            settingsFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, account.Code + "-" + account.Id + ".json");
            AppSettings cfg = File.Exists(settingsFile) ? JsonConvert.DeserializeObject<AppSettings>(File.ReadAllText(settingsFile)) : new AppSettings();
            Session = new AppSession(account.Code, account.Id, cfg);
            Controls.Add(lstResults);
            Controls.Add(lstLogs);
            Controls.Add(lblStatus);
            // The grid edits the cfg object handed to the session, and Start writes Session.Cfg to
            // disk before each run.
            Controls.Add(new PropertyGrid { Dock = DockStyle.Left, Width = 320, SelectedObject = cfg });
            // The UI timer calls ShowRun every 500 ms to copy worker progress onto the controls,
            // and it is disposed with the form.
            var timer = new System.Windows.Forms.Timer { Interval = 500, Enabled = true };
            timer.Tick += ShowRun;
            Disposed += (s, e) => timer.Dispose();
        }

        public void Start()
        {
            // A run already in progress makes Start do nothing.
            if (Session.IsProcessing)
                return;
            // The settings are saved before the run, so a later form for the same Code and Id
            // loads them.
            File.WriteAllText(settingsFile, JsonConvert.SerializeObject(Session.Cfg, Formatting.Indented));
            Session.IsProcessing = true;
            // A background thread does not keep the process alive once the window closes.
            new Thread(Run) { IsBackground = true }.Start();
        }

        public void ResetCount()
        {
            // Only the counters are zeroed, and ListIds is untouched, so a URL seen before a reset
            // still counts as an update afterwards.
            Session.JmlInsert = 0;
            Session.JmlUpdate = 0;
            Session.JmlIgnored = 0;
        }

        private void Run()
        {
            AppSettings cfg = Session.Cfg;
            lock (Session)
            {
                // The fresh lists are swapped in under the lock, so ShowRun never copies a list
                // that is being replaced.
                Session.SetData(new List<Lead>(), new List<Log>());
                Session.Targets.Clear();
            }
            try
            {
                // Start URLs are split on CR, LF or ';' with empty pieces dropped, so "a;b\r\nc"
                // gives three. Each start URL is followed through its next links until a page has
                // none.
                foreach (string url in cfg.FilterUrls.Split(new[] { '\r', '\n', ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    Wait(cfg.IntervalListMin, cfg.IntervalListMax);
                    Session.Page = 1;
                    string page = url.Trim();
                    // IsDisposed is checked once per page and once per ad, so a sleep or download
                    // already under way finishes before a closed form stops the loop.
                    while (!IsDisposed)
                    {
                        string html = LoadPage(page);
                        foreach (Match ad in AdLink.Matches(html))
                        {
                            if (IsDisposed)
                                return;
                            // Relative hrefs are resolved against the current page, so "ad2.html"
                            // on ".../site/index.html" becomes ".../site/ad2.html".
                            var target = new LeadTarget { Url = new Uri(new Uri(page), ad.Groups[1].Value).AbsoluteUri };
                            lock (Session)
                                Session.Targets.Add(target);
                            Wait(cfg.IntervalDetailMin, cfg.IntervalDetailMax);
                            Collect(target, LoadPage(target.Url));
                        }
                        // The next link is read from the listing only after every ad on it is
                        // collected.
                        Match next = NextLink.Match(html);
                        if (!next.Success)
                            break;
                        Wait(cfg.IntervalNextPageMin, cfg.IntervalNextPageMax);
                        page = new Uri(new Uri(page), next.Groups[1].Value).AbsoluteUri;
                        Session.Page++;
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception, such as a failed download, a bad URI or a bad phone format, ends
                // the whole run, including the start URLs not yet visited; only its message is
                // logged.
                AddLog("Error: " + e.Message);
            }
            finally
            {
                // This also runs on the early return taken when the form is disposed.
                Session.IsProcessing = false;
            }
        }

        private void Collect(LeadTarget target, string html)
        {
            AppSettings cfg = Session.Cfg;
            Match tel = Phone.Match(html);
            // Only digits are kept, so "tel:333-111 2222" becomes "3331112222".
            string phone = tel.Success ? Regex.Replace(tel.Groups[1].Value, "[^0-9]", "") : null;
            string[] initials = cfg.FilterPhoneInitial.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            // With no phone, the ad is ignored only if IsSaveOnlyHasPhone is set. With a phone, it
            // is ignored when prefixes are given and none match: filter "3;8" drops "065551234",
            // and an empty filter keeps every phone.
            if (phone == null ? cfg.IsSaveOnlyHasPhone : initials.Length > 0 && !initials.Any(i => phone.StartsWith(i.Trim())))
            {
                Session.JmlIgnored++;
                AddLog("Ignored " + target.Url);
                return;
            }
            if (phone != null && !string.IsNullOrEmpty(cfg.PhoneFormat))
                phone = string.Format(cfg.PhoneFormat, phone);
            lock (Session)
            {
                // URLs are the identity key: a URL seen before counts as an update, yet another
                // Lead is still appended.
                if (Session.ListIds.Contains(target.Url))
                    Session.JmlUpdate++;
                else
                {
                    Session.ListIds.Add(target.Url);
                    Session.JmlInsert++;
                }
                // A page without an h1 gives an empty title, because a failed match's group value
                // is "".
                Session.Results.Add(new Lead { Url = target.Url, Title = Title.Match(html).Groups[1].Value.Trim(), Phone = phone });
            }
            AddLog("Kept " + target.Url);
        }

        private string LoadPage(string url)
        {
            // LastProcess is set before the download, so the status line shows the URL in
            // progress.
            Session.LastProcess = url;
            using (var client = new WebClient { Encoding = Encoding.UTF8 })
            {
                // A failed download throws here, ending the run through Run's catch. WebClient
                // also reads file URIs.
                string html = client.DownloadString(url);
                AddLog("Loaded " + url);
                return html;
            }
        }

        private void Wait(int min, int max)
        {
            // Random.Next excludes its upper bound, hence max + 1: min 2 and max 5 sleep 2 to 5
            // whole seconds, and max below min throws.
            Thread.Sleep(random.Next(min, max + 1) * 1000);
        }

        private void AddLog(string message)
        {
            lock (Session)
                Session.Logs.Add(new Log { Time = DateTime.Now, Message = message });
        }

        private void ShowRun(object sender, EventArgs e)
        {
            // The counters are read without the lock and so may lag by a tick.
            lblStatus.Text = string.Format("Inserted {0}  Updated {1}  Ignored {2}  Page {3}  {4}", Session.JmlInsert, Session.JmlUpdate, Session.JmlIgnored, Session.Page, Session.LastProcess);
            lock (Session)
            {
                // The controls are rebound to an array copy only when the count changes, so the
                // worker can keep adding to the live list.
                if (lstResults.Items.Count != Session.Results.Count)
                    lstResults.DataSource = Session.Results.ToArray();
                if (lstLogs.Items.Count != Session.Logs.Count)
                    lstLogs.DataSource = Session.Logs.ToArray();
            }
        }
    }
}
