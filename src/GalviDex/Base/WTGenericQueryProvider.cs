/*
 * Builds the SQL text used across the application as plain strings, shared by two SQL dialects.
 * GetInstance keeps one cached provider per process and replaces it when the data provider's
 * dialect changes. The subclass fills the abstract members with dialect-specific fragments, such
 * as null handling, tool size, random ordering and machine or type names, which the shared methods
 * splice into their templates. Many methods return templates that still hold {0} or {1} slots,
 * written back by formatting with the literal "{0}", so callers must format them again with
 * filters, user ids or other values. Numeric lists are normalised through integer parsing, and
 * file names have their quotes doubled before they enter the SQL.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.OleDb;
using System.Text.RegularExpressions;
using System.Data;
using System.Globalization;
using System.IO;

namespace GalviDex.Base {
	/// <summary>
	/// Most public S_ members return format templates rather than finished SQL, so a maintainer
	/// adding a slot must count which placeholders survive each string.Format call.
	/// </summary>
	public abstract class WTGenericQueryProvider : IQueryProvider {

		#region abstract members

		/// <summary>
		/// Set only when GetInstance creates the instance; S_BuildMaxSizeByTypeSQLString reads
		/// column metadata through it.
		/// </summary>
		protected WTDataProvider wtdp;

		/// <summary>
		/// A single cached object shared by all callers, replaced only when a provider of the other
		/// dialect is requested.
		/// </summary>
		private static WTGenericQueryProvider instance;


		/// <summary>
		/// Format template applied to each column name by S_BuildMaxSizeByTypeSQLString; its {0}
		/// receives the column, and each result is joined to the others with +, so it must yield a
		/// number.
		/// </summary>
		protected abstract string S_BuildBLOBSizeSQLString_token_tpl { get; }
		public abstract string S_PartListQuery(long toolNr);
		/// <summary>
		/// Supplies the dialect's null-replacement expression; rcStateQPart uses it to report a
		/// missing RCState as 1.
		/// </summary>
		protected abstract string ValueIfNull(string field, object value);
		protected abstract string toolSizeQPart();
		public abstract string S_NCOFMultiUse(string fullFileName);
		public abstract string S_LocationsTreeView();
		protected abstract string S_NCObjectsFilesList(
			int AppUserId, int NCFolderNr, string excludeRC, string includeExcludeNCOTs
			, int? IntServerType = null, int? NotNCOFNr = null);
		public abstract string S_NCGetObjectType();
		public abstract string S_FindJob();
		public abstract string S_FindJobMaster();
		public abstract string S_ToolDuplosUsage();
		public abstract string S_ToolDuplosUsageForNCFolder();
		protected abstract string S_NCMachines_DBMSpecific { get; }
		protected abstract string S_NCObjectTypes_DBMSpecific { get; }
		protected abstract string S_NetCalc_CheckStock_DBMSpecific { get; }
		public abstract string S_LastGenericWSIndex (string NewGenericNamePrefix);
		protected abstract string S_Random_DBMSpecific(string keyName);
		public abstract string S_Job_Duplos { get; }
		public abstract string U_ToolDuplosMeasured();
		public abstract string U_ToolDuplosLastUsed();
		#endregion

		#region instance
		/// <summary>
		/// Dispatch is by the runtime class of forWTDP. When the cached instance already matches
		/// the dialect, it is returned unchanged and keeps the wtdp it was created with, even if
		/// forWTDP is a different object.
		/// </summary>
		public static WTGenericQueryProvider GetInstance(WTDataProvider forWTDP) {

			if (forWTDP is WTMSSQLDataProvider) {
				if (instance == null || !(instance is WTMSSQLDialectQueryProvider)) {

					instance = new WTMSSQLDialectQueryProvider { 
						wtdp = forWTDP 
					};

				}
			} else if (forWTDP is WTOleDbDataProvider) {
				if (instance == null || !(instance is WTOleDbDialectQueryProvider)) {

					instance = new WTOleDbDialectQueryProvider { 
						wtdp = forWTDP 
					};
				
				}
			} else {
				// Any other provider class has no dialect, so callers fail here instead of
				// receiving an instance with no wtdp.
				throw new WTException("Usage of WTDataProvider without existing QueryProvider detected!");
			}

			return instance;
		}
		#endregion

		#region most SQL statements

		/// <summary>
		/// Parameterised sql string. The Parameters required are the iif query part and the stock account number.
		/// </summary>
		/// <param name="iifQueryPart"></param>
		/// <param name="stockAccountNr"></param>
		/// <returns></returns>
		protected string S_StockUpdaterTable_Query(string iifQueryPart, int stockAccountNr) {
			// Per part, sums the Value of actions leaving the stock account (OutStock) and
			// entering it (InStock), and StockDiff is their difference. Example: +5 in and 2 out
			// give InStock 5, OutStock 2 and StockDiff 3. UNION removes identical rows, so Nr is
			// carried in both halves to keep separate actions with equal values from merging. Only
			// parts with positive UDisp that differs from the iif expression are returned, with
			// their difference as insertIntoStock.
			return string.Format(
				  "SELECT ID, UDisp, StockDiff, InStock, OutStock"
				+ ", UDisp - ({0}) as insertIntoStock FROM Parts Left Join ( "

					+ "SELECT DiffTable.PartID, Sum(DiffTable.toStock) - Sum(DiffTable.fromStock) AS StockDiff, Sum(DiffTable.fromStock) AS OutStock, Sum(DiffTable.toStock) AS InStock From ( "
						+ "SELECT Nr, PartID, Value as fromStock, 0 as toStock FROM Actions WHERE AccountNrFrom = {1} "
						+ "Union "
						+ "SELECT Nr,  PartID, 0 as fromStock, Value as toStock FROM Actions WHERE AccountNrTo = {1} "
					+ ") AS DiffTable GROUP BY DiffTable.PartID "

				+ ") AS SummedDiffTable ON Parts.ID = SummedDiffTable.PartID Where (UDisp > 0) AND (UDisp <> ({0}))", 

				iifQueryPart, stockAccountNr);
		}

		public string S_AllCutDataForTool(int toolNr){
			return string.Format("SELECT Nr FROM CutData WHERE CutData.ToolNr = {0}", toolNr);
		}

		public string S_BuildMaxSizeByTypeSQLString(string tableName, Func<DataColumn, bool> dataColumnCriteria) {
			// Only the table name is filled here, and {0} is written back, so sql still holds a
			// slot for the size sum added at the end; tableName must not contain braces, since the
			// text is formatted a second time.
			var sql = string.Format("SELECT MAX({0}) AS MaxLen FROM {1};", "{0}", tableName);
	
			int i;

			// Only columns accepted by dataColumnCriteria are measured, in the order the provider
			// lists them.
			List<string> columns = this.wtdp.GetColumnsByType(tableName, dataColumnCriteria);
			string[] sizeTerms = new string[columns.Count];

			for (i = 0; i < columns.Count; i++) {
				sizeTerms[i] = string.Format(S_BuildBLOBSizeSQLString_token_tpl, columns[i]);
			}

			// Example: columns Note and Image with template T give "SELECT MAX(T(Note)+T(Image))
			// AS MaxLen FROM tableName;", which is the largest total size of those columns in any
			// single row. With no matching columns, the MAX argument is empty.
			var sizeSum = string.Join("+", sizeTerms);

			return string.Format(sql, sizeSum);
		
		}

		#endregion

		#region SQL statement top common functions

		/// <summary>
		/// Every query that selects RCState through this reports a null state as 1.
		/// </summary>
		private string rcStateQPart() {
			return ValueIfNull("RCState", 1);
		}

		#endregion

		#region

		/// <summary>
		/// Reads the named field or property of this object and returns its text; Convert.ToString
		/// turns a null value into an empty string.
		/// </summary>
		public string GetQueryByPropertyName(string propName) {
			try {
				return Convert.ToString(Reflection.GetFieldOrPropertyValueByName(this, propName));

			} catch (WTItemNotFoundException ) {
				// Only the not-found case is translated, into a data exception naming the dialect
				// class and the requested member; other exceptions pass through unchanged.
				throw new WTDataException("{0} hasn't found the requested query '{1}'", this.GetType().Name, propName);
			}
		}
		#endregion
		#region WTInventoryForm

		/// <summary>
		/// The trailing {0} is appended after formatting, so it survives as the slot for the
		/// caller's WHERE clause. The revparts subquery keeps, per part, only the row with the
		/// highest Revision, so RCState is the ChangeToState of the latest change. Every part gets
		/// a fixed AccountNr 1 and DSum 0 whatever its stock, and a part with several CutData rows
		/// appears once per row.
		/// </summary>
		public string S_PartsOfGroupByRCAndAllAccounts() {
			return string.Format(
				  "SELECT Parts.ID as ID, {0} as RCState, 0 as DSum"
				+ ", KeyWord, Descript, Design, Sort, Adapt, Rem1, Rem2"
				+ ", Parts.MID, OwnerNr, Preferred, UClass, GroupID, 1 as AccountNr"
				+ ", 1 as State, Owner.OName as OName"
				+ ", DMC, CLength, CRadius, CMainArc, Length, ZConflict, CRadius, UNr, Parts.UID"
				+ " FROM (Owner INNER JOIN (SiteParts RIGHT JOIN (Parts LEFT OUTER JOIN ("
				+ " SELECT ID, PartID, Revision, ChangeToState AS RCState FROM RCParts, (SELECT PartID AS pid, MAX(Revision) AS maxrevision FROM RCParts GROUP BY PartID) as maxrevst WHERE RCParts.PartID=pid AND Revision=maxrevision) AS revparts"
				+ " ON Parts.ID=revparts.PartID) ON SiteParts.PartID=Parts.ID)"
				+ " ON Parts.OwnerNr=Owner.Nr ) LEFT JOIN CutData ON CutData.PartID = Parts.ID", this.rcStateQPart())
			+ "{0}";
		}

		/// <summary>
		/// Lists parts with a positive total Debit on an account whose AccountTypeNr is not 1,
		/// counting only actions with State 2; a part appears once per such account. The tail
		/// holding {0} is concatenated after Format, so {0} stays a placeholder for the caller's
		/// filter before ORDER BY.
		/// </summary>
		public string S_PartsOfGroupByRCAndNotOnStock() {
			return string.Format("SELECT Parts.ID as ID, {0} as RCState, KeyWord, Descript, Design, Sort, Adapt, Rem1, Rem2, Parts.MID, Parts.UID, OwnerNr, Preferred, UClass, GroupID, AccountParts.AccountNr, Owner.OName as OName, DMC, CLength, CRadius, CMainArc, Length, ZConflict, CRadius, UNr FROM (Owner INNER JOIN (SiteParts RIGHT JOIN "
                        + "((Parts LEFT OUTER JOIN (\t        SELECT ID, PartID, Revision, ChangeToState as RCState "
	                    + "\t\t    FROM RCParts, (SELECT PartID AS pid, MAX(Revision) AS maxrevision FROM RCParts GROUP BY PartID) as maxrevst "
		                + "\t\t    WHERE RCParts.PartID=pid AND Revision=maxrevision) AS revparts "
				        + "\t        ON Parts.ID=revparts.PartID) INNER JOIN (SELECT Parts.ID AS PartID,AccountNrTo AS AccountNr, "
                        + "                 SUM(Debit) AS AmountOnAccount "
                        + "          FROM   (Parts "
                        + "                  INNER JOIN Actions "
                        + "                    ON Actions.PartID = Parts.ID) "
                        + "                 INNER JOIN Accounts "
                        + "                   ON Accounts.Nr = Actions.AccountNrTo "
                        + "          WHERE  Accounts.AccountTypeNr <> 1 "
                        + "                 AND Actions.State = 2 "
                        + "           Group  BY Parts.ID,AccountNrTo "
                        + "          HAVING SUM(Debit) > 0) AS AccountParts "
                        + "ON Parts.ID = AccountParts.PartID ) ", rcStateQPart())
                        + "ON SiteParts.PartID=Parts.ID) ON Parts.OwnerNr=Owner.Nr) LEFT JOIN CutData ON CutData.PartID = Parts.ID{0} ORDER BY KeyWord, Descript, Design, Parts.ID";
		}

		/// <summary>
		/// The net amount per part and type-1 account is incoming Value minus outgoing Value,
		/// combined with UNION ALL so equal movements are not collapsed, and only positive balances
		/// are kept. Example: 5 in and 2 out leave 3, so the part is listed; 2 in and 2 out leave
		/// 0, so it is not. Unlike the query above, CutData is joined with INNER JOIN, so parts
		/// without cut data are dropped.
		/// </summary>
		public string S_PartsOfGroupByRCAndOnStock() {
			return string.Format("SELECT Parts.ID as ID, {0} as RCState, KeyWord, Descript, Design, Sort, Adapt, Rem1, Rem2, Parts.MID, Parts.UID, OwnerNr, Preferred, UClass, GroupID, Owner.OName as OName, AccountParts.AccountNr, DMC, CLength, CRadius, CMainArc, Length, ZConflict, CRadius, UNr FROM (Owner INNER JOIN (SiteParts RIGHT JOIN "
	                    + "((Parts LEFT OUTER JOIN (\t        SELECT ID, PartID, Revision, ChangeToState as RCState "
	                    + "\t\t    FROM RCParts, (SELECT PartID AS tnr, MAX(Revision) AS maxrevision FROM RCParts GROUP BY PartID) as maxrevst "
		                + "\t\t    WHERE RCParts.PartID=tnr AND Revision=maxrevision) AS revparts "
				        + "\t        ON Parts.ID=revparts.PartID) INNER JOIN (SELECT PartID,AccountNr,SUM(PosNegVal) AS AmountOnAccount "
		                + "                  FROM   (SELECT PartID,AccountNrTo AS AccountNr, Value AS "
		                + "                                 PosNegVal "
		                + "                          FROM   Actions "
		                + "                                 INNER JOIN Accounts "
		                + "                                   ON Accounts.Nr = Actions.AccountNrTo "
		                + "                          WHERE  Accounts.AccountTypeNr = 1 "
		                + "                          UNION ALL "
		                + "                          SELECT PartID,AccountNrFrom AS AccountNr, "
		                + "                                 Value * -1 AS PosNegVal "
		                + "                          FROM   Actions "
		                + "                                 INNER JOIN Accounts "
		                + "                                   ON Accounts.Nr = Actions.AccountNrFrom "
		                + "                          WHERE  Accounts.AccountTypeNr = 1) AS UnionQuery "
		                + "                  GROUP  BY PartID,AccountNr "
		                + "                  HAVING Sum(PosNegVal) > 0) AS AccountParts "
		                + "        ON Parts.ID = AccountParts.PartID ) ", rcStateQPart())
		                + "ON SiteParts.PartID=Parts.ID) ON Parts.OwnerNr=Owner.Nr) INNER JOIN CutData ON CutData.PartID = Parts.ID{0} ORDER BY KeyWord, Descript, Design, Parts.ID";
		}

		#endregion

		#region OBRETIX specific queries on tools (for example to shwo them in inventory form

		/// <summary>
		/// Uses the same latest-revision pattern as for parts, here on RCTools. The INNER JOIN on
		/// CutData keeps only tools with cut data, and DISTINCT removes identical rows that the
		/// join would repeat. The appended {0} is the caller's filter slot.
		/// </summary>
		public string S_ToolsByMatClassAndRCState() {
			return string.Format(
				"SELECT DISTINCT Tools.Nr as ID, Tools.Nr, Tools.DMC AS DMC, CLength, CRadius, CArc, CMainArc, LColl, Length"
				+ ", Descript, Design, OldName, Sort, ClassNr, MachineNr, Preferred, KeyWord, [T-Number] AS TNo, {0} AS RCState FROM"
				+ " (Tools LEFT JOIN ( SELECT RCTools.ToolsNr, RCTools.ChangeToState AS RCState FROM"
				+ " (SELECT ToolsNr, Max(RCTools.Revision) AS MaxRCTRev FROM RCTools GROUP BY ToolsNr) AS RCMaxRevTable"
				+ " INNER JOIN RCTools ON RCTools.ToolsNr = RCMaxRevTable.ToolsNr"
				+ " AND RCTools.Revision = RCMaxRevTable.MaxRCTRev) AS RCToolTable ON Tools.Nr = RCToolTable.ToolsNr)"
				+ " INNER JOIN CutData ON CutData.ToolNr=Tools.Nr", rcStateQPart())
			+ "{0}";
		}


		/// <summary>
		/// Identical to the query above except that it has no CutData join, so tools without cut
		/// data are included.
		/// </summary>
		public string S_ToolsByRCState() {
			return string.Format(
				"SELECT DISTINCT Tools.Nr as ID, Tools.Nr, Tools.DMC AS DMC, CLength, CRadius, CArc, CMainArc, LColl, Length, "
				+ "Descript, Design, OldName, Sort, ClassNr, MachineNr, Preferred, KeyWord, [T-Number] AS TNo, "
				+ "{0} AS RCState"
				+ " FROM (Tools LEFT JOIN ("
				    + " SELECT RCTools.ToolsNr, RCTools.ChangeToState AS RCState FROM ("
					+ "SELECT ToolsNr, Max(RCTools.Revision) AS MaxRCTRev FROM RCTools GROUP BY ToolsNr) AS RCMaxRevTable"
					+ " INNER JOIN RCTools ON RCTools.ToolsNr = RCMaxRevTable.ToolsNr"
					+ " AND RCTools.Revision = RCMaxRevTable.MaxRCTRev) AS RCToolTable ON Tools.Nr = RCToolTable.ToolsNr)",
				rcStateQPart())
			+ "{0}";
		}

		#endregion

		#region WTLocationsForm

		public string S_DuploOccupiesPlace() {
			return string.Format(
					"SELECT LocationPlaces.ID, LocationPlaces.Dim1, LocationPlaces.Dim2, LocationPlaces.Dim3, Locations.Dimensions"
					+ ", {0} AS TSize, Locations.LocationId"
					+ ", LocationPlacesWhere.Dim1 AS lpwD1, LocationPlacesWhere.Dim2 AS lpwD2, LocationPlacesWhere.Dim3 AS lpwD3"
					+ ", ToolDuplos.Id AS DuploId"
					+ " FROM (((Locations INNER JOIN LocationPlaces ON LocationPlaces.LocationId = Locations.LocationId) INNER JOIN LocationPlaces AS LocationPlacesWhere"
					+ " ON Locations.LocationId = LocationPlacesWhere.LocationId) LEFT JOIN ToolDuplos ON ToolDuplos.CurPlace = LocationPlaces.ID) "
					+ "LEFT JOIN Tools ON Tools.Nr = ToolDuplos.ToolNr"
					+ " WHERE LocationPlacesWhere.Id = @PlaceId ORDER BY LocationPlaces.Dim1, LocationPlaces.Dim2, LocationPlaces.Dim3;", 
				this.toolSizeQPart());
		}		

		/// <summary>
		/// Matches files by their full name, or by their bare name where the dialect expression in
		/// iifQueryPart equals the extension. Example: C:\nc\part.mpf yields the literals
		/// 'part.mpf', 'part' and '.mpf'. The three name parts have their quotes doubled, while
		/// iifQueryPart is inserted as given.
		/// </summary>
		protected string S_NCOFMultiUse_Query(string fullFileName, string iifQueryPart) {
			return string.Format(
				"SELECT NCObjectsFiles.* FROM " +
				"(((NCObjectsFiles INNER JOIN NCObjectTypes ON NCObjectTypes.Nr = NCObjectsFiles.NCObjectTypeNr) " +
				"INNER JOIN NCFolders ON NCFolders.Nr = NCObjectsFiles.NCFolderNr) " +
				"INNER JOIN NCMachinePath ON NCMachinePath.NCObjectTypeNr = NCObjectTypes.Nr " +
				"AND NCMachinePath.NCMachineNr = NCFolders.NCMachineNr) " +
				"WHERE FileName = '{0}' OR (FileName = '{1}' AND {3} = '{2}')",
				EscapeSqlLiteral(Path.GetFileName(fullFileName)),
				EscapeSqlLiteral(Path.GetFileNameWithoutExtension(fullFileName)),
				EscapeSqlLiteral(Path.GetExtension(fullFileName)), iifQueryPart);
		}

		/// <summary>
		/// Doubles each single quote so the value stays inside one SQL literal, turning a'b into
		/// a''b; null passes through, and string.Format then renders it as empty.
		/// </summary>
		private static string EscapeSqlLiteral(string value) {
			return value == null ? null : value.Replace("'", "''");
		}

		/// <summary>
		/// iifQueryPart supplies the dialect's expression for the parent location, returned as
		/// UpLocId.
		/// </summary>
		protected string S_LocationsTreeView_Query(string iifQueryPart) {
			return string.Format(
        		"SELECT LocationId, Name, {0} AS UpLocId, LocationTypeId"
        		+ " FROM Locations ORDER BY Name, UpLocationId, LocationId",
				iifQueryPart);
		}

		public string S_HasSpaceLeft() {
			return string.Format(
				"SELECT LocationTypeId, RealPlaces, Overload, Sum({0}) AS TotalToolSize FROM"
				+ " (Locations LEFT JOIN ToolDuplos ON Locations.LocationId = ToolDuplos.CurLoc)"
				+ " LEFT JOIN Tools ON ToolDuplos.ToolNr = Tools.Nr WHERE LocationId = @LocationId GROUP BY LocationTypeId, RealPlaces, Overload;",
				this.toolSizeQPart());
		}

		/// <summary>
		/// toolSizeQPart fills {0} and the literal "{0}" fills {1}, so the result keeps a {0} slot
		/// just before ORDER BY for the caller's filter. The right joins keep every duplo, even one
		/// lacking a tool, a previous location or a place.
		/// </summary>
		public string S_FindToolDuplo() {
			return string.Format(
				"SELECT ToolDuplos.Id, ToolDuplos.ToolNr, ToolDuplos.DuploNr, ToolDuplos.T, Tools.Descript"
				+ ", CurLocations.Name AS CurLocation, LocationPlaces.Name AS CurPlace, {0} AS TSize, ToolDuplos.ToolLife"
				+ " FROM (LocationPlaces RIGHT JOIN (Locations AS PrevLocations RIGHT JOIN (Tools RIGHT JOIN ToolDuplos"
				+ " ON Tools.Nr = ToolDuplos.ToolNr) ON PrevLocations.LocationId = ToolDuplos.PrevLoc) ON"
				+ " LocationPlaces.Id = ToolDuplos.CurPlace) LEFT JOIN Locations AS CurLocations"
				+ " ON ToolDuplos.CurLoc = CurLocations.LocationId{1} ORDER BY ToolDuplos.ToolNr, ToolDuplos.DuploNr;", toolSizeQPart(), "{0}");
		}
		#endregion

		#region WTNCFloppyManager
		/// <summary>
		/// Turns the four state flags and the object type list into AND fragments and passes them
		/// to the dialect's file list query, leaving server type and the excluded file unset.
		/// </summary>
		public string S_NCFFilePanel(int AppUserId, int NCFolderNr, bool exRCE, bool exRCR,
					bool exRCL, bool exRCA, string[] ncotNbrs, bool includeNCOTs) {
			return S_NCObjectsFilesList(AppUserId, NCFolderNr, excludeRC(exRCE, 
				exRCR, exRCL, exRCA), includeExcludeNCOTs(ncotNbrs, includeNCOTs));
		}

		/// <summary>
		/// Works like S_NCFFilePanel but also forwards IntServerType and NotNCOFNr.
		/// </summary>
		public string S_NCFFileSelect(int AppUserId, int NCFolderNr, bool exRCE, bool exRCR,
			bool exRCL, bool exRCA, string[] ncotNbrs, bool includeNCOTs, int IntServerType, int NotNCOFNr) {
			return S_NCObjectsFilesList(AppUserId, NCFolderNr, excludeRC(exRCE, 
				exRCR, exRCL, exRCA), includeExcludeNCOTs(ncotNbrs, includeNCOTs), IntServerType, NotNCOFNr); 
		}
		/// <summary>
		/// Each flag removes one RCState value; for example, exRCE and exRCA give " AND RCState
		/// &lt;&gt; 1 AND RCState &lt;&gt; 4", and no flags give an empty string.
		/// </summary>
		private string excludeRC(bool exRCE, bool exRCR, bool exRCL, bool exRCA){
			return (exRCE ? " AND RCState <> 1" : "")
    			+ (exRCR ? " AND RCState <> 2" : "")
    			+ (exRCL ? " AND RCState <> 3" : "")
    			+ (exRCA ? " AND RCState <> 4" : "");
		}

		private string includeExcludeNCOTs(string[] ncotNbrs, bool include) {
			
			if (ncotNbrs == null) return "";
			// An empty include list must match nothing, so it becomes an always-false condition,
			// while an empty exclude list excludes nothing.
			if (ncotNbrs.Count() == 0) return include ? " AND 0 = 1" : "";

			// This {0} is not filled in this method; it remains in the returned fragment as the
			// slot for the compared column.
			var q = " AND ({0}";
			
			var ncotLiterals = ncotNbrs.Select(ToNumberLiteral);

			if (include) {
				// Example: {"3","7"} gives " AND ({0} = 3 OR {0} = 7) " when including and " AND
				// ({0} <> 3 AND {0} <> 7) " when excluding.
				q += " = " + String.Join(" OR {0} = ", ncotLiterals);
			} else {
				q += " <> " + String.Join(" AND {0} <> ", ncotLiterals);
			}

			return q + ") ";

		}

		/// <summary>
		/// The value is parsed as a 64-bit integer in the invariant culture and printed back, so
		/// only an optional sign and digits reach the SQL. " 007 " becomes 7, and text that is not
		/// an integer or overflows long makes long.Parse throw.
		/// </summary>
		private static string ToNumberLiteral(string value) {
			return long.Parse(value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture)
				.ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Normalises a comma-separated id list, turning "3,,7" into "3, 7". Null returns null, and
		/// zero-length gaps are dropped, but an entry of spaces only is kept and then fails to
		/// parse.
		/// </summary>
		private static string ToNumberList(string values) {
			if (values == null) return null;
			return string.Join(", ", values.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
				.Select(ToNumberLiteral));
		}

		#endregion

		#region WTNCLoader

		protected string S_NCGetObjectType_Query(string iifQueryPart) {
			return string.Format(
				"SELECT NCObjectTypes.Nr, NCObjectTypes.Caption, NCMachinePath.TemplateName FROM " +
				"\t((((NCObjectTypes " +
				"\t\t   INNER JOIN NCObjectTypeVerbs " +
				"\t\t     ON NCObjectTypes.Nr = NCObjectTypeVerbs.NCObjectTypeNr)" +
				"           INNER JOIN NCRoleObjectTypes " +
				"           ON NCObjectTypes.Nr = NCRoleObjectTypes.NCObjectTypeNr) " +
				"\t\t  INNER JOIN \tNCRoleObjectTypeVerbs " +
				"\t\t    ON NCObjectTypeVerbs.Nr = NCRoleObjectTypeVerbs.NCObjectTypeVerbNr) " +
				"\t\t INNER JOIN AppUserRoleLinks " +
				"\t\t   ON AppUserRoleLinks.UserRoleId = NCRoleObjectTypeVerbs.UserRoleId) " +
				"\t\tINNER JOIN NCMachinePath " +
				"\t\t  ON NCMachinePath.NCObjectTypeNr = NCObjectTypes.Nr WHERE " +
				"\tAppUserRoleLinks.AppUserId = @AppUserId " +
				"\t\tAND NCObjectTypeVerbs.NCObjectVerbNr = @VerbNr " +
				"\t\tAND NCMachinePath.NCMachineNr = @MachineNr " +
				"\t\tAND  {0}" + 
				"GROUP BY NCObjectTypes.Nr, NCObjectTypes.Caption, NCMachinePath.TemplateName " +
				"ORDER BY NCObjectTypes.Caption, NCObjectTypes.Nr ", iifQueryPart);
		}

		#endregion

		#region WTSetDiameterApp

		/// <summary>
		/// dbmsSpecific fills the select list and "{0}" fills {1}, leaving the caller's filter slot
		/// at the end. The left joins keep jobs that lack a location, job master, tool list or NC
		/// folder.
		/// </summary>
		protected string S_FindJob_Query(string dbmsSpecific) {
			return string.Format (
				"SELECT Jobs.Id, OrderNo, ToolLists.Ident, ToolLists.Descript, NCFolders.Name AS NCFolderName, {0}"
          		+ ", EndDate, Locations.Name AS MLocation"
          		+ " FROM (((Jobs LEFT JOIN Locations ON Jobs.MLocationId = Locations.LocationId) LEFT JOIN JobMaster"
          		+ " ON JobMaster.Id = Locations.JobMasterId) LEFT JOIN ToolLists ON Jobs.ToolListNr = ToolLists.Nr)"
          		+ " LEFT JOIN NCFolders ON Jobs.NCFolderNr = NCFolders.Nr{1}", dbmsSpecific, "{0}");
		}

		/// <summary>
		/// Follows the same two-step pattern: a dialect column in the select list and a trailing
		/// {0} for the filter.
		/// </summary>
		protected string S_FindJobMaster_Query(string dbmsSpecific) {
			return string.Format("SELECT Id, Name, {0}, ToolListReport FROM JobMaster{1}", dbmsSpecific, "{0}");
		}

		/// <summary>
		/// Built from three pieces; the last is formatted only to write {0} back for the caller's
		/// filter. All joins are inner, so a job duplo row appears only when its job has a tool
		/// list, a location and a job master.
		/// </summary>
		protected string S_ToolDuplosUsage_Query(string dbmsSpecific) {
			return string.Format(
				"SELECT Jobs.Id AS Id, Jobs.OrderNo AS OrderNo, {0} AS Status, ToolLists.Ident AS Ident, Jobs.EndDate AS EndDate, Jobs.Qty AS Qty, JobDuplos.How As How, JobMaster.JobType AS JobType, JobDuplos.Id AS JobDuplosId ", dbmsSpecific) 
        		+ "FROM JobMaster INNER JOIN (Locations INNER JOIN (ToolLists INNER JOIN (ToolDuplos INNER JOIN (Jobs INNER JOIN JobDuplos ON Jobs.Id = JobDuplos.JobId) "
        		+ string.Format("ON ToolDuplos.Id = JobDuplos.DuploId) ON ToolLists.Nr = Jobs.ToolListNr) ON Locations.LocationId = Jobs.MLocationId) ON JobMaster.Id = Locations.JobMasterId {0}", "{0}");
		
		}
		/// <summary>
		/// Only the NCFolders join is inner here, so jobs without a location, job master or tool
		/// list still appear.
		/// </summary>
		protected string S_ToolDuplosUsageForNCFolder_Query(string dbmsSpecific) {
			return string.Format(
				"SELECT Jobs.Id AS Id, Jobs.OrderNo AS OrderNo, {0} AS Status, ToolLists.Ident AS Ident, Jobs.EndDate AS EndDate, Jobs.Qty AS Qty, JobMaster.JobType AS JobType ", dbmsSpecific)
				+ "FROM (((Jobs INNER JOIN NCFolders ON Jobs.NCFolderNr = NCFolders.Nr) LEFT JOIN Locations ON Locations.LocationId = Jobs.MLocationId) LEFT JOIN JobMaster "
				+ string.Format("ON Locations.JobMasterId =  JobMaster.Id) LEFT JOIN ToolLists ON ToolLists.Nr = Jobs.ToolListNr {0}", "{0}");
		}

		#endregion

		#region LanriNor Intern

		/// <summary>
		/// Flattens a two-level path tree into one ordered list: a top-level path sorts at Pos*100,
		/// and its child at the parent's Pos*100 plus its own Pos. Example: parent Pos 2 gives 200,
		/// its child Pos 5 gives 205, and parent Pos 3 gives 300; this holds while child positions
		/// stay below 100. Children of the path named Local are kept only for the given
		/// WorkstationId.
		/// </summary>
		public string S_DataPaths(int WorkstationId) {
			return string.Format ("SELECT Nr, DPName, IsDataPath, DisplayName, DataPath, DataPath AS OrgPath FROM ( "
                          + "SELECT Nr, Pos * 100 AS DPPos,  DPName, IsDataPath, DisplayName, DataPath FROM DataPaths"
                          + " WHERE UpNr IS NULL"
                          + " UNION SELECT SubDP.Nr AS Nr, UpDP.Pos * 100 + SubDP.Pos AS DPPos, SubDP.DPName, SubDP.IsDataPath, SubDP.DisplayName, SubDP.DataPath FROM DataPaths AS SubDP"
                          + " INNER JOIN DataPaths AS UpDP ON SubDP.UpNr = UpDP.Nr"
                          + " WHERE UpDp.DPName <> 'Local' OR SubDP.WorkstationId = {0} ) AS DPSubQuery ORDER BY DPPos ", WorkstationId);
		}
		#endregion

		#region WTSelectOwner

		/// <summary>
		/// Expert is compared with zero, so any nonzero value counts as expert.
		/// </summary>
		public string S_ExpertSelectForm ()
		{
			return "SELECT * FROM Owner WHERE (Owner.Expert <> 0) ORDER BY Owner.Nr";
		}

		#endregion

		#region TCPNCServer

		/// <summary>
		/// {1} receives "{0}", so the returned template still needs the AppUserId. The subquery
		/// groups by machine so that each machine is listed once, even when several roles grant it.
		/// </summary>
		public string S_NCMachines() {
			
			return string.Format("SELECT NCMachines.Nr, {0} AS MachineName FROM NCMachines INNER JOIN "
                          + "(SELECT NCRoleMachines.NCMachineNr "
                          + "FROM (AppUserRoles INNER JOIN NCRoleMachines ON AppUserRoles.UserRoleId = NCRoleMachines.UserRoleId) "
                          + "INNER JOIN "
                          + "AppUserRoleLinks ON AppUserRoles.UserRoleId = AppUserRoleLinks.UserRoleId "
                          + "WHERE (((AppUserRoleLinks.AppUserId)={1})) "
                          + "GROUP BY NCRoleMachines.NCMachineNr"
                          + ") AS AppUserMachines "
                          + "ON NCMachines.Nr = AppUserMachines.NCMachineNr ORDER BY NCMachines.Name;", S_NCMachines_DBMSpecific, "{0}");
		}

		/// <summary>
		/// After this Format, the user id slot becomes {0} and the filter slot {1}, so the caller
		/// formats once with both. Folders are limited to the machines and folder states the user's
		/// roles allow, and the dialect machine expression appears twice because it must also be in
		/// GROUP BY.
		/// </summary>
		public string S_NCFolderSearch() {
			
			return string.Format("SELECT NCFolders.Nr, NCFolders.Name AS NCFolderName, NCFolders.Descript1, NCFolders.Descript2, NCFolders.Descript3"
                          + ", NCFolders.DrawingIdx, NCFolders.WorkSeq, NCFolders.NCMachineNr, NCFolders.NCFolderStatusNr"
                          + ", {0} AS NCMachineDescript "
                          + "FROM ((NCMachines INNER JOIN (SELECT NCRoleMachines.NCMachineNr "
                          + "  FROM (AppUserRoles INNER JOIN NCRoleMachines ON AppUserRoles.UserRoleId = NCRoleMachines.UserRoleId) INNER JOIN AppUserRoleLinks ON AppUserRoles.UserRoleId = AppUserRoleLinks.UserRoleId "
                          + "   WHERE (((AppUserRoleLinks.AppUserId)={1})) "
                          + "   GROUP BY NCRoleMachines.NCMachineNr) AS AppUserMachines ON NCMachines.Nr = AppUserMachines.NCMachineNr) "
                          + " INNER JOIN (NCFolders INNER JOIN (SELECT NCRoleFolderStati.NCFolderStatusNr "
                          + "   FROM (AppUserRoles INNER JOIN NCRoleFolderStati ON AppUserRoles.UserRoleId = NCRoleFolderStati.UserRoleId) "
                          + "   INNER JOIN AppUserRoleLinks ON AppUserRoles.UserRoleId = AppUserRoleLinks.UserRoleId "
                          + "   WHERE (((AppUserRoleLinks.AppUserId)={1}))"
                          + "   GROUP BY NCRoleFolderStati.NCFolderStatusNr) AS AppUserFolderStati ON NCFolders.NCFolderStatusNr = AppUserFolderStati.NCFolderStatusNr) "
                          + " ON NCMachines.Nr = NCFolders.NCMachineNr) {2} GROUP BY NCFolders.Nr, NCFolders.Name, NCFolders.Descript1, NCFolders.Descript2, NCFolders.Descript3"
                          + ", NCFolders.DrawingIdx, NCFolders.WorkSeq, NCFolders.NCMachineNr, NCFolders.NCFolderStatusNr, {0};", S_NCMachines_DBMSpecific, "{0}", "{1}");
		}

		/// <summary>
		/// Restricts files by machine, object type and folder state through three role subqueries
		/// for the same user. The WHERE keeps files that have a non-empty name or a tool list, and
		/// the {1} slot written from {2} sits directly after that condition for the caller's extra
		/// text. ToolLists is right-joined, so files without a tool list remain.
		/// </summary>
		public string S_NCObjectsFileSearch() {
			return String.Format("SELECT NCFolders.Nr AS NCFolderNr"
     			+ ", NCObjectsFiles.Nr AS NCObjectsFilesNr, NCObjectsFiles.NCObjectTypeNr"
     			+ ", NCObjectsFiles.FileName AS NCObjectsFileName, NCObjectsFiles.DateInserted AS DateInserted"
     			+ ", NCObjectsFiles.DateModified AS DateModified, NCObjectsFiles.Comment"
     			+ ", NCFolders.Name AS NCFoldersName, NCFolders.Descript1, NCFolders.Descript2, NCFolders.Descript3"
     			+ ", NCObjectsFiles.ToolListNr, ToolLists.Ident AS ToolListIdent, NCFolders.NCMachineNr"
     			+ ", NCFolders.NCFolderStatusNr, {0} AS NCMachineDescript " 
  				+ "FROM (NCMachines INNER JOIN (SELECT NCRoleMachines.NCMachineNr "
  				+ "	FROM (AppUserRoles INNER JOIN NCRoleMachines ON AppUserRoles.UserRoleId = NCRoleMachines.UserRoleId) "
				+ "	INNER JOIN AppUserRoleLinks ON AppUserRoles.UserRoleId = AppUserRoleLinks.UserRoleId "
				+ "	WHERE (((AppUserRoleLinks.AppUserId)={1})) "
				+ "	GROUP BY NCRoleMachines.NCMachineNr) AS AppUserMachines "
				+ "	ON NCMachines.Nr = AppUserMachines.NCMachineNr) "
				+ "	INNER JOIN (ToolLists RIGHT JOIN ((NCObjectTypes INNER JOIN (SELECT NCRoleObjectTypes.NCObjectTypeNr "
				+ "	FROM (AppUserRoles INNER JOIN NCRoleObjectTypes ON AppUserRoles.UserRoleId = NCRoleObjectTypes.UserRoleId) "
				+ "	INNER JOIN AppUserRoleLinks ON AppUserRoles.UserRoleId = AppUserRoleLinks.UserRoleId "
				+ "	WHERE (((AppUserRoleLinks.AppUserId)={1})) "
     			+ "	GROUP BY NCRoleObjectTypes.NCObjectTypeNr) AS AppUserObjectTypes "
     			+ "	ON NCObjectTypes.Nr = AppUserObjectTypes.NCObjectTypeNr) INNER JOIN ((NCFolders INNER JOIN (SELECT NCRoleFolderStati.NCFolderStatusNr "
     			+ "	FROM (AppUserRoles INNER JOIN NCRoleFolderStati ON AppUserRoles.UserRoleId = NCRoleFolderStati.UserRoleId) "
				+ "	INNER JOIN AppUserRoleLinks ON AppUserRoles.UserRoleId = AppUserRoleLinks.UserRoleId "
				+ "	WHERE (((AppUserRoleLinks.AppUserId)={1})) "
    			+ "	GROUP BY NCRoleFolderStati.NCFolderStatusNr) AS AppUserFolderStati "
    			+ "	ON NCFolders.NCFolderStatusNr = AppUserFolderStati.NCFolderStatusNr) INNER JOIN NCObjectsFiles ON NCFolders.Nr = NCObjectsFiles.NCFolderNr) ON NCObjectTypes.Nr = NCObjectsFiles.NCObjectTypeNr) "
				+ "	ON ToolLists.Nr = NCObjectsFiles.ToolListNr) ON NCMachines.Nr = NCFolders.NCMachineNr "
				+ "WHERE ((((NCObjectsFiles.FileName)<>'')) OR ((Not (NCObjectsFiles.ToolListNr) Is Null))){2};", S_NCMachines_DBMSpecific, "{0}", "{1}");
		}

		/// <summary>
		/// After formatting, the only slot left is {0} for the user id; rows are ordered by
		/// Caption, while TypeName comes from the dialect expression.
		/// </summary>
		public string S_NCObjectTypes() {
			return string.Format(
				"SELECT NCObjectTypes.Nr AS NCObjectTypesNr, {0} AS TypeName, InternalServerType FROM NCObjectTypes "
             	+ "INNER JOIN "
             	+ "(SELECT NCRoleObjectTypes.NCObjectTypeNr "
             	+ "FROM (AppUserRoles INNER JOIN NCRoleObjectTypes ON AppUserRoles.UserRoleId = NCRoleObjectTypes.UserRoleId) "
             	+ "INNER JOIN "
             	+ "AppUserRoleLinks ON AppUserRoles.UserRoleId = AppUserRoleLinks.UserRoleId "
             	+ "WHERE (((AppUserRoleLinks.AppUserId)={1})) "
             	+ "GROUP BY NCRoleObjectTypes.NCObjectTypeNr"
             	+ ") AS AppUserObjectTypes "
             	+ "ON NCObjectTypes.Nr = AppUserObjectTypes.NCObjectTypeNr ORDER BY NCObjectTypes.Caption;", S_NCObjectTypes_DBMSpecific, "{0}");
		}

		#endregion

		#region WTNetCalc
		/// <summary>
		/// Per part, Needed sums Nbr over the ToolParts of the listed tools in tool list
		/// ToolListNr, and the dialect expression in {0} subtracts the part's net balance on
		/// StockAccount. Example: a part needed 10 times with 4 in stock has MissingCount 6; with
		/// 12 in stock it gives -2 and is filtered out. Tools passes through ToNumberList, so only
		/// integers reach the IN list.
		/// </summary>
		public string S_NetCalc_CheckStock(string Tools, int ToolListNr, int StockAccount) {
			return String.Format("SELECT "
				                 + "ID, UNr, Descript, Design, MissingCount "
				                 + "FROM ( "
				                 + "    SELECT NeededTable.PartID, Needed - {0} AS MissingCount "
				                 + "    FROM ( "
				                 + "            SELECT PartID, SUM(Nbr) AS Needed "
				                 + "            FROM ToolParts INNER JOIN ToolList ON ToolList.ToolNr = ToolParts.ToolNr "
				                 + "            WHERE ToolList.ToolNr IN ({1}) AND ToolList.ToolListNr = {2} "
				                 + "            GROUP BY PartID "
				                 + "           ) AS NeededTable LEFT JOIN ( "
				                 + "           SELECT PartID, SUM(PosNeg) AS TotAccountValue "
				                 + "           FROM "
				                 + "                (SELECT PartID, Value AS PosNeg FROM Actions WHERE AccountNrTo = {3} "
				                 + "                UNION ALL "
				                 + "                SELECT PartID, Value * -1 AS PosNeg FROM Actions WHERE AccountNrFrom = {3}) AS ActionsTable "
				                 + "           GROUP  BY PartID) AS ActionsSummed ON NeededTable.PartID = ActionsSummed.PartID "
				                 + " ) AS MissingParts INNER JOIN Parts ON Parts.ID = MissingParts.PartID "
				                 + " WHERE MissingCount > 0 ORDER BY UNr", S_NetCalc_CheckStock_DBMSpecific, ToNumberList(Tools), ToolListNr, StockAccount);
		}
		#endregion

		#region WTTransferData
		/// <summary>
		/// gets a random pk for table to use unspecific to the DBMS
		/// </summary>
		/// <param name="tableName"></param>
		/// <param name="keyName"></param>
		/// <returns></returns>
		public string S_RandomKeyValue(string tableName, string keyName) {
			// Picks one key by ordering on the dialect's random expression and taking TOP 1;
			// tableName and keyName are inserted as given, so they must be valid identifiers.
			return String.Format(
				  "SELECT TOP 1 {0} FROM {1} ORDER BY {2}"
				, keyName, tableName, S_Random_DBMSpecific(keyName));
		}
		#endregion

	}
}
