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

-- Platform entities A
-- Sites, users with their roles, rights and allowed sites. AppUserId and UserRoleId are mapped to
-- int properties, so they are INT keys here (an INTEGER autonumber would read back as Int64).
CREATE TABLE IF NOT EXISTS Sites (Nr INT NOT NULL PRIMARY KEY, Name TEXT);
CREATE TABLE IF NOT EXISTS AppUsers (AppUserId INT NOT NULL PRIMARY KEY, Name TEXT, PHash TEXT);
CREATE TABLE IF NOT EXISTS AppUserRoles (UserRoleId INT NOT NULL PRIMARY KEY, UserRole TEXT);
CREATE TABLE IF NOT EXISTS AppRoleUsers (UserRoleId INT NOT NULL, AppUserId INT NOT NULL, PRIMARY KEY (UserRoleId, AppUserId));
CREATE TABLE IF NOT EXISTS AppUserRights (Nr INTEGER PRIMARY KEY, UserRoleId INT, Name TEXT);
CREATE TABLE IF NOT EXISTS RoleSites (UserRoleId INT NOT NULL, SiteNr INT NOT NULL, PRIMARY KEY (UserRoleId, SiteNr));
-- Logistics: accounts per site, bookings (actions) between them, the booking paths each role may
-- use, job orders and addresses; a part's stock at each site.
CREATE TABLE IF NOT EXISTS Accounts (Nr INTEGER PRIMARY KEY, AccountTypeNr INT, Caption TEXT, SiteNr INT);
CREATE TABLE IF NOT EXISTS ActionTypes (Nr INT NOT NULL PRIMARY KEY, Caption TEXT, Color INT);
CREATE TABLE IF NOT EXISTS Actions (Nr INTEGER PRIMARY KEY, TID INT, ActionTypeNr INT, AccountNrFrom INT, AccountNrTo INT,
    PartID INT, [Value] INT, Debit INT, DateStart DATETIME, DateEnd DATETIME, UserName TEXT, State SMALLINT, [Text] TEXT,
    AddressNr INT, CommissionNr INT, [MID] TEXT, Price REAL);
CREATE TABLE IF NOT EXISTS RoleActionAccounts (Nr INTEGER PRIMARY KEY, ActionTypeNr INT, UserRoleId INT, AccountNrFrom INT,
    AccountNrTo INT, Caption TEXT);
CREATE TABLE IF NOT EXISTS Commissions (Nr INTEGER PRIMARY KEY, Caption TEXT(20), Subject TEXT, AddressNr INT, [Text] TEXT,
    DateStart DATETIME, DateEnd DATETIME, State SMALLINT);
CREATE TABLE IF NOT EXISTS Addresses (Nr INTEGER PRIMARY KEY, Caption TEXT);
CREATE TABLE IF NOT EXISTS Parts (ID INTEGER PRIMARY KEY, UNr INT, UID TEXT, Descript TEXT, Design TEXT, Sort TEXT,
    Keyword TEXT, PartPicID INT);
CREATE TABLE IF NOT EXISTS SiteParts (ID INTEGER PRIMARY KEY, PartID INT, SiteNr INT, Stock SMALLINT, Available SMALLINT,
    Price REAL, Place TEXT, PSUsed BOOLEAN);
