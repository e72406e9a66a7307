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
-- WTCAMInterface: the CAM interfaces (CAMs) and the tools each has taken over (CAMTools); the tools'
-- classes (the class comment holds "/UG<class>", the NX class), machines, tool lists, cutting data
-- with materials, material classes and types of cut, and the match codes of parts.
CREATE TABLE CAMs (ID INT NOT NULL PRIMARY KEY, Name TEXT, Tag TEXT, Visible BOOLEAN);
CREATE TABLE CAMTools (CamID INT NOT NULL, ToolNr INT NOT NULL, Transferred BOOLEAN, UserModel BOOLEAN,
    PRIMARY KEY (CamID, ToolNr));
CREATE TABLE Classes (Nr INT NOT NULL PRIMARY KEY, Name TEXT, Comment TEXT);
CREATE TABLE CoolentTypes (Nr INT NOT NULL PRIMARY KEY, CoolentType TEXT);
CREATE TABLE Machines (Nr INT NOT NULL PRIMARY KEY, Name TEXT, TRelation BOOLEAN);
CREATE TABLE ToolLists (Nr INT NOT NULL PRIMARY KEY, Ident TEXT, Descript TEXT, GDate DATETIME, MDate DATETIME,
    GSign TEXT, MSign TEXT, MachineNr INT, MatClassNr INT, MaterialNr INT, [Order] TEXT, Who TEXT, NCP TEXT,
    Rem TEXT, TDate TEXT, FileName TEXT, InfoLink TEXT, IsJobToolList BOOLEAN);
CREATE TABLE ToolList (Nr INT NOT NULL PRIMARY KEY, ToolListNr INT, ToolNr INT, T INT, Station INT, Revolver INT,
    Orientation INT, [Size] REAL, S INT, D INT, H INT, D2 INT, H2 INT, D3 INT, H3 INT, [Time] INT,
    OperatingTime INT, Rem TEXT, How TEXT, ToolQuantity REAL, Pos INT);
CREATE TABLE CutData (Nr INT NOT NULL PRIMARY KEY, ToolNr INT, MatClassNr INT, MaterialNr INT, ap REAL, ae REAL,
    S INT, F REAL, Vc REAL, fz REAL, Rem TEXT, Metric BOOLEAN, CoolentType INT, TypeOfCut INT, DM REAL);
CREATE TABLE Materials (Nr INT NOT NULL PRIMARY KEY, Description TEXT, Quality TEXT, StNr TEXT);
CREATE TABLE MatClasses (Nr INT NOT NULL PRIMARY KEY, DMC TEXT, Description TEXT, Quality TEXT, MatGroup2Nr INT);
CREATE TABLE MatGroups2 (Nr INT NOT NULL PRIMARY KEY, MatGroup1Nr INT);
CREATE TABLE TypeOfCut (Nr INT NOT NULL PRIMARY KEY, TypeOfCut TEXT);
CREATE TABLE MatchCodes (ID INT NOT NULL PRIMARY KEY, Nr INT, Code TEXT, [Text] TEXT, OwnerNr SMALLINT);
ALTER TABLE Parts ADD COLUMN DMChange BOOLEAN;
