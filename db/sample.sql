-- Sample data for the example program (run after schema.sql).
INSERT INTO Owner (Nr, Description, OName, Expert) VALUES (1, 'Own tools', 'OWN', 0);
INSERT INTO Owner (Nr, Description, OName, Expert) VALUES (2, 'Drill expert', 'DRX', -1);
INSERT INTO Locations (LocationId, Name, Dimensions, UpLocationId, LocationTypeId) VALUES (1, 'Store', 1, NULL, 1);
INSERT INTO Locations (LocationId, Name, Dimensions, UpLocationId, LocationTypeId) VALUES (2, 'Shelf A', 2, 1, 2);
-- German texts of the revision-tracking dialog (shown when the user interface language is German).
INSERT INTO LangEntries (AppName, Lang, Section, Entry, Caption) VALUES ('RCTool', 'de', 'RCSettingsForm', 'RCSettingsForm', 'Revisionsverfolgung - Einstellungen');
INSERT INTO LangEntries (AppName, Lang, Section, Entry, Caption) VALUES ('RCTool', 'de', 'RCSettingsForm', 'gbx_RTOnFor', 'Verfolgung eingeschaltet für:');
INSERT INTO LangEntries (AppName, Lang, Section, Entry, Caption) VALUES ('RCTool', 'de', 'RCSettingsForm', 'chk_Parts', 'Werkzeugkomponenten');
INSERT INTO LangEntries (AppName, Lang, Section, Entry, Caption) VALUES ('RCTool', 'de', 'RCSettingsForm', 'chk_Tools', 'Werkzeugbaugruppen');
INSERT INTO LangEntries (AppName, Lang, Section, Entry, Caption) VALUES ('RCTool', 'de', 'RCSettingsForm', 'chk_Toollists', 'Werkzeuglisten');
INSERT INTO LangEntries (AppName, Lang, Section, Entry, Caption) VALUES ('RCTool', 'de', 'RCSettingsForm', 'gbx_RTMode', 'Verfolgungsmodus');
INSERT INTO LangEntries (AppName, Lang, Section, Entry, Caption) VALUES ('RCTool', 'de', 'RCSettingsForm', 'rbt_ISOMode', 'ISO-Modus');
INSERT INTO LangEntries (AppName, Lang, Section, Entry, Caption) VALUES ('RCTool', 'de', 'RCSettingsForm', 'rbt_FDAMode', 'FDA-Modus');
INSERT INTO LangEntries (AppName, Lang, Section, Entry, Caption) VALUES ('RCTool', 'de', 'RCSettingsForm', 'rbt_NoMode', 'keiner');
INSERT INTO LangEntries (AppName, Lang, Section, Entry, Caption) VALUES ('RCTool', 'de', 'RCSettingsForm', 'btn_Cancel', 'Abbrechen');
-- Platform entities B: a machine, two tools with their parts, cut data, part defaults, owner prices.
INSERT INTO Owner (Nr, Description, OName, Expert, PriceDate, [Currency]) VALUES (3, 'Catalog data', 'GalviDex', 0, '2024-01-01 00:00:00', 'EUR');
INSERT INTO OwnerPrices (Nr, PriceDate, [Currency], Description) VALUES (1, '2023-01-01 00:00:00', 'EUR', 'Prices 2023');
INSERT INTO OwnerPrices (Nr, PriceDate, [Currency], Description) VALUES (2, '2024-01-01 00:00:00', 'USD', 'Prices 2024');
INSERT INTO Groups (ID, Nr, OwnerNr, Name1) VALUES (65537, 1, 1, 'Milling');
INSERT INTO Machines (Nr, ShowFS, PresetFileDef) VALUES (1, -1, 'preset.cfg');
INSERT INTO Tools (Nr, [T-Number], ToolLife, Descript, Design, Sort, [Size], NonMetric, MaskNr, DMC, Teeth)
    VALUES (1, 1, 5400, 'Shell mill D50', 'SM50', 'Milling', 50, 0, 1, 50, 4);
INSERT INTO Tools (Nr, [T-Number], ToolLife, Descript, Design, Sort, [Size], NonMetric, MaskNr, DMC, Teeth)
    VALUES (2, 2, 1800, 'Drill D10', 'DR10', 'Drilling', 10, 0, 2, 10, 2);
INSERT INTO Parts (ID, UNr, MID, Descript, Design, OwnerNr, Weight, OPrice, AddOn, NameGiving, Cutter, MeasurePoint, MaskNr, MasksSubNr, ZMin)
    VALUES (1, 1001, 'SM50-22', 'Shell mill body D50', 'SM50', 0, 0.8, 0, 0, -1, 0, 0, 1, 1, 40);
INSERT INTO Parts (ID, UNr, MID, Descript, Design, OwnerNr, Weight, OPrice, AddOn, NameGiving, Cutter, MeasurePoint, MaskNr)
    VALUES (2, 1002, 'SEKT1204', 'Insert SEKT 1204', 'SEKT', 2, 0.01, 7.5, 0, 0, -1, 0, 1);
INSERT INTO Parts (ID, UNr, MID, Descript, Design, OwnerNr, Weight, OPrice, AddOn, NameGiving, Cutter, MeasurePoint)
    VALUES (3, 1003, 'HSK63-A22', 'Arbor HSK63 A22', 'HSK63', 0, 1.9, 0, 0, 0, 0, 0);
INSERT INTO Parts (ID, UNr, MID, Descript, Design, OwnerNr, Weight, OPrice, AddOn, NameGiving, Cutter, MeasurePoint)
    VALUES (4, 1004, 'TW-T20', 'Torx key T20', 'T20', 0, 0.02, 0, -1, 0, 0, 0);
INSERT INTO Parts (ID, UNr, MID, Descript, Design, OwnerNr, Weight, OPrice, AddOn, NameGiving, Cutter, MeasurePoint)
    VALUES (5, 1005, 'DR10', 'Drill D10', 'DR10', 0, 0.1, 0, 0, -1, 0, 0);
INSERT INTO ToolParts (ToolNr, Pos, PartID, Nbr) VALUES (1, 1, 3, 1);
INSERT INTO ToolParts (ToolNr, Pos, PartID, Nbr) VALUES (1, 2, 1, 1);
INSERT INTO ToolParts (ToolNr, Pos, PartID, Nbr) VALUES (1, 3, 2, 4);
INSERT INTO ToolParts (ToolNr, Pos, PartID, Nbr) VALUES (2, 1, 3, 1);
INSERT INTO ToolParts (ToolNr, Pos, PartID, Nbr) VALUES (2, 2, 5, 1);
INSERT INTO SiteParts (PartID, SiteNr, Stock, Available, Price, Place, PSUsed) VALUES (1, 1, 2, 2, 120, 'A-01', -1);
INSERT INTO SiteParts (PartID, SiteNr, Stock, Available, Price, Place, PSUsed) VALUES (3, 1, 5, 4, 80, 'A-02', -1);
INSERT INTO CoolentTypes (Nr, CoolentType) VALUES (1, 'Emulsion');
INSERT INTO TypeOfCut (Nr, TypeOfCut) VALUES (1, 'Roughing');
INSERT INTO MatClasses (Nr, DMC, Description, Quality) VALUES (1, 'P', 'Steel', 'unalloyed');
INSERT INTO Materials (Nr, StNr, Description, Quality) VALUES (1, '1.0503', 'C45', 'normalized');
INSERT INTO CutData (Nr, Vc, ap, ae, DM, fz, Teeth, Metric, Rem, MaterialNr, MatClassNr, CoolentType, PartId, TypeOfCut)
    VALUES (1, 200, 2, 40, 50, 0.1, 4, 0, 'steel roughing', 1, 1, 1, 2, 1);
INSERT INTO Masks (Nr, [Text], Code) VALUES (1, 'Milling cutter', 'MC');
INSERT INTO MasksSub (Nr, MaskNr) VALUES (1, 1);
INSERT INTO PartsDefaults (Nr, ValF, MaskNr, MasksSubNr, FieldName, InheritValues, Hidden) VALUES (1, 10, NULL, NULL, 'DMC', 0, 0);
INSERT INTO PartsDefaults (Nr, ValF, MaskNr, MasksSubNr, FieldName, InheritValues, Hidden) VALUES (2, 20, 1, NULL, 'DMC', 0, 0);
INSERT INTO PartsDefaults (Nr, ValF, MaskNr, MasksSubNr, FieldName, InheritValues, Hidden) VALUES (3, NULL, 1, 1, 'DMC', -1, 0);
INSERT INTO PartsDefaults (Nr, ValC, MaskNr, MasksSubNr, FieldName, InheritValues, Hidden) VALUES (4, NULL, NULL, NULL, 'InfoLink2', -1, -1);

-- Platform entities A: two sites (this workstation at site 1), users anna (admins, password
-- "secret") and ben (storekeepers at site 1, no password), accounts and booking paths.
UPDATE LanriNor SET SiteNr = 1;
INSERT INTO Sites (Nr, Name) VALUES (1, 'Main plant');
INSERT INTO Sites (Nr, Name) VALUES (2, 'Branch');
INSERT INTO AppUsers (AppUserId, Name, PHash) VALUES (1, 'anna', '8CF2A80E28B61589537ED7DF73D44771');
INSERT INTO AppUsers (AppUserId, Name, PHash) VALUES (2, 'ben', 'E589EFC1EE4057B89F567D7AB4CCE570');
INSERT INTO AppUserRoles (UserRoleId, UserRole) VALUES (1, 'admins');
INSERT INTO AppUserRoles (UserRoleId, UserRole) VALUES (2, 'storekeepers');
INSERT INTO AppRoleUsers (UserRoleId, AppUserId) VALUES (1, 1);
INSERT INTO AppRoleUsers (UserRoleId, AppUserId) VALUES (2, 2);
INSERT INTO AppUserRights (UserRoleId, Name) VALUES (1, 'Administration');
INSERT INTO AppUserRights (UserRoleId, Name) VALUES (2, 'Logistics');
INSERT INTO RoleSites (UserRoleId, SiteNr) VALUES (2, 1);
INSERT INTO ActionTypes (Nr, Caption, Color) VALUES (0, 'Issue', 255);
INSERT INTO ActionTypes (Nr, Caption, Color) VALUES (4, 'Increase inventory', 65280);
INSERT INTO ActionTypes (Nr, Caption, Color) VALUES (8, 'Transfer', 16711680);
INSERT INTO Accounts (Nr, AccountTypeNr, Caption, SiteNr) VALUES (1, 0, 'Stock main plant', 1);
INSERT INTO Accounts (Nr, AccountTypeNr, Caption, SiteNr) VALUES (2, 1, 'Machine hall', 1);
INSERT INTO Accounts (Nr, AccountTypeNr, Caption, SiteNr) VALUES (3, 0, 'Stock branch', 2);
INSERT INTO Accounts (Nr, AccountTypeNr, Caption, SiteNr) VALUES (4, 4, 'Inventory', 1);
INSERT INTO RoleActionAccounts (ActionTypeNr, UserRoleId, AccountNrFrom, AccountNrTo, Caption) VALUES (4, 2, 4, 1, 'Count in');
INSERT INTO RoleActionAccounts (ActionTypeNr, UserRoleId, AccountNrFrom, AccountNrTo, Caption) VALUES (0, 2, 1, 2, 'Issue to the machines');
INSERT INTO RoleActionAccounts (ActionTypeNr, UserRoleId, AccountNrFrom, AccountNrTo, Caption) VALUES (8, 1, 1, 3, 'To the branch');

-- Platform entities C: job templates with their steps, status texts of the job steps (language PCS).
INSERT INTO JobMaster (ID, Name, JobType, UseDefaultPrinter, Preset, DelPresetFile, AutoUnload) VALUES (1, 'Quick job', 1, -1, 0, 0, -1);
INSERT INTO JobMaster (ID, Name, JobType, UseDefaultPrinter, Preset, DelPresetFile, AutoUnload) VALUES (2, 'Full job', 4, -1, -1, 0, -1);
INSERT INTO JobSteps (JobMasterId, JobStep, AutoNext, PreHalt, PreHidden, PostErr, PostHidden) VALUES (1, 10, 0, -1, 0, -1, 0);
INSERT INTO JobSteps (JobMasterId, JobStep, AutoNext, PreHalt, PreHidden, PostErr, PostHidden) VALUES (1, 50, 0, -1, 0, -1, 0);
INSERT INTO JobSteps (JobMasterId, JobStep, AutoNext, PreHalt, PreHidden, PostErr, PostHidden) VALUES (2, 10, 0, -1, 0, -1, 0);
INSERT INTO JobSteps (JobMasterId, JobStep, AutoNext, PreHalt, PreHidden, PostErr, PostHidden) VALUES (2, 20, -1, -1, 0, -1, 0);
INSERT INTO LangEntries (AppName, Lang, Section, Entry, Caption) VALUES ('PCS', 'en', 'JobStatus', 'E10Done', 'Planned');
INSERT INTO LangEntries (AppName, Lang, Section, Entry, Caption) VALUES ('PCS', 'en', 'JobStatus', 'E50Done', 'Tools ready');
INSERT INTO LangEntries (AppName, Lang, Section, Entry, Caption) VALUES ('PCS', 'en', 'JobStatus', 'F20Done', 'Tools reserved');
-- Platform dialogs: what the search dialogs, the expert tiles and the entity form show.
INSERT INTO Owner (Nr, Description, OName, Expert) VALUES (4, 'Milling expert', 'MIX', -1);
INSERT INTO RCStates (ID, Name) VALUES (1, 'Edit');
INSERT INTO RCStates (ID, Name) VALUES (2, 'Release');
INSERT INTO RCStates (ID, Name) VALUES (3, 'Lock');
INSERT INTO RCStates (ID, Name) VALUES (4, 'Archive');
INSERT INTO Classes (Nr, Name, Comment) VALUES (1, 'Milling cutters', 'face and shell mills');
INSERT INTO Classes (Nr, Name, Comment) VALUES (2, 'Drills', 'twist drills');
UPDATE Machines SET Name = 'DMU 50', Rem = '5-axis', DisableTools = 0, DisableToolLists = 0 WHERE Nr = 1;
INSERT INTO Machines (Nr, ShowFS, Name, Rem, DisableTools, DisableToolLists) VALUES (2, 0, 'NLX 2500', 'lathe', 0, 0);
INSERT INTO Machines (Nr, ShowFS, Name, Rem, DisableTools, DisableToolLists) VALUES (3, 0, 'Old drill press', 'tools not kept', -1, -1);
UPDATE Tools SET ClassNr = 1, MachineNr = 1, KeyWord = 'mill', Preferred = -1 WHERE Nr = 1;
UPDATE Tools SET ClassNr = 2, MachineNr = 2, KeyWord = 'drill', Preferred = 0 WHERE Nr = 2;
INSERT INTO Tools (Nr, [T-Number], ToolLife, Descript, Design, Sort, [Size], NonMetric, DMC, ClassNr, MachineNr, KeyWord)
    VALUES (3, 3, 2400, 'Drill D6', 'DR6', 'Drilling', 6, 0, 6, 2, 1, 'drill');
INSERT INTO ToolLists (Nr, Ident, Descript, MachineNr, NCP) VALUES (1, 'TL-1001', 'Housing side 1', 1, 'O1001');
INSERT INTO ToolLists (Nr, Ident, Descript, MachineNr, NCP) VALUES (2, 'TL-1002', 'Housing side 2', 1, 'O1002');
INSERT INTO ToolLists (Nr, Ident, Descript, MachineNr, NCP) VALUES (3, 'TL-2001', 'Shaft', 2, 'O2001');
INSERT INTO ToolList (ToolListNr, ToolNr, T, Pos) VALUES (1, 1, 1, 1);
INSERT INTO ToolList (ToolListNr, ToolNr, T, Pos) VALUES (1, 3, 3, 2);
INSERT INTO ToolList (ToolListNr, ToolNr, T, Pos) VALUES (3, 2, 2, 1);
INSERT INTO NCMachines (Nr, Name) VALUES (1, 'DMU 50');
INSERT INTO NCMachines (Nr, Name) VALUES (2, 'NLX 2500');
INSERT INTO NCFolderStati (Nr, Descript, Pos) VALUES (1, 'In work', 1);
INSERT INTO NCFolderStati (Nr, Descript, Pos) VALUES (2, 'Released', 2);
INSERT INTO AppUserRoleLinks (UserRoleId, AppUserId) VALUES (1, 1);
INSERT INTO NCRoleMachines (UserRoleId, NCMachineNr) VALUES (1, 1);
INSERT INTO NCRoleMachines (UserRoleId, NCMachineNr) VALUES (1, 2);
INSERT INTO NCRoleFolderStati (UserRoleId, NCFolderStatusNr) VALUES (1, 1);
INSERT INTO NCRoleFolderStati (UserRoleId, NCFolderStatusNr) VALUES (1, 2);
INSERT INTO NCFolders (Nr, Name, Descript1, NCMachineNr, NCFolderStatusNr) VALUES (1, 'Housing', 'side 1 and 2', 1, 1);
INSERT INTO NCFolders (Nr, Name, Descript1, NCMachineNr, NCFolderStatusNr) VALUES (2, 'Shaft', 'turning', 2, 2);
INSERT INTO Locations (LocationId, Name, Dimensions, UpLocationId, LocationTypeId, JobMasterId) VALUES (3, 'DMU 50 magazine', 1, NULL, 1, 1);
INSERT INTO LocationPlaces (ID, LocationId, Dim1, Name) VALUES (1, 2, 1, 'A-01');
INSERT INTO LocationPlaces (ID, LocationId, Dim1, Name) VALUES (2, 2, 2, 'A-02');
INSERT INTO ToolDuplos (ID, ToolNr, DuploNr, CurLoc, CurPlace, Locked, OriginState) VALUES (1, 1, 1, 2, 1, 0, 1);
INSERT INTO ToolDuplos (ID, ToolNr, DuploNr, CurLoc, CurPlace, Locked, OriginState) VALUES (2, 1, 2, 2, 2, 0, 1);
INSERT INTO ToolDuplos (ID, ToolNr, DuploNr, CurLoc, CurPlace, Locked, OriginState) VALUES (3, 2, 1, 3, NULL, 0, 1);
INSERT INTO Jobs (ID, OrderNo, MLocationId, EndDate, Qty, Status, ToolListNr) VALUES (1, 'A-4711', 3, '2026-03-02 00:00:00', 10, 10, 1);
INSERT INTO Jobs (ID, OrderNo, MLocationId, EndDate, Qty, Status, ToolListNr) VALUES (2, 'A-4712', 3, '2026-03-09 00:00:00', 25, 50, 2);
INSERT INTO JobDuplos (JobId, DuploId) VALUES (1, 1);
INSERT INTO JobDuplos (JobId, DuploId) VALUES (2, 1);
INSERT INTO JobDuplos (JobId, DuploId) VALUES (2, 2);
INSERT INTO LangEntries (AppName, Lang, Section, Entry, Caption) VALUES ('WTT', 'en', 'ExpertSelectForm', 'ExpertSelectForm', 'Select an expert');
