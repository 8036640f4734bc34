-- The ports the port searches look in: name, port number, position in signed degrees (north, east positive).
CREATE TABLE IF NOT EXISTS Ports (Name TEXT NOT NULL, Number TEXT, Latitude REAL NOT NULL, Longitude REAL NOT NULL);
-- A new install's list: major ports of each ocean, at their harbours' positions to a hundredth of a degree, with no number.
INSERT INTO Ports (Name, Number, Latitude, Longitude) VALUES
    ('Halifax', NULL, 44.65, -63.57), ('New York', NULL, 40.70, -74.02), ('Lisbon', NULL, 38.70, -9.13),
    ('Rotterdam', NULL, 51.92, 4.48), ('Hamburg', NULL, 53.55, 9.97), ('Piraeus', NULL, 37.94, 23.63),
    ('Lagos', NULL, 6.45, 3.38), ('Cape Town', NULL, -33.91, 18.43), ('Santos', NULL, -23.95, -46.32),
    ('Buenos Aires', NULL, -34.60, -58.37), ('Balboa', NULL, 8.95, -79.57), ('Valparaiso', NULL, -33.03, -71.63),
    ('Durban', NULL, -29.87, 31.03), ('Mumbai', NULL, 18.95, 72.84), ('Singapore', NULL, 1.27, 103.83),
    ('Fremantle', NULL, -32.05, 115.75), ('Shanghai', NULL, 31.23, 121.49), ('Yokohama', NULL, 35.45, 139.65),
    ('Sydney', NULL, -33.86, 151.20), ('Auckland', NULL, -36.84, 174.77), ('Honolulu', NULL, 21.30, -157.87),
    ('Los Angeles', NULL, 33.72, -118.27);
