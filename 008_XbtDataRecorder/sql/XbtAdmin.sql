-- The XBT admin database: settings by key, the autolaunchers' tube sequence, quality-test limits
-- per cruise line, notifications and the probe batches' content. Admin holds the keys that the
-- administration dialog shows and saves, with empty values.
CREATE TABLE Admin (Key TEXT, Value TEXT);
INSERT INTO Admin (Key, Value) VALUES ('TurbulenceDelayTime', ''), ('StandardIdleDataAbortTime', ''),
  ('TurbulenceIdleDataAbortTime', ''), ('StandardIdleDataAbortDepth', ''), ('AccelerationPrecursorDataAbortDepth', ''),
  ('StandardIdleDataAbortSalinity', ''), ('AccelerationPrecursorDataAbortSalinity', ''), ('AutolauncherModemNumber', ''),
  ('TurbulenceDataAbortTime', ''), ('TurbulencePostCastDelayTime', ''), ('ManualLaunch', '0');
CREATE TABLE AutolauncherSequence (AutoLauncherNo INTEGER, TubeNo INTEGER, ProbeSerialNumber TEXT,
  ProbeManufactureDate TEXT, State INTEGER, Resistance REAL);
CREATE TABLE ProfileConfiguration (Id INTEGER, Line TEXT, MaxDisp REAL, MaxRmsDisp REAL, MinDtDz REAL,
  MinDtDzDisp REAL, MaxDelt REAL, Max700mDelt REAL, MaxDepth REAL, Note TEXT);
CREATE TABLE Notifications (Id INTEGER, Status INTEGER);
CREATE TABLE BatchesContent (Id INTEGER);
