// Stand-in for the vendor's shape program (the shape module the NX interface starts as WTShape.exe).
// WTShape (/T toolNr | /L toolListNr | /M machineNr) /DXF /P folder [/SHOWPROGRESS] [/ITF] [/CAMID id]
// draws each tool of the tool, tool list or machine into <folder>/<Nr>.dxf from the tool's stored
// dimensions in the LanriNor database (the SQLite file that stands in for the Jet .mdb, named by the
// environment variable LANRINOR_DB, which the interface sets): a half outline along -X from the tip at the
// origin, the cutter (DMC, CLength, tip angle CArc or corner radius CRadius) on layer CUT, the shank up to the
// tool's length on SHANK and the holder (its adapter part's DMC and Length) on NOCUT; a size that is not stored
// is not drawn. Tools with no diameter (turning tools) or no length are not drawn. A tool of the CAMID whose shape was transferred (table CAMTools) is drawn only
// with /ITF or when its file is missing; a user model is never drawn.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using Mono.Data.Sqlite;

namespace WTShape
{
	static class Program
	{
		/// <summary>A line (p1 to p2) or a counter-clockwise arc (centre c, radius r, angles in degrees).</summary>
		class Segment
		{
			public string Layer;
			public double X1, Y1, X2, Y2, Cx, Cy, R, Start, End;
			public bool IsArc;
		}

		static int Main(string[] args)
		{
			string select = null, folder = ".";
			long id = 0;
			int camId = 0;
			bool ignoreTransferred = false;
			for (int i = 0; i < args.Length; i++)
			{
				switch (args[i].ToUpperInvariant())
				{
					case "/T": select = "SELECT Nr FROM Tools WHERE Nr = @Id"; id = long.Parse(args[++i]); break;
					case "/L": select = "SELECT ToolNr FROM ToolList WHERE ToolListNr = @Id ORDER BY Pos"; id = long.Parse(args[++i]); break;
					case "/M": select = "SELECT Nr FROM Tools WHERE MachineNr = @Id ORDER BY Nr"; id = long.Parse(args[++i]); break;
					case "/DXF": break;
					case "/P": folder = args[++i]; break;
					case "/ITF": ignoreTransferred = true; break;
					case "/CAMID": camId = int.Parse(args[++i]); break;
					case "/SHOWPROGRESS": break;
					default: Console.Error.WriteLine("Unknown argument " + args[i]); return 1;
				}
			}
			string db = Environment.GetEnvironmentVariable("LANRINOR_DB");
			if (select == null || string.IsNullOrEmpty(db))
			{
				Console.Error.WriteLine("Usage: WTShape (/T n | /L n | /M n) /DXF /P folder [/SHOWPROGRESS] [/ITF] [/CAMID id], database in LANRINOR_DB");
				return 1;
			}
			using (var conn = new SqliteConnection("Data Source=" + db))
			{
				conn.Open();
				var tools = new List<long>();
				foreach (DataRow r in Query(conn, select, id).Rows)
					tools.Add(Convert.ToInt64(r[0]));
				for (int n = 0; n < tools.Count; n++)
				{
					string file = Path.Combine(folder, tools[n] + ".dxf");
					DataTable cam = Query(conn, "SELECT Transferred, UserModel FROM CAMTools WHERE ToolNr = @Id AND CamID = @CamId", tools[n], new SqliteParameter("@CamId", camId));
					bool transferred = Num(cam, "Transferred") != 0;
					bool userModel = Num(cam, "UserModel") != 0;
					if (!userModel && (ignoreTransferred || !transferred || !File.Exists(file)))
					{
						List<Segment> outline = Outline(conn, tools[n]);
						if (outline != null)
							File.WriteAllText(file, Dxf(outline));
					}
					Console.WriteLine("{0}%", (n + 1) * 100 / tools.Count);
				}
			}
			return 0;
		}

		static DataTable Query(SqliteConnection conn, string sql, long id, params SqliteParameter[] more)
		{
			using (var cmd = new SqliteCommand(sql, conn))
			{
				cmd.Parameters.Add(new SqliteParameter("@Id", id));
				cmd.Parameters.AddRange(more);
				var table = new DataTable();
				using (var reader = cmd.ExecuteReader())
					table.Load(reader);
				return table;
			}
		}

		static double Num(DataTable t, string column)
		{
			return t.Rows.Count == 0 || t.Rows[0][column] is DBNull ? 0 : Convert.ToDouble(t.Rows[0][column]);
		}

		/// <summary>The tool's half outline; null when the tool has no diameter or no length.</summary>
		static List<Segment> Outline(SqliteConnection conn, long toolNr)
		{
			DataTable tool = Query(conn, "SELECT DMC, CLength, Length, CRadius, CArc FROM Tools WHERE Nr = @Id", toolNr);
			DataTable holder = Query(conn, "SELECT Parts.DMC, Parts.Length FROM Parts INNER JOIN ToolParts ON Parts.ID = ToolParts.PartID " +
				"WHERE ToolParts.ToolNr = @Id AND Parts.Adapter <> 0 ORDER BY ToolParts.Pos", toolNr);
			double r = Num(tool, "DMC") / 2, length = Num(tool, "Length"), cutLength = Num(tool, "CLength");
			double corner = Math.Min(Num(tool, "CRadius"), r), tipAngle = Num(tool, "CArc");
			if (length <= 0) length = cutLength;
			if (r <= 0 || length <= 0)
				return null;
			if (cutLength <= 0 || cutLength > length) cutLength = length;
			double holderR = Num(holder, "DMC") / 2, holderLength = Num(holder, "Length");

			var s = new List<Segment>();
			double tipLength = 0;
			if (tipAngle > 0 && tipAngle < 180)
			{
				tipLength = r / Math.Tan(tipAngle / 2 * Math.PI / 180);
				s.Add(Line("CUT", 0, 0, -tipLength, r));
			}
			else if (corner > 0)
			{
				if (corner < r) s.Add(Line("CUT", 0, 0, 0, r - corner));
				s.Add(new Segment { Layer = "CUT", IsArc = true, Cx = -corner, Cy = r - corner, R = corner, Start = 0, End = 90, X1 = 0, Y1 = r - corner, X2 = -corner, Y2 = r });
				tipLength = corner;
			}
			else
				s.Add(Line("CUT", 0, 0, 0, r));
			s.Add(Line("CUT", -tipLength, r, -cutLength, r));
			if (length > cutLength)
				s.Add(Line("SHANK", -cutLength, r, -length, r));
			if (holderR > 0 && holderLength > 0)
			{
				s.Add(Line("NOCUT", -length, r, -length, holderR));
				s.Add(Line("NOCUT", -length, holderR, -length - holderLength, holderR));
			}
			return s;
		}

		static Segment Line(string layer, double x1, double y1, double x2, double y2)
		{
			return new Segment { Layer = layer, X1 = x1, Y1 = y1, X2 = x2, Y2 = y2 };
		}

		static string F(double v) => v.ToString("0.######", CultureInfo.InvariantCulture);

		static string Dxf(List<Segment> outline)
		{
			var b = new StringBuilder();
			Action<int, string> g = (code, value) => b.Append(code.ToString().PadLeft(3)).Append('\n').Append(value).Append('\n');
			g(0, "SECTION"); g(2, "HEADER"); g(9, "$ACADVER"); g(1, "AC1009"); g(0, "ENDSEC");
			g(0, "SECTION"); g(2, "TABLES"); g(0, "TABLE"); g(2, "LAYER"); g(70, "3");
			foreach (string layer in new[] { "CUT", "SHANK", "NOCUT" })
			{
				g(0, "LAYER"); g(2, layer); g(70, "0"); g(62, "7"); g(6, "CONTINUOUS");
			}
			g(0, "ENDTAB"); g(0, "ENDSEC");
			g(0, "SECTION"); g(2, "ENTITIES");
			foreach (Segment e in outline)
			{
				if (e.IsArc)
				{
					g(0, "ARC"); g(8, e.Layer); g(10, F(e.Cx)); g(20, F(e.Cy)); g(30, "0"); g(40, F(e.R)); g(50, F(e.Start)); g(51, F(e.End));
				}
				else
				{
					g(0, "LINE"); g(8, e.Layer); g(10, F(e.X1)); g(20, F(e.Y1)); g(30, "0"); g(11, F(e.X2)); g(21, F(e.Y2)); g(31, "0");
				}
			}
			g(0, "ENDSEC"); g(0, "EOF");
			return b.ToString();
		}
	}
}
