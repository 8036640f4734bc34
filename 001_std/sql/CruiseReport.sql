-- The cruise-report database: one row per XBT launch and per buoy deployed, the launches' notes,
-- the cruise set-up and additional information.
CREATE TABLE XBT (Id INTEGER, LaunchNo INTEGER, ProbeType TEXT, TotalWaterDepth TEXT, Date TEXT,
  Time TEXT, Latitude TEXT, Longitude TEXT, LaunchMethod TEXT, ALNo TEXT, TubeNo TEXT,
  FileName TEXT, SEASId TEXT, Note TEXT, TimeStamp TEXT);
CREATE TABLE Buoy (Id INTEGER, BuoyId TEXT, BuoyType TEXT, Date TEXT, Time TEXT, Latitude TEXT,
  Longitude TEXT, ShipName TEXT, ManufacturerName TEXT, ArgosProgramNumber TEXT, WmoNumber TEXT,
  SubmittedBy TEXT);
CREATE TABLE Notes (Id INTEGER, Note TEXT);
CREATE TABLE Setup (Id INTEGER, NumberOfLaunches INTEGER, RiderName TEXT, RiderPhone TEXT,
  RiderEmail TEXT, DeployedXbts TEXT);
CREATE TABLE AdditionalInfo (Id INTEGER, Info TEXT);
