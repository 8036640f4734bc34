-- The ports the port searches look in: name, port number, position in signed degrees (north, east positive).
CREATE TABLE IF NOT EXISTS Ports (Name TEXT NOT NULL, Number TEXT, Latitude REAL NOT NULL, Longitude REAL NOT NULL);
