/*
 * AppSession holds the mutable state of one collection run, and OlxUser wraps a single Data value.
 * The constructor sets every default, so a new session starts with empty lists, zero counters and
 * paging at 1. SetData later swaps in the result and log lists and stamps the time.
 */
using System;
using System.Collections.Generic;

namespace Obsalin
{
    public class AppSession
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public string LastProcess { get; set; }
        public string SearchKeyword { get; set; }
        public string Category { get; set; }
        public int TargetLimit { get; set; }
        public bool IsDebug { get; set; }
        public bool IsLoadImage { get; set; }
        public int Page { get; set; }
        public int ScrollKe { get; set; }
        public bool IsProcessing { get; set; }
        public bool IsStopScroll { get; set; }
        public AppSettings Cfg { get; set; }
        public List<LeadTarget> Targets { get; set; }
        public List<Lead> Results { get; set; }
        public List<Log> Logs { get; set; }
        public List<string> ListIds { get; set; }
        public List<string> ListIdsStr { get; set; }
        public int JmlInsert { get; set; }
        public int JmlUpdate { get; set; }
        public int JmlIgnored { get; set; }
        public DateTime LastUpdate { get; set; }

        /// <summary>
        /// Every list starts empty rather than null, JmlInsert, JmlUpdate and JmlIgnored start at
        /// zero, Page and ScrollKe start at 1, and TargetLimit is 10; cfg is stored as given,
        /// without a null check.
        /// </summary>
        public AppSession(string code, string name, AppSettings cfg)
        {
            Code = code;
            Name = name;
            LastProcess = "";
            SearchKeyword = "";
            Category = "";
            TargetLimit = 10;
            IsDebug = false;
            IsLoadImage = false;
            Page = 1;
            ScrollKe = 1;
            IsProcessing = false;
            IsStopScroll = false;
            Cfg = cfg;
            Targets = new List<LeadTarget>();
            Results = new List<Lead>();
            Logs = new List<Log>();
            ListIds = new List<string>();
            ListIdsStr = new List<string>();
            JmlInsert = 0;
            JmlUpdate = 0;
            JmlIgnored = 0;
            // Both this and SetData use UtcNow, so LastUpdate values stay comparable.
            LastUpdate = DateTime.UtcNow;
        }

        /// <summary>
        /// Assigns the caller's list references, not copies, so later changes to those lists show
        /// in the session, and a null argument leaves Results or Logs null; counters and ListIds
        /// are untouched.
        /// </summary>
        public void SetData(List<Lead> results, List<Log> logs)
        {
            Results = results;
            Logs = logs;
            LastUpdate = DateTime.UtcNow;
        }
    }

    public class OlxUser
    {
        /// <summary>
        /// Stays null until assigned, since the constructor sets nothing.
        /// </summary>
        public OlxUserData Data { get; set; }

        public OlxUser()
        {
        }
    }
}
