-- Schema of the tool database, for SQLite (the stand-in of the Jet .mdb file).
-- Declared types give the .NET types the code assigns (through Mono.Data.Sqlite):
-- INT -> Int32, SMALLINT -> Int16, REAL -> Single, FLOAT -> Double, BOOLEAN -> Boolean,
-- DATETIME -> DateTime, TEXT -> String, BLOB -> Byte[].

-- Machine-wide settings (LocalSettings): one row, one column per setting; DBVersion is the
-- schema version (WTDataProvider.Version).
CREATE TABLE LanriNor (
    DBVersion TEXT NOT NULL,
    WTInitialized BOOLEAN, Menu1Collapsed BOOLEAN, Menu2Collapsed BOOLEAN, Menu3Collapsed BOOLEAN,
    Menu4Collapsed BOOLEAN, Menu5Collapsed BOOLEAN, PreviousUser TEXT, UseWinLogon BOOLEAN,
    UseAutoLogon BOOLEAN, NoDispSSlow BOOLEAN, NoDispSOld BOOLEAN, NoDispCOld BOOLEAN,
    NoDispDBSize BOOLEAN, SkipStockCheck BOOLEAN, SiteNr INT, BatchRebuild BOOLEAN,
    LogisticsHistory TEXT, ToolExec TEXT, ToolExecHint TEXT, JobExec TEXT, JobExecHint TEXT,
    CutDataExec TEXT, CutDataExecHint TEXT, WorkstationName TEXT, SQLConnectionTimeout TEXT,
    SkipCatalogUpdate BOOLEAN
);
INSERT INTO LanriNor (DBVersion) VALUES ('8.0');

-- Session settings (TempSettings), user settings and user selections: one row per value.
CREATE TABLE TempSettings (Setting TEXT NOT NULL PRIMARY KEY, ValB BOOLEAN, ValC TEXT, ValL INT);
CREATE TABLE AppUserSettings (AppUserId INT NOT NULL, Setting TEXT NOT NULL, ValB BOOLEAN, ValC TEXT, ValL INT,
    PRIMARY KEY (AppUserId, Setting));
CREATE TABLE AppUserSelections (AppUserId INT NOT NULL, Selection TEXT NOT NULL, ValB BOOLEAN, ValC TEXT, ValL INT,
    PRIMARY KEY (AppUserId, Selection));

-- Module licence codes (ModuleLicense, Licenses).
CREATE TABLE Licenses (Nr INT NOT NULL PRIMARY KEY, DisplayName TEXT, Lic TEXT, HLID TEXT, ECLic BLOB, V INT);

-- Configurable folders (DataPaths, WTDataPaths); children point to their parent by UpNr.
CREATE TABLE DataPaths (Nr INT NOT NULL PRIMARY KEY, UpNr INT, Pos INT, DPName TEXT, IsDataPath BOOLEAN,
    DisplayName TEXT, DataPath TEXT, WorkstationId INT);

-- Owners of catalog data; Expert marks owners with an expert program.
CREATE TABLE Owner (Nr INT NOT NULL PRIMARY KEY, Description TEXT, OName TEXT, ODate DATETIME, Expert BOOLEAN,
    PriceDate DATETIME, [Currency] TEXT);

-- Storage locations, nested by UpLocationId.
CREATE TABLE Locations (LocationId INT NOT NULL PRIMARY KEY, Name TEXT, Dimensions INT, UpLocationId INT,
    LocationTypeId INT, RealPlaces INT, Overload INT, JobMasterId INT);

-- Texts of the user interface (WTLanguage), per application id and language: a form's or
-- control's caption, tooltip and help id (Section = form name, Entry = control name), and
-- messages (Section = "Msg", Entry = message number).
CREATE TABLE LangEntries (AppName TEXT NOT NULL, Lang TEXT NOT NULL, Section TEXT NOT NULL, Entry TEXT NOT NULL,
    Caption TEXT, ToolTip TEXT, HelpContextId INT, PRIMARY KEY (AppName, Lang, Section, Entry));

-- Revision-tracking settings (RevisionControlSettings): one row per value, like TempSettings.
CREATE TABLE RCSettings (Setting TEXT NOT NULL PRIMARY KEY, ValB BOOLEAN, ValC TEXT, ValL INT);
-- Tools, their parts and the parts of each tool (the custom-tool formulas read any of their fields)
CREATE TABLE Tools (Nr INT NOT NULL PRIMARY KEY, [T-Number] INT, MachineNr INT, Descript TEXT, Design TEXT,
    Sort TEXT, Coolent BOOLEAN, CoolentType INT, CenterCut BOOLEAN, Sense INT, Teeth REAL, CRadius REAL, DMC REAL,
    NonMetric BOOLEAN, LColl REAL, X1 REAL, Z1 REAL, Dp REAL, MaskNr INT, C1 TEXT, C2 TEXT, C3 TEXT, C4 TEXT,
    C5 TEXT, C6 TEXT, C7 TEXT, C8 TEXT, C9 TEXT, C10 TEXT, C11 TEXT, C12 TEXT, C13 TEXT, C14 TEXT, C15 TEXT,
    Width REAL, CWidth REAL, Length REAL, p REAL, RColl REAL, CLength REAL, CArc REAL, CMainArc REAL, g REAL,
    Da REAL, La REAL, v2 REAL, OldName TEXT, Drawing TEXT, ClassNr INT, Weight REAL, Xc REAL, MSign TEXT,
    ReplacedBy INT, MDate DATETIME, Orientation INT, [Size] TEXT, StockState INT);
CREATE TABLE Parts (ID INT NOT NULL PRIMARY KEY, Descript TEXT, Design TEXT, DMC REAL, DMNose REAL, MID TEXT,
    Length REAL, DMConflict REAL, DMMin REAL, DMMax REAL, MatchM1 REAL, MatchMMode1 INT, MatchSize1 REAL,
    CFreeArc REAL, NeckDia REAL, UseLength REAL, ZNose REAL, Sort TEXT, CLength REAL, CArc REAL, CMainArc REAL,
    CRadius REAL, Sense INT, XInfluence REAL, YInfluence REAL, ZInfluence REAL, UNr TEXT, CWidth REAL,
    ZConflict REAL, ZMin REAL, ZMax REAL, MaskNr INT, MasksSubNr INT, ArcInfluence REAL, ArcInfluenceX REAL,
    ArcInfluenceZ REAL, Standard BOOLEAN, NonMetric BOOLEAN, DINNorm TEXT, ISONorm TEXT, SpinArc REAL,
    SpinDir INT, Clutch BOOLEAN, Keyword TEXT, AddOn BOOLEAN, NameGiving BOOLEAN, Cutter BOOLEAN,
    Adapter BOOLEAN, MeasurePoint BOOLEAN, UClass INT);
CREATE TABLE ToolParts (ToolNr INT NOT NULL, Pos INT NOT NULL, PartID INT, AdjDMVal REAL, AdjZVal REAL,
    AdjArcVal REAL, AdjXVal REAL, PRIMARY KEY (ToolNr, Pos));

-- Platform entities C
-- Tool copies (duplos) and the places of a location; times are in seconds.
CREATE TABLE IF NOT EXISTS ToolDuplos (ID INTEGER PRIMARY KEY, ToolNr INT, DuploNr INT, PrevLoc INT, PrevPlace INT,
    CurLoc INT, CurPlace INT, DefPlace INT, Station INT, T INT, ToolLife INT, D1 INT, D1val FLOAT, H1 INT,
    H1val FLOAT, D2 INT, D2val FLOAT, H2 INT, H2val FLOAT, D3 INT, D3val FLOAT, H3 INT, H3val FLOAT,
    Measured DATETIME, LastUsed DATETIME, Locked BOOLEAN, GDate DATETIME, GUser TEXT, MDate DATETIME, MUser TEXT,
    OriginId INT, OriginState SMALLINT, How TEXT);
CREATE TABLE IF NOT EXISTS LocationPlaces (ID INTEGER PRIMARY KEY, LocationId INT, Dim1 INT, Dim2 INT, Dim3 INT,
    Name TEXT, DefTool INT, DefDuploNr INT);
-- Folders of NC programs and what an NC object type does for a verb.
CREATE TABLE IF NOT EXISTS NCFolders (Nr INT NOT NULL PRIMARY KEY, Name TEXT, Descript1 TEXT, Descript2 TEXT,
    Descript3 TEXT, DrawingIdx TEXT, WorkSeq TEXT, NCMachineNr INT, NCFolderStatusNr INT);
CREATE TABLE IF NOT EXISTS NCObjectTypeVerbs (Nr INT NOT NULL PRIMARY KEY, NCObjectTypeNr INT, NCObjectVerbNr INT,
    Parameter TEXT);
-- Job templates (JobType: 1 easy, 2 brutto, 3 netto, 4 full) and their steps; jobs with the date and user
-- of each main status; the duplos a job uses.
CREATE TABLE IF NOT EXISTS JobMaster (ID INTEGER PRIMARY KEY, Name TEXT, JobType INT, ToolListReport TEXT,
    ToolListPrinter TEXT, UseDefaultPrinter BOOLEAN, Preset BOOLEAN, DelPresetFile BOOLEAN, UnloadReport TEXT,
    AutoUnload BOOLEAN);
CREATE TABLE IF NOT EXISTS JobSteps (ID INTEGER PRIMARY KEY, JobMasterId INT, JobStep INT, AutoNext BOOLEAN,
    PreCmd TEXT, PreParam TEXT, PreHalt BOOLEAN, PreHidden BOOLEAN, PostCmd TEXT, PostParam TEXT, PostErr BOOLEAN,
    PostHidden BOOLEAN);
CREATE TABLE IF NOT EXISTS Jobs (ID INT NOT NULL PRIMARY KEY, OrderNo TEXT, MLocationId INT, PrepDate DATETIME,
    EndDate DATETIME, Rem TEXT, MDate DATETIME, MUser TEXT, Qty INT, GDate DATETIME, GUser TEXT, Status INT,
    ToolListNr INT, PSToolListNr INT, NCFolderNr INT, Effort FLOAT,
    S00Date DATETIME, S00User TEXT, S10Date DATETIME, S10User TEXT, S20Date DATETIME, S20User TEXT,
    S30Date DATETIME, S30User TEXT, S40Date DATETIME, S40User TEXT, S50Date DATETIME, S50User TEXT,
    S60Date DATETIME, S60User TEXT, S70Date DATETIME, S70User TEXT, S80Date DATETIME, S80User TEXT);
CREATE TABLE IF NOT EXISTS JobDuplos (ID INTEGER PRIMARY KEY, JobId INT, DuploId INT, ToolListTool INT, How TEXT);
-- The ids a report is run for (WTPrint).
CREATE TABLE IF NOT EXISTS IDList (ID INT);
