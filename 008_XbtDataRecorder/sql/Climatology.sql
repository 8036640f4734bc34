-- WOA13 climatology: temperature and its standard deviation per grid position and standard depth.
CREATE TABLE Depth (Id INTEGER, Depth REAL);
CREATE TABLE Position (Id INTEGER, Latitude REAL, Longitude REAL);
CREATE TABLE WOA13_Temperature (Temperature REAL, Standard_Deviation REAL, Depth_Id INTEGER, Position_Id INTEGER);
