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
CREATE TABLE Tools (Nr INTEGER PRIMARY KEY, [T-Number] INT, MachineNr INT, Descript TEXT, Design TEXT, Sort TEXT,
    Coolent BOOLEAN, CoolentType INT, CenterCut BOOLEAN, Sense INT, Teeth INT, CRadius REAL, DMC REAL,
    NonMetric BOOLEAN, LColl REAL, X1 REAL, Z1 REAL, Dp REAL, MaskNr SMALLINT, C1 TEXT, C2 TEXT, C3 TEXT, C4 TEXT,
    C5 TEXT, C6 TEXT, C7 TEXT, C8 TEXT, C9 TEXT, C10 TEXT, C11 TEXT, C12 TEXT, C13 TEXT, C14 TEXT, C15 TEXT,
    Width REAL, CWidth REAL, Length REAL, p REAL, RColl REAL, CLength REAL, CArc REAL, CMainArc REAL, g REAL, Da REAL,
    La REAL, v2 REAL, OldName TEXT, Drawing BLOB, ClassNr INT, Weight REAL, Xc REAL, MSign TEXT, ReplacedBy INT,
    MDate DATETIME, Orientation INT, [Size] REAL, StockState INT, ToolLife INT, Price REAL, KeyWord TEXT,
    Preferred BOOLEAN);
CREATE TABLE Parts (ID INT PRIMARY KEY, UNr INT, MID TEXT, UID TEXT, Descript TEXT, Design TEXT, Sort TEXT,
    KeyWord TEXT, OwnerNr SMALLINT, Weight REAL, OPrice REAL, AddOn BOOLEAN, Following SMALLINT, Coolent BOOLEAN,
    UActiv BOOLEAN, How TEXT, NonMetric BOOLEAN, AdjDM BOOLEAN, DMChange BOOLEAN, NameGiving BOOLEAN,
    MeasurePoint BOOLEAN, DMC REAL, DMMin REAL, DMMax REAL, AdjArc BOOLEAN, CArc REAL, ArcInfluence SMALLINT,
    ZInfluence REAL, XInfluence REAL, AdjZ BOOLEAN, ZMax REAL, ZMin REAL, Adapter BOOLEAN, Clutch BOOLEAN,
    Cutter BOOLEAN, MaskNr SMALLINT, MasksSubNr SMALLINT, InfoLink2 TEXT, InfoLink3 TEXT, PartPicID INT, MatchM1 INT,
    MatchMMode1 SMALLINT, MatchSize1 REAL, MatchC1 INT, MatchCMode1 SMALLINT, MatchCMin1 REAL, MatchCMax1 REAL,
    MatchC2 INT, MatchCMode2 SMALLINT, MatchCMin2 REAL, MatchCMax2 REAL, MatchC3 INT, MatchCMode3 SMALLINT,
    MatchCMin3 REAL, MatchCMax3 REAL, DMNose REAL, Length REAL, DMConflict REAL, CFreeArc REAL, NeckDia REAL,
    UseLength REAL, ZNose REAL, CLength REAL, CMainArc REAL, CRadius REAL, Sense INT, YInfluence REAL, CWidth REAL,
    ZConflict REAL, ArcInfluenceX REAL, ArcInfluenceZ REAL, Standard BOOLEAN, DINNorm TEXT, ISONorm TEXT,
    SpinArc REAL, SpinDir INT, UClass INT, Adapt TEXT, Rem1 TEXT, Rem2 TEXT, Preferred BOOLEAN, GroupID INT);
CREATE TABLE ToolParts (ToolNr INT NOT NULL, Pos SMALLINT NOT NULL, PartID INT, Nbr SMALLINT, How TEXT,
    AdjDMVal REAL, AdjZVal REAL, AdjArcVal REAL, AdjXVal REAL, PRIMARY KEY (ToolNr, Pos));
-- Platform entities B: tool lists, tools and parts, cut data, part defaults and validation rules.
-- ToolLists.Nr and Parts.ID are autonumbers that the code reads as Int32, so they are INT keys
-- numbered by a trigger (the next number after the highest) instead of INTEGER (Int64) keys.
CREATE TABLE ToolLists (Nr INT PRIMARY KEY, Ident TEXT, Descript TEXT, MatClassNr INT, MaterialNr INT,
    MachineNr INT, [Order] TEXT, Who TEXT, NCP TEXT, Rem TEXT, FileName TEXT, InfoLink TEXT, RevisionTag TEXT,
    TDate TEXT, GSign TEXT, MSign TEXT, GDate DATETIME, MDate DATETIME, IsJobToolList BOOLEAN);
CREATE TRIGGER ToolListsNr AFTER INSERT ON ToolLists WHEN NEW.Nr IS NULL
BEGIN UPDATE ToolLists SET Nr = (SELECT IFNULL(MAX(Nr), 0) + 1 FROM ToolLists) WHERE rowid = NEW.rowid; END;
CREATE TABLE ToolList (Nr INTEGER PRIMARY KEY, ToolListNr INT, ToolNr INT, T INT, Pos SMALLINT, S INT,
    D INT, H INT, D2 INT, H2 INT, D3 INT, H3 INT, [Time] INT, OperatingTime INT, [Size] REAL, Revolver INT, Speed INT,
    Feed REAL, ToolQuantity REAL, Station INT, Orientation INT, Rem TEXT, How TEXT);
CREATE TABLE ToolListAddOn (Nr INTEGER PRIMARY KEY, ToolListNr INT, APartID INT, Pos SMALLINT,
    Nbr SMALLINT, Rem TEXT, How TEXT);
CREATE TABLE RCTools (ID INTEGER PRIMARY KEY, ToolsNr INT, Revision INT, ChangeToState INT);
CREATE TABLE RCToolLists (ID INTEGER PRIMARY KEY, ToolListsNr INT, Revision INT, ChangeToState INT);
CREATE TABLE Machines (Nr INTEGER PRIMARY KEY, ShowFS BOOLEAN, PresetFileDef TEXT, Name TEXT, TRelation BOOLEAN,
    Rem TEXT, DisableTools BOOLEAN DEFAULT 0, DisableToolLists BOOLEAN DEFAULT 0);
CREATE TRIGGER PartsID AFTER INSERT ON Parts WHEN NEW.ID IS NULL
BEGIN UPDATE Parts SET ID = (SELECT IFNULL(MAX(ID), 0) + 1 FROM Parts) WHERE rowid = NEW.rowid; END;
CREATE TABLE SiteParts (ID INTEGER PRIMARY KEY, PartID INT, SiteNr INT, Stock SMALLINT,
    Available SMALLINT, Price REAL, Place TEXT, PSUsed BOOLEAN);
CREATE TABLE PartPics (ID INTEGER PRIMARY KEY, OwnerNr SMALLINT, Name1 TEXT, Name2 TEXT, PicDetail BLOB);
CREATE TABLE CutData (Nr INTEGER PRIMARY KEY, Vc REAL, ap REAL, ae REAL, DM REAL, fz REAL, P REAL,
    L REAL, tc REAL, Teeth INT, F REAL, S INT, [Time] INT, Metric BOOLEAN, Rem TEXT, MaterialNr INT, MatClassNr INT,
    CoolentType INT, ToolNr INT, PartId INT, TypeOfCut INT);
CREATE TABLE CoolentTypes (Nr INTEGER PRIMARY KEY, CoolentType TEXT);
CREATE TABLE TypeOfCut (Nr INTEGER PRIMARY KEY, TypeOfCut TEXT);
CREATE TABLE Materials (Nr INTEGER PRIMARY KEY, StNr TEXT, Description TEXT, Quality TEXT);
CREATE TABLE MatClasses (Nr INTEGER PRIMARY KEY, DMC TEXT, Description TEXT, Quality TEXT, MatGroup2Nr INT);
CREATE TABLE Masks (Nr INT PRIMARY KEY, [Text] TEXT, Code TEXT);
CREATE TABLE MasksSub (Nr INTEGER PRIMARY KEY, MaskNr SMALLINT);
CREATE TABLE PartsDefaults (Nr INT PRIMARY KEY, ValC TEXT, ValL INT, ValF FLOAT, ValB BOOLEAN,
    MaskNr SMALLINT, MasksSubNr SMALLINT, FieldName TEXT, InheritValues BOOLEAN, Hidden BOOLEAN);
CREATE TABLE PartsValidation (Nr INTEGER PRIMARY KEY, MaskNr SMALLINT, MasksSubNr SMALLINT, VRule TEXT,
    VMessage TEXT, InheritValues BOOLEAN);
CREATE TABLE CustomData (Nr INT PRIMARY KEY, CNamespace TEXT, CName TEXT, Pos INT, ValC TEXT, ValL INT,
    ValF FLOAT, ValB BOOLEAN, ValD DATETIME, GDate DATETIME, GUser TEXT, MDate DATETIME, MUser TEXT, PartID INT,
    ToolNr INT, ToolListNr INT, CutDataNr INT, NCFolderNr INT);
CREATE TABLE OwnerPrices (Nr INT PRIMARY KEY, PriceDate DATETIME, [Currency] TEXT, Description TEXT);
-- Catalog tables whose rows belong to an owner: ID = OwnerNr * 65536 + Nr.
CREATE TABLE Groups (ID INT PRIMARY KEY, Nr INT, OwnerNr SMALLINT, Name1 TEXT, Name2 TEXT, Rem1 TEXT,
    Rem2 TEXT, Active BOOLEAN, UpperGroup INT);
-- Platform entities A
-- Sites, users with their roles, rights and allowed sites. AppUserId and UserRoleId are mapped to
-- int properties, so they are INT keys here (an INTEGER autonumber would read back as Int64).
CREATE TABLE Sites (Nr INT NOT NULL PRIMARY KEY, Name TEXT);
CREATE TABLE AppUsers (AppUserId INT NOT NULL PRIMARY KEY, Name TEXT, PHash TEXT);
CREATE TABLE AppUserRoles (UserRoleId INT NOT NULL PRIMARY KEY, UserRole TEXT);
CREATE TABLE AppRoleUsers (UserRoleId INT NOT NULL, AppUserId INT NOT NULL, PRIMARY KEY (UserRoleId, AppUserId));
CREATE TABLE AppUserRights (Nr INTEGER PRIMARY KEY, UserRoleId INT, Name TEXT);
CREATE TABLE RoleSites (UserRoleId INT NOT NULL, SiteNr INT NOT NULL, PRIMARY KEY (UserRoleId, SiteNr));
-- Logistics: accounts per site, bookings (actions) between them, the booking paths each role may
-- use, job orders and addresses; a part's stock at each site.
CREATE TABLE Accounts (Nr INTEGER PRIMARY KEY, AccountTypeNr INT, Caption TEXT, SiteNr INT);
CREATE TABLE ActionTypes (Nr INT NOT NULL PRIMARY KEY, Caption TEXT, Color INT);
CREATE TABLE Actions (Nr INTEGER PRIMARY KEY, TID INT, ActionTypeNr INT, AccountNrFrom INT, AccountNrTo INT,
    PartID INT, [Value] INT, Debit INT, DateStart DATETIME, DateEnd DATETIME, UserName TEXT, State SMALLINT, [Text] TEXT,
    AddressNr INT, CommissionNr INT, [MID] TEXT, Price REAL);
CREATE TABLE RoleActionAccounts (Nr INTEGER PRIMARY KEY, ActionTypeNr INT, UserRoleId INT, AccountNrFrom INT,
    AccountNrTo INT, Caption TEXT);
CREATE TABLE Commissions (Nr INTEGER PRIMARY KEY, Caption TEXT(20), Subject TEXT, AddressNr INT, [Text] TEXT,
    DateStart DATETIME, DateEnd DATETIME, State SMALLINT);
CREATE TABLE Addresses (Nr INTEGER PRIMARY KEY, Caption TEXT);

-- Platform entities C
-- Tool copies (duplos) and the places of a location; times are in seconds.
CREATE TABLE ToolDuplos (ID INTEGER PRIMARY KEY, ToolNr INT, DuploNr INT, PrevLoc INT, PrevPlace INT,
    CurLoc INT, CurPlace INT, DefPlace INT, Station INT, T INT, ToolLife INT, D1 INT, D1val FLOAT, H1 INT,
    H1val FLOAT, D2 INT, D2val FLOAT, H2 INT, H2val FLOAT, D3 INT, D3val FLOAT, H3 INT, H3val FLOAT,
    Measured DATETIME, LastUsed DATETIME, Locked BOOLEAN, GDate DATETIME, GUser TEXT, MDate DATETIME, MUser TEXT,
    OriginId INT, OriginState SMALLINT, How TEXT);
CREATE TABLE LocationPlaces (ID INTEGER PRIMARY KEY, LocationId INT, Dim1 INT, Dim2 INT, Dim3 INT,
    Name TEXT, DefTool INT, DefDuploNr INT);
-- Folders of NC programs and what an NC object type does for a verb.
CREATE TABLE NCFolders (Nr INT NOT NULL PRIMARY KEY, Name TEXT, Descript1 TEXT, Descript2 TEXT,
    Descript3 TEXT, DrawingIdx TEXT, WorkSeq TEXT, NCMachineNr INT, NCFolderStatusNr INT);
CREATE TABLE NCObjectTypeVerbs (Nr INT NOT NULL PRIMARY KEY, NCObjectTypeNr INT, NCObjectVerbNr INT,
    Parameter TEXT);
-- Job templates (JobType: 1 easy, 2 brutto, 3 netto, 4 full) and their steps; jobs with the date and user
-- of each main status; the duplos a job uses.
CREATE TABLE JobMaster (ID INTEGER PRIMARY KEY, Name TEXT, JobType INT, ToolListReport TEXT,
    ToolListPrinter TEXT, UseDefaultPrinter BOOLEAN, Preset BOOLEAN, DelPresetFile BOOLEAN, UnloadReport TEXT,
    AutoUnload BOOLEAN);
CREATE TABLE JobSteps (ID INTEGER PRIMARY KEY, JobMasterId INT, JobStep INT, AutoNext BOOLEAN,
    PreCmd TEXT, PreParam TEXT, PreHalt BOOLEAN, PreHidden BOOLEAN, PostCmd TEXT, PostParam TEXT, PostErr BOOLEAN,
    PostHidden BOOLEAN);
CREATE TABLE Jobs (ID INT NOT NULL PRIMARY KEY, OrderNo TEXT, MLocationId INT, PrepDate DATETIME,
    EndDate DATETIME, Rem TEXT, MDate DATETIME, MUser TEXT, Qty INT, GDate DATETIME, GUser TEXT, Status INT,
    ToolListNr INT, PSToolListNr INT, NCFolderNr INT, Effort FLOAT,
    S00Date DATETIME, S00User TEXT, S10Date DATETIME, S10User TEXT, S20Date DATETIME, S20User TEXT,
    S30Date DATETIME, S30User TEXT, S40Date DATETIME, S40User TEXT, S50Date DATETIME, S50User TEXT,
    S60Date DATETIME, S60User TEXT, S70Date DATETIME, S70User TEXT, S80Date DATETIME, S80User TEXT);
CREATE TABLE JobDuplos (ID INTEGER PRIMARY KEY, JobId INT, DuploId INT, ToolListTool INT, How TEXT);
-- The ids a report is run for (WTPrint).
CREATE TABLE IDList (ID INT);
-- WTCAMInterface: the CAM interfaces (CAMs) and the tools each has taken over (CAMTools); the tools'
-- classes (the class comment holds "/UG<class>", the NX class), material groups and the match codes
-- of parts.
CREATE TABLE CAMs (ID INT NOT NULL PRIMARY KEY, Name TEXT, Tag TEXT, Visible BOOLEAN);
CREATE TABLE CAMTools (CamID INT NOT NULL, ToolNr INT NOT NULL, Transferred BOOLEAN, UserModel BOOLEAN,
    PRIMARY KEY (CamID, ToolNr));
CREATE TABLE Classes (Nr INT NOT NULL PRIMARY KEY, Name TEXT, Comment TEXT, ClassGroup2Nr INT);
CREATE TABLE MatGroups2 (Nr INT NOT NULL PRIMARY KEY, MatGroup1Nr INT);
CREATE TABLE MatchCodes (ID INT NOT NULL PRIMARY KEY, Nr INT, Code TEXT, [Text] TEXT, OwnerNr SMALLINT);
-- Platform dialogs
-- The names of the revision states; the installation's settings (AppSettings); the NC machines and
-- folder states a user's roles may see (AppUserRoleLinks is the role-user link the NC queries read).
CREATE TABLE RCStates (ID INT NOT NULL PRIMARY KEY, Name TEXT);
CREATE TABLE AppSettings (Setting TEXT NOT NULL PRIMARY KEY, ValB BOOLEAN, ValC TEXT, ValL INT);
CREATE TABLE NCMachines (Nr INT NOT NULL PRIMARY KEY, Name TEXT);
CREATE TABLE NCFolderStati (Nr INT NOT NULL PRIMARY KEY, Descript TEXT, Pos INT);
CREATE TABLE NCRoleMachines (UserRoleId INT NOT NULL, NCMachineNr INT NOT NULL, PRIMARY KEY (UserRoleId, NCMachineNr));
CREATE TABLE NCRoleFolderStati (UserRoleId INT NOT NULL, NCFolderStatusNr INT NOT NULL, PRIMARY KEY (UserRoleId, NCFolderStatusNr));
CREATE TABLE AppUserRoleLinks (UserRoleId INT NOT NULL, AppUserId INT NOT NULL, PRIMARY KEY (UserRoleId, AppUserId));
