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
INSERT INTO MatClasses (Nr, DMC, Description, Quality, MatGroup2Nr) VALUES (1, 'P1', 'Steel up to 500 N/mm2', '180 HB', 1);
INSERT INTO Materials (Nr, StNr, Description, Quality) VALUES (1, '1.0503', 'C45', 'Unalloyed steel');
INSERT INTO CutData (Nr, Vc, ap, ae, DM, fz, Teeth, Metric, Rem, MaterialNr, MatClassNr, CoolentType, PartId, TypeOfCut)
    VALUES (1, 200, 2, 40, 50, 0.1, 4, 0, 'steel roughing', 1, 1, 1, 2, 1);
INSERT INTO Masks (Nr, [Text], Code) VALUES (1, 'Milling cutter', 'MC');
INSERT INTO MasksSub (Nr, MaskNr) VALUES (1, 1);
INSERT INTO PartsDefaults (Nr, ValF, MaskNr, MasksSubNr, FieldName, InheritValues, Hidden) VALUES (1, 10, NULL, NULL, 'DMC', 0, 0);
INSERT INTO PartsDefaults (Nr, ValF, MaskNr, MasksSubNr, FieldName, InheritValues, Hidden) VALUES (2, 20, 1, NULL, 'DMC', 0, 0);
INSERT INTO PartsDefaults (Nr, ValF, MaskNr, MasksSubNr, FieldName, InheritValues, Hidden) VALUES (3, NULL, 1, 1, 'DMC', -1, 0);
INSERT INTO PartsDefaults (Nr, ValC, MaskNr, MasksSubNr, FieldName, InheritValues, Hidden) VALUES (4, NULL, NULL, NULL, 'InfoLink2', -1, -1);
INSERT INTO PartsValidation (Nr, MaskNr, MasksSubNr, VRule, VMessage) VALUES (1, NULL, NULL, '[UNr] >= 1000', 'A part number has four digits at least.');
INSERT INTO PartsValidation (Nr, MaskNr, MasksSubNr, VRule, VMessage) VALUES (2, 1, NULL, '[UNr] < 2000', 'Milling cutter parts are numbered below 2000.');
INSERT INTO PartsValidation (Nr, MaskNr, MasksSubNr, VRule, VMessage) VALUES (3, 1, 1, '[UNr] >= 1100', 'Shell mill bodies are numbered from 1100.');

-- Platform entities A: two sites (this workstation at site 1), users anna (admins, password
-- "secret") and ben (storekeepers at site 1, no password), accounts and booking paths.
UPDATE LanriNor SET SiteNr = 1;
INSERT INTO Sites (Nr, Name) VALUES (1, 'Main plant');
INSERT INTO Sites (Nr, Name) VALUES (2, 'Branch');
INSERT INTO AppUsers (AppUserId, Name, PHash) VALUES (1, 'anna', '8CF2A80E28B61589537ED7DF73D44771');
INSERT INTO AppUsers (AppUserId, Name, PHash) VALUES (2, 'ben', 'E589EFC1EE4057B89F567D7AB4CCE570');
INSERT INTO AppUserRoles (UserRoleId, UserRole) VALUES (1, 'admins');
INSERT INTO AppUserRoles (UserRoleId, UserRole) VALUES (2, 'storekeepers');
INSERT INTO AppUserRoleLinks (UserRoleId, AppUserId) VALUES (1, 1);
INSERT INTO AppUserRoleLinks (UserRoleId, AppUserId) VALUES (2, 2);
INSERT INTO AppUserRights (UserRoleId, Name) VALUES (1, 'Administration');
INSERT INTO AppUserRights (UserRoleId, Name) VALUES (2, 'Logistics');
INSERT INTO AppUserSettings (AppUserId, Setting, ValC) VALUES (1, 'MaterialField1', 'StNr');
INSERT INTO AppUserSettings (AppUserId, Setting, ValC) VALUES (2, 'MaterialField1', 'StNr');
INSERT INTO AppUserSettings (AppUserId, Setting, ValC) VALUES (2, 'MaterialField2', 'Description');
INSERT INTO AppUserSettings (AppUserId, Setting, ValL) VALUES (2, 'MasterOwnerNr', 1);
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

-- Platform entities C (2): a machine whose jobs follow the quick job template, one copy of tool 1 in
-- the store, a tool list with both tools, more status texts. Parts in use (UActiv) count for the net requirement.
UPDATE Parts SET UActiv = CASE WHEN ID = 4 THEN 0 ELSE -1 END;
INSERT INTO Locations (LocationId, Name, Dimensions, UpLocationId, LocationTypeId, JobMasterId) VALUES (3, 'Machine 1', 1, NULL, 3, 1);
INSERT INTO ToolDuplos (ID, ToolNr, DuploNr, CurLoc, Station, T, ToolLife, Locked) VALUES (1, 1, 1, 1, 0, 1, 5400, 0);
INSERT INTO ToolLists (Nr, Ident, Descript, MachineNr) VALUES (1, 'TL-7', 'Flange', 1);
INSERT INTO ToolList (ToolListNr, ToolNr, T, Pos, S) VALUES (1, 1, 1, 1, 1);
INSERT INTO ToolList (ToolListNr, ToolNr, T, Pos, S) VALUES (1, 2, 2, 2, 1);
INSERT INTO LangEntries (AppName, Lang, Section, Entry, Caption) VALUES ('PCS', 'en', 'JobStatus', 'E10Pending', 'Planning');
INSERT INTO LangEntries (AppName, Lang, Section, Entry, Caption) VALUES ('PCS', 'en', 'JobStatus', 'E50Pending', 'Tools being set up');
-- WTCAMInterface: tools of several NX classes (class comment "/UG<class>") on machine 101, tool list 101
-- (TL-4711) and their cutting data. Tool 106's class names no NX class; tool 107 has no cutting part.
INSERT INTO Classes (Nr, Name, Comment) VALUES (101, 'End mills', '/UG0201');
INSERT INTO Classes (Nr, Name, Comment) VALUES (102, 'Twist drills', '/UG0301');
INSERT INTO Classes (Nr, Name, Comment) VALUES (103, 'Form mills', '/UG0251');
INSERT INTO Classes (Nr, Name, Comment) VALUES (104, 'OD turning tools', '/UG0101');
INSERT INTO Classes (Nr, Name, Comment) VALUES (105, 'Probes', '/UG0402');
INSERT INTO Classes (Nr, Name, Comment) VALUES (106, 'Special tools', '/XY12');
INSERT INTO Machines (Nr, Name, TRelation) VALUES (101, 'DMU 50', 0);
INSERT INTO MatchCodes (ID, Nr, Code, [Text], OwnerNr) VALUES (1, 1, 'CNMG', 'Rhombic 80 degrees', 0);
INSERT INTO Tools (Nr, [T-Number], MachineNr, ClassNr, Descript, Sort, Design, DMC, CLength, Length, CRadius, CArc, CMainArc, Teeth, Sense, NonMetric, Coolent, CoolentType, MaskNr, Orientation)
    VALUES (101, 1, 101, 101, 'End mill D10', 'HSS-Co', 'DIN 844', 10, 22, 72, 0, 0, 90, 4, 3, 0, -1, 1, 1, 0);
INSERT INTO Tools (Nr, [T-Number], MachineNr, ClassNr, Descript, Sort, Design, DMC, CLength, Length, CRadius, CArc, CMainArc, Teeth, Sense, NonMetric, Coolent, CoolentType, MaskNr, Orientation)
    VALUES (102, 2, 101, 102, 'Twist drill 1/4 inch', 'HSS', 'ANSI', 0.25, 2.5, 4.5, 0, 118, 0, 2, 3, -1, 0, NULL, 2, 0);
INSERT INTO Tools (Nr, [T-Number], MachineNr, ClassNr, Descript, Sort, Design, DMC, CLength, Length, CRadius, CArc, CMainArc, Teeth, Sense, NonMetric, Coolent, CoolentType, MaskNr, Orientation)
    VALUES (103, 3, 101, 103, 'Form mill D20 R3', 'HM', 'Special', 20, 15, 80, 3, 0, 90, 6, 3, 0, 0, NULL, 1, 0);
INSERT INTO Tools (Nr, [T-Number], MachineNr, ClassNr, Descript, Sort, Design, DMC, CLength, Length, CRadius, CArc, CMainArc, Teeth, Sense, NonMetric, Coolent, CoolentType, MaskNr, Orientation, X1, Z1)
    VALUES (104, 4, 101, 104, 'OD turning PCLNR 2525', 'HM', 'ISO', 0, 0, 150, 0.8, 80, 95, 1, 2, 0, -1, 1, 20, 3, 32, 150);
INSERT INTO Tools (Nr, [T-Number], MachineNr, ClassNr, Descript, Sort, Design, DMC, CLength, Length, CRadius, CArc, CMainArc, Teeth, Sense, NonMetric, Coolent, CoolentType, MaskNr, Orientation)
    VALUES (105, 5, 101, 105, 'Probe 3D', 'Ruby', 'Probe', 4, 30, 120, 2, 0, 0, 1, 0, 0, 0, NULL, 30, 0);
INSERT INTO Tools (Nr, [T-Number], MachineNr, ClassNr, Descript, Sort, Design, DMC, CLength, Length, CRadius, CArc, CMainArc, Teeth, Sense, NonMetric, Coolent, CoolentType, MaskNr, Orientation)
    VALUES (106, 6, 101, 106, 'Special end mill D6', 'HM', 'Special', 6, 12, 50, 0, 0, 90, 3, 3, 0, 0, NULL, 1, 0);
INSERT INTO Tools (Nr, [T-Number], MachineNr, ClassNr, Descript, Sort, Design, DMC, CLength, Length, CRadius, CArc, CMainArc, Teeth, Sense, NonMetric, Coolent, CoolentType, MaskNr, Orientation)
    VALUES (107, 7, 101, 101, 'Blank without cutter', 'HSS', 'DIN', 12, 20, 60, 0, 0, 90, 4, 3, 0, 0, NULL, 1, 0);
-- Parts, numbered from the spindle: the holder at Pos 1, the cutting part last.
INSERT INTO Parts (ID, Descript, DMC, Length, ZInfluence, MaskNr, Adapter, NameGiving, Cutter, MeasurePoint) VALUES (101, 'Collet chuck ER32', 40, 60, 60, 9, -1, 0, 0, 0);
INSERT INTO Parts (ID, Descript, DMC, DMNose, Length, CLength, UseLength, NeckDia, ZInfluence, MaskNr, Adapter, NameGiving, Cutter, MeasurePoint)
    VALUES (102, 'End mill D10', 10, 10, 72, 22, 30, 9.5, 72, 1, 0, -1, -1, 0);
INSERT INTO Parts (ID, Descript, DMC, Length, CLength, CArc, NeckDia, ZInfluence, MaskNr, Adapter, NameGiving, Cutter, MeasurePoint)
    VALUES (103, 'Twist drill 1/4', 0.25, 4.5, 2.5, 118, 0.25, 4.5, 2, 0, -1, -1, 0);
INSERT INTO Parts (ID, Descript, DMC, DMNose, Length, CLength, CRadius, NeckDia, ZInfluence, MaskNr, Adapter, NameGiving, Cutter, MeasurePoint)
    VALUES (104, 'Form cutter D20 R3', 20, 20, 80, 15, 3, 16, 80, 1, 0, -1, -1, 0);
INSERT INTO Parts (ID, Descript, DMC, Length, CLength, CArc, ZInfluence, XInfluence, MaskNr, Adapter, NameGiving, Cutter, MeasurePoint)
    VALUES (105, 'Holder PCLNR 2525', 25, 150, 150, 95, 150, 32, 20, -1, -1, 0, 0);
INSERT INTO Parts (ID, Descript, DMC, CArc, CRadius, CFreeArc, NeckDia, ZNose, MatchM1, MaskNr, Adapter, NameGiving, Cutter, MeasurePoint)
    VALUES (106, 'Insert CNMG 120408', 12.7, 80, 0.8, 7, 4.76, 12.7, 1, 21, 0, 0, -1, 0);
INSERT INTO Parts (ID, Descript, DMC, Length, ZInfluence, MaskNr, Adapter, NameGiving, Cutter, MeasurePoint) VALUES (107, 'HSK-A63 adapter', 63, 40, 40, 9, -1, 0, 0, 0);
INSERT INTO Parts (ID, Descript, DMC, NeckDia, Length, ZInfluence, MaskNr, Adapter, NameGiving, Cutter, MeasurePoint) VALUES (108, 'Probe body', 40, 20, 50, 50, 30, 0, -1, 0, 0);
INSERT INTO Parts (ID, Descript, DMC, NeckDia, Length, ZInfluence, MaskNr, Adapter, NameGiving, Cutter, MeasurePoint) VALUES (109, 'Stylus ball 4', 4, 3, 30, 30, 31, 0, 0, -1, 0);
INSERT INTO Parts (ID, Descript, DMC, DMNose, Length, CLength, NeckDia, ZInfluence, MaskNr, Adapter, NameGiving, Cutter, MeasurePoint)
    VALUES (110, 'Special end mill D6', 6, 6, 50, 12, 5.5, 50, 1, 0, -1, -1, 0);
INSERT INTO Parts (ID, Descript, DMC, Length, ZInfluence, MaskNr, Adapter, NameGiving, Cutter, MeasurePoint) VALUES (111, 'Blank D12', 12, 60, 60, 1, 0, -1, 0, 0);
INSERT INTO ToolParts (ToolNr, Pos, PartID, AdjZVal) VALUES (101, 1, 101, 0);
INSERT INTO ToolParts (ToolNr, Pos, PartID, AdjZVal) VALUES (101, 2, 102, 40);
INSERT INTO ToolParts (ToolNr, Pos, PartID, AdjZVal) VALUES (102, 1, 101, 0);
INSERT INTO ToolParts (ToolNr, Pos, PartID, AdjZVal) VALUES (102, 2, 103, 3);
INSERT INTO ToolParts (ToolNr, Pos, PartID, AdjZVal) VALUES (103, 1, 101, 0);
INSERT INTO ToolParts (ToolNr, Pos, PartID, AdjZVal) VALUES (103, 2, 104, 50);
INSERT INTO ToolParts (ToolNr, Pos, PartID, AdjZVal) VALUES (104, 1, 105, 150);
INSERT INTO ToolParts (ToolNr, Pos, PartID, AdjZVal) VALUES (104, 2, 106, 0);
INSERT INTO ToolParts (ToolNr, Pos, PartID, AdjZVal, AdjDMVal) VALUES (105, 1, 107, 40, 63);
INSERT INTO ToolParts (ToolNr, Pos, PartID, AdjZVal) VALUES (105, 2, 108, 50);
INSERT INTO ToolParts (ToolNr, Pos, PartID, AdjZVal) VALUES (105, 3, 109, 30);
INSERT INTO ToolParts (ToolNr, Pos, PartID, AdjZVal) VALUES (106, 1, 101, 0);
INSERT INTO ToolParts (ToolNr, Pos, PartID, AdjZVal) VALUES (106, 2, 110, 30);
INSERT INTO ToolParts (ToolNr, Pos, PartID, AdjZVal) VALUES (107, 1, 101, 0);
INSERT INTO ToolParts (ToolNr, Pos, PartID, AdjZVal) VALUES (107, 2, 111, 40);
INSERT INTO ToolLists (Nr, Ident, Descript, MachineNr, MatClassNr, MaterialNr) VALUES (101, 'TL-4711', 'Housing, side 1', 101, 1, 1);
INSERT INTO ToolList (Nr, ToolListNr, ToolNr, T, H, D, Pos) VALUES (101, 101, 101, 11, 21, 31, 1);
INSERT INTO ToolList (Nr, ToolListNr, ToolNr, T, H, D, Pos) VALUES (102, 101, 102, 12, 22, 32, 2);
INSERT INTO ToolList (Nr, ToolListNr, ToolNr, T, H, D, Pos) VALUES (103, 101, 103, 13, 23, 33, 3);
INSERT INTO ToolList (Nr, ToolListNr, ToolNr, T, H, D, Pos) VALUES (104, 101, 105, 15, 25, 35, 4);
INSERT INTO MatGroups2 (Nr, MatGroup1Nr) VALUES (1, 1);
INSERT INTO MatClasses (Nr, DMC, Description, Quality, MatGroup2Nr) VALUES (2, 'M1', 'Stainless steel', '200 HB', 1);
INSERT INTO TypeOfCut (Nr, TypeOfCut) VALUES (2, 'Finishing');
INSERT INTO CutData (Nr, ToolNr, MatClassNr, MaterialNr, Vc, fz, ap, ae, S, F, Metric, CoolentType, TypeOfCut) VALUES (101, 101, 1, 1, 120, 0.05, 5, 8, 3800, 760, -1, 1, 1);
INSERT INTO CutData (Nr, ToolNr, MatClassNr, MaterialNr, Vc, fz, ap, ae, S, F, Metric, CoolentType, TypeOfCut) VALUES (102, 101, 2, NULL, 80, 0.03, 3, 2, 2550, 306, -1, 1, 2);
INSERT INTO CutData (Nr, ToolNr, MatClassNr, MaterialNr, Vc, fz, ap, ae, S, F, Metric, CoolentType, TypeOfCut) VALUES (103, 102, 1, 1, 90, 0.1, 0, 0, 4500, 900, 0, 1, 1);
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
INSERT INTO ToolLists (Nr, Ident, Descript, MachineNr, NCP) VALUES (11, 'TL-1001', 'Housing side 1', 1, 'O1001');
INSERT INTO ToolLists (Nr, Ident, Descript, MachineNr, NCP) VALUES (12, 'TL-1002', 'Housing side 2', 1, 'O1002');
INSERT INTO ToolLists (Nr, Ident, Descript, MachineNr, NCP) VALUES (13, 'TL-2001', 'Shaft', 2, 'O2001');
INSERT INTO ToolList (ToolListNr, ToolNr, T, Pos) VALUES (11, 1, 1, 1);
INSERT INTO ToolList (ToolListNr, ToolNr, T, Pos) VALUES (11, 3, 3, 2);
INSERT INTO ToolList (ToolListNr, ToolNr, T, Pos) VALUES (13, 2, 2, 1);
INSERT INTO NCMachines (Nr, Name) VALUES (1, 'DMU 50');
INSERT INTO NCMachines (Nr, Name) VALUES (2, 'NLX 2500');
INSERT INTO NCFolderStati (Nr, Descript, Pos) VALUES (1, 'In work', 1);
INSERT INTO NCFolderStati (Nr, Descript, Pos) VALUES (2, 'Released', 2);
INSERT INTO NCRoleMachines (UserRoleId, NCMachineNr) VALUES (1, 1);
INSERT INTO NCRoleMachines (UserRoleId, NCMachineNr) VALUES (1, 2);
INSERT INTO NCRoleFolderStati (UserRoleId, NCFolderStatusNr) VALUES (1, 1);
INSERT INTO NCRoleFolderStati (UserRoleId, NCFolderStatusNr) VALUES (1, 2);
INSERT INTO NCFolders (Nr, Name, Descript1, NCMachineNr, NCFolderStatusNr) VALUES (1, 'Housing', 'side 1 and 2', 1, 1);
INSERT INTO NCFolders (Nr, Name, Descript1, NCMachineNr, NCFolderStatusNr) VALUES (2, 'Shaft', 'turning', 2, 2);
INSERT INTO Locations (LocationId, Name, Dimensions, UpLocationId, LocationTypeId, JobMasterId) VALUES (4, 'DMU 50 magazine', 1, NULL, 1, 1);
INSERT INTO LocationPlaces (ID, LocationId, Dim1, Name) VALUES (1, 2, 1, 'A-01');
INSERT INTO LocationPlaces (ID, LocationId, Dim1, Name) VALUES (2, 2, 2, 'A-02');
INSERT INTO ToolDuplos (ID, ToolNr, DuploNr, CurLoc, CurPlace, Locked, OriginState) VALUES (11, 1, 2, 2, 1, 0, 1);
INSERT INTO ToolDuplos (ID, ToolNr, DuploNr, CurLoc, CurPlace, Locked, OriginState) VALUES (12, 1, 3, 2, 2, 0, 1);
INSERT INTO ToolDuplos (ID, ToolNr, DuploNr, CurLoc, CurPlace, Locked, OriginState) VALUES (13, 2, 1, 4, NULL, 0, 1);
INSERT INTO Jobs (ID, OrderNo, MLocationId, EndDate, Qty, Status, ToolListNr) VALUES (1, 'A-4711', 4, '2026-03-02 00:00:00', 10, 10, 11);
INSERT INTO Jobs (ID, OrderNo, MLocationId, EndDate, Qty, Status, ToolListNr) VALUES (2, 'A-4712', 4, '2026-03-09 00:00:00', 25, 50, 12);
INSERT INTO JobDuplos (JobId, DuploId) VALUES (1, 11);
INSERT INTO JobDuplos (JobId, DuploId) VALUES (2, 11);
INSERT INTO JobDuplos (JobId, DuploId) VALUES (2, 12);
INSERT INTO LangEntries (AppName, Lang, Section, Entry, Caption) VALUES ('WTT', 'en', 'ExpertSelectForm', 'ExpertSelectForm', 'Select an expert');
INSERT INTO Groups (ID, Nr, OwnerNr, Name1, Name2) VALUES (65538, 2, 1, 'Drilling', 'Twist and step drills');
INSERT INTO Groups (ID, Nr, OwnerNr, Name1, Name2) VALUES (196609, 1, 3, 'Turning', 'Inserts and holders');
INSERT INTO MatchCodes (ID, Nr, Code, [Text], OwnerNr) VALUES (196609, 1, 'SEKT', 'Square 45 degrees', 3);
INSERT INTO MatchCodes (ID, Nr, Code, [Text], OwnerNr) VALUES (196610, 2, 'WNMG', 'Trigon 80 degrees', 3);
INSERT INTO PartPics (ID, OwnerNr, Name1, Name2, PicDetail) VALUES (1, 1, 'Shell mill body', 'D50', X'89504E470D0A1A0A0000000D49484452000000100000001008060000001FF3FF610000001249444154789C63601805A360148C020800000410000155375AD00000000049454E44AE426082');
INSERT INTO PartPics (ID, OwnerNr, Name1, Name2, PicDetail) VALUES (2, 3, 'Insert', 'SEKT 1204', X'89504E470D0A1A0A0000000D49484452000000100000001008060000001FF3FF610000001249444154789C63601805A360148C020800000410000155375AD00000000049454E44AE426082');
INSERT INTO LocationPlaces (ID, LocationId, Dim1, Name) VALUES (3, 4, 1, 'P-01');
INSERT INTO LocationPlaces (ID, LocationId, Dim1, Name) VALUES (4, 4, 2, 'P-02');
INSERT INTO NCObjectTypes (Nr, Caption, InternalServerType) VALUES (1, 'NC program', 1);
INSERT INTO NCObjectTypes (Nr, Caption, InternalServerType) VALUES (2, 'Tool list', 2);
INSERT INTO NCRoleObjectTypes (UserRoleId, NCObjectTypeNr) VALUES (1, 1);
INSERT INTO NCRoleObjectTypes (UserRoleId, NCObjectTypeNr) VALUES (1, 2);
