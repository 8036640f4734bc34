-- The admin database: one Value per Key; the keys that the administration and SMTP settings
-- dialogs show, with empty values.
CREATE TABLE Admin (Key TEXT PRIMARY KEY, Value TEXT);
INSERT INTO Admin (Key, Value) VALUES ('TurbulenceDelayTime', ''), ('TurbulenceIdleDataAbortTime', ''),
  ('TurbulenceDataAbortTime', ''), ('StandardIdleDataAbortDepth', ''), ('AccelerationPrecursorDataAbortDepth', ''),
  ('StandardIdleDataAbortSalinity', ''), ('AccelerationPrecursorDataAbortSalinity', ''), ('ManualLaunch', '0'),
  ('AutolauncherModemNumber', ''), ('Field1013', ''), ('Field1014', ''), ('Field1015', ''), ('Field1016', ''),
  ('Field1017', ''), ('Field1018', ''), ('Option1047', '0'), ('Option1048', '0'), ('Option1049', '0'),
  ('Option1050', '1'), ('Option1051', '0'), ('Option1052', '0'), ('Option1053', '0'), ('Field1045', ''),
  ('Field1046', ''), ('SmtpServer', ''), ('SmtpPort', '25'), ('SmtpUser', ''), ('SmtpPassword', ''),
  ('SmtpAuthentication', '0'), ('SmtpSecurity', 'None');
