-- The cruise-report tables that 005 checks for, beside 001's XBT and Buoy (001_std/sql/CruiseReport.sql).
CREATE TABLE Setup (Id INTEGER, NumberOfLaunches INTEGER, RiderName TEXT, RiderPhone TEXT,
  RiderEmail TEXT, DeployedXbts TEXT);
CREATE TABLE Notes (Id INTEGER, Note TEXT);
CREATE TABLE AdditionalInfo (Id INTEGER, Info TEXT);
