-- The cruise-report database: one row per XBT launch and per buoy deployed.
CREATE TABLE XBT (Id INTEGER, LaunchNo INTEGER, ProbeType TEXT, TotalWaterDepth TEXT, Date TEXT,
  Time TEXT, Latitude TEXT, Longitude TEXT, LaunchMethod TEXT, ALNo TEXT, TubeNo TEXT,
  FileName TEXT, SEASId TEXT, Note TEXT, TimeStamp TEXT);
CREATE TABLE Buoy (Id INTEGER, BuoyId TEXT, BuoyType TEXT, Date TEXT, Time TEXT, Latitude TEXT,
  Longitude TEXT, ShipName TEXT, ManufacturerName TEXT, ArgosProgramNumber TEXT, WmoNumber TEXT,
  SubmittedBy TEXT);
