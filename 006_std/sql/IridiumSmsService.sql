-- The Iridium SMS service database: the command errors and the SMS handler's messages.
CREATE TABLE CmsCommandErrorMessages (Id INTEGER, Command TEXT, Message TEXT);
CREATE TABLE IridiumSmsHandler (Id INTEGER, Imei TEXT, Message TEXT, TimeStamp TEXT);
