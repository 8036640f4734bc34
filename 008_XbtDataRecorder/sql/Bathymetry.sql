-- Bathymetry: depth (negative below sea level) at each grid point, longitudes 0..360.
CREATE TABLE bathy (lat REAL, lon REAL, depth INTEGER);
