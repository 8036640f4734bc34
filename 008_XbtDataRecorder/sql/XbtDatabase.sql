-- The XBT database's tables that the recorder checks for: MK21 device messages and states, probe
-- types, autolauncher commands and SIO error messages.
CREATE TABLE MK21Messages (Id INTEGER, Message TEXT);
CREATE TABLE MK21ErrorMessages (Id INTEGER, Message TEXT);
CREATE TABLE MK21OperationState (Id INTEGER, State TEXT);
CREATE TABLE MK21LauncherState (Id INTEGER, State TEXT);
CREATE TABLE XbtProbes (Id INTEGER, ProbeType TEXT);
CREATE TABLE IxvedorAutolauncherCommand (Id INTEGER, Command TEXT);
CREATE TABLE SioErrorMessages (Id INTEGER, Message TEXT);
