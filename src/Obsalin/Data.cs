/*
 * Plain data holders: an account's code and id, a URL queued for collection, a collected lead, and
 * a timestamped log line. The two ToString overrides give the text the list boxes show, since they
 * are bound without a display member.
 */
using System;

namespace Obsalin
{
    public class Account
    {
        public string Code { get; set; }
        public string Id { get; set; }
    }

    public class LeadTarget
    {
        public string Url { get; set; }
    }

    public class Lead
    {
        public string Url { get; set; }
        public string Title { get; set; }
        public string Phone { get; set; }
        public override string ToString() => Phone + "  " + Title + "  " + Url;
    }

    public class Log
    {
        public DateTime Time { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// HH gives 24-hour time with no date, so lines from different days read alike.
        /// </summary>
        public override string ToString() => Time.ToString("HH:mm:ss") + "  " + Message;
    }

    public class OlxUserData
    {
    }
}
