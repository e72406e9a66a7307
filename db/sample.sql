-- Sample data for the example program (run after schema.sql).
INSERT INTO Owner (Nr, Description, OName, Expert) VALUES (1, 'Own tools', 'OWN', 0);
INSERT INTO Owner (Nr, Description, OName, Expert) VALUES (2, 'Drill expert', 'DRX', -1);
INSERT INTO Locations (LocationId, Name, Dimensions, UpLocationId, LocationTypeId) VALUES (1, 'Store', 1, NULL, 1);
INSERT INTO Locations (LocationId, Name, Dimensions, UpLocationId, LocationTypeId) VALUES (2, 'Shelf A', 2, 1, 2);
