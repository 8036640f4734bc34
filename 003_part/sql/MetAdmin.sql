-- The met admin database: the AutoIMET instruments (active, in sequence), the BBXX (FM 13 SHIP)
-- settings of the AutoIMET and Met loggers by code, the ship's meta data and the last
-- transmission.
CREATE TABLE AutoImetInstruments (Instrument TEXT, Active TEXT, Sequence TEXT);
CREATE TABLE AutoImetBBXX (Code TEXT, Value TEXT);
CREATE TABLE MetBBXX (Code TEXT, Value TEXT);
CREATE TABLE MetaData (Code TEXT, Value TEXT);
CREATE TABLE LastTransmission (Date TEXT, Time TEXT, Message TEXT);
INSERT INTO AutoImetInstruments VALUES ('GPS', '1', '1'), ('Barometer', '1', '2'),
  ('Thermometer', '1', '3'), ('Anemometer', '1', '4'), ('Hygrometer', '1', '5');
INSERT INTO AutoImetBBXX VALUES ('CallSign', '');
INSERT INTO MetBBXX VALUES ('CallSign', '');
