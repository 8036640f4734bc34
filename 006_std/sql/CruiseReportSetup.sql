-- The cruise set-up's one row, which the set-up dialog and the launch counts update.
INSERT INTO Setup (Id, NumberOfLaunches, RiderName, RiderPhone, RiderEmail, DeployedXbts) VALUES (1, 0, '', '', '', '0');
