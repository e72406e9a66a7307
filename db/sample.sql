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
INSERT INTO Tools (Nr, [T-Number], Descript, DMC, Length, Drawing) VALUES (1, 12, 'End mill 10', 10, 72.5, NULL);
INSERT INTO Parts (ID, Descript, DMC, Length, CRadius, NameGiving, Cutter, Adapter) VALUES (1, 'End mill D10', 10, 72, 0.5, -1, -1, 0);
INSERT INTO Parts (ID, Descript, DMC, Length, NameGiving, Cutter, Adapter) VALUES (2, 'Collet chuck ER32', 40, 60, 0, 0, -1);
INSERT INTO ToolParts (ToolNr, Pos, PartID, AdjDMVal, AdjZVal) VALUES (1, 1, 1, NULL, 35.5);
INSERT INTO ToolParts (ToolNr, Pos, PartID, AdjDMVal, AdjZVal) VALUES (1, 2, 2, NULL, 0);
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
