-- Sample data for the example program (run after schema.sql).
INSERT INTO Owner (Nr, Description, OName, Expert) VALUES (1, 'Own tools', 'OWN', 0);
INSERT INTO Owner (Nr, Description, OName, Expert) VALUES (2, 'Drill expert', 'DRX', -1);
INSERT INTO Locations (LocationId, Name, Dimensions, UpLocationId, LocationTypeId) VALUES (1, 'Store', 1, NULL, 1);
INSERT INTO Locations (LocationId, Name, Dimensions, UpLocationId, LocationTypeId) VALUES (2, 'Shelf A', 2, 1, 2);

-- Platform entities A: two sites (this workstation at site 1), users anna (admins, password
-- "secret") and ben (storekeepers at site 1, no password), accounts, booking paths and parts.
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
INSERT INTO Parts (ID, UNr, UID, Descript, Design, Keyword) VALUES (1, 1001, 'P-1001', 'Insert CNMG 120408', 'CNMG', 'Insert');
INSERT INTO Parts (ID, UNr, UID, Descript, Design, Keyword) VALUES (2, 1002, 'P-1002', 'Drill 8 mm', 'HSS', 'Drill');
