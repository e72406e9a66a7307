// Stand-in for the reporting program WT-Reporting.exe (reports in .mrt files), which WTPrint starts through
// WTReportingAppLauncher with
//   /dbpath:"FILE" /id:TABLE /location:root\REPORT /culture:CULTURE /user:USER
// It prints no report: it reads the ids in table TABLE (IDList) of the database FILE (an SQLite file, the
// stand-in of the Jet .mdb) and writes them, one a line after a line naming the report location, to
// TABLE.txt in its own folder.
using System;
using System.Collections.Generic;
using System.IO;
using Mono.Data.Sqlite;

namespace WTReporting
{
	static class Program
	{
		static int Main(string[] args)
		{
			var opts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			foreach (string a in args)
			{
				int i = a.IndexOf(':');
				if (a.StartsWith("/") && i > 1)
					opts[a.Substring(1, i - 1)] = a.Substring(i + 1);
			}
			if (!opts.ContainsKey("dbpath") || !opts.ContainsKey("id"))
			{
				Console.Error.WriteLine("usage: WT-Reporting.exe /dbpath:FILE /id:TABLE [/location:REPORT] [/culture:C] [/user:U]");
				return 1;
			}
			var lines = new List<string> { "location: " + (opts.ContainsKey("location") ? opts["location"] : "") };
			using (var conn = new SqliteConnection("Data Source=" + opts["dbpath"]))
			{
				conn.Open();
				using (var cmd = conn.CreateCommand())
				{
					cmd.CommandText = "SELECT ID FROM [" + opts["id"].Replace("]", "") + "]";
					using (var r = cmd.ExecuteReader())
						while (r.Read())
							lines.Add(Convert.ToString(r[0]));
				}
			}
			File.WriteAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, opts["id"] + ".txt"), lines);
			return 0;
		}
	}
}
