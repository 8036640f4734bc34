// The synoptic code (WMO FM 13 SHIP, "BBXX") and the IMMT record of an observation, group by group
// from the values the document keeps: the observation's CStrings (air 28, dew point 12,
// humidity 24, pressure 16, sea 32, wet bulb 44, true wind speed in knots 36 and direction 40),
// the GPS date, time and position, the ship's course and speed made good (RCS data 328, 332) and
// its call sign. A value that isn't kept leaves its group out (BBXX; Nddff goes as solidi) or fills
// it with solidi (IMMT).
using System;
using System.Globalization;
using System.Linq;

internal partial class Module1
{
	/// <summary>A CString's number; false when it holds none.</summary>
	private unsafe static bool Number(void* slot, out double value)
	{
		return double.TryParse(Module1.GetStringText(slot), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}

	/// <summary>sn and the tenths of a temperature: 12.3 gives 0123, -0.5 gives 1005.</summary>
	private static string Temperature(double t) => (t < 0d ? "1" : "0") + ((int)Math.Round(Math.Abs(t) * 10d)).ToString("000");

	private unsafe static byte* Obs(CSynopticCodeGenerator* e) => *(byte**)((byte*)e + 12);

	private unsafe static byte* Gps(CSynopticCodeGenerator* e) => *(byte**)((byte*)e + 16);

	private unsafe static void Group(SynopticCode* code, int slot, string group) => Module1.SetStringText((byte*)code + slot * 4, group);

	/// <summary>Latitude in tenths of a degree and the quadrant Qc (1 NE, 3 SE, 5 SW, 7 NW) with the
	/// longitude's tenths (the minutes divided by 6, the remainder left out, as FM 13 has them);
	/// false while the GPS position isn't valid.</summary>
	private unsafe static bool Position(byte* gps, out int latitude, out int quadrant, out int longitude)
	{
		latitude = quadrant = longitude = 0;
		if (*(int*)(gps + 48) == 0 || !Module1.Number(gps + 36, out double latD) || !Module1.Number(gps + 40, out double latM)
			|| !Module1.Number(gps + 64, out double lonD) || !Module1.Number(gps + 68, out double lonM))
			return false;
		latitude = (int)Math.Floor((latD * 60d + latM) / 6d);
		longitude = (int)Math.Floor((lonD * 60d + lonM) / 6d);
		bool south = Module1.GetStringText(gps + 44) == "S", west = Module1.GetStringText(gps + 72) == "W";
		quadrant = south ? (west ? 5 : 3) : (west ? 7 : 1);
		return true;
	}

	/// <summary>MiMiMjMj and the ship's call sign.</summary>
	internal unsafe static void AddCallSignGroups(CSynopticCodeGenerator* e, SynopticCode* code)
	{
		Module1.Group(code, 0, "BBXX");
		Module1.Group(code, 1, Module1.GetStringText((byte*)e + 20));
	}

	/// <summary>YYGGiw: day and nearest whole hour (UTC) of the GPS, wind in knots measured (iw 4).</summary>
	internal unsafe static void AddDayHourGroup(CSynopticCodeGenerator* e, SynopticCode* code)
	{
		byte* gps = Module1.Gps(e);
		string time = Module1.GetStringText(gps + 140) + Module1.GetStringText(gps + 144) + Module1.GetStringText(gps + 148) + Module1.GetStringText(gps + 168) + Module1.GetStringText(gps + 172);
		if (*(int*)(gps + 152) != 0 && *(int*)(gps + 180) != 0 && DateTime.TryParseExact(time, "ddMMyyHHmm", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime observed))
			Module1.Group(code, 2, observed.AddMinutes(30d).ToString("ddHH", CultureInfo.InvariantCulture) + "4");
	}

	/// <summary>99LaLaLa.</summary>
	internal unsafe static void AddLatitudeGroup(CSynopticCodeGenerator* e, SynopticCode* code)
	{
		if (Module1.Position(Module1.Gps(e), out int latitude, out int quadrant, out int longitude))
			Module1.Group(code, 3, "99" + latitude.ToString("000"));
	}

	/// <summary>QcLoLoLoLo.</summary>
	internal unsafe static void AddLongitudeGroup(CSynopticCodeGenerator* e, SynopticCode* code)
	{
		if (Module1.Position(Module1.Gps(e), out int latitude, out int quadrant, out int longitude))
			Module1.Group(code, 4, quadrant + longitude.ToString("0000"));
	}

	/// <summary>iRiXhVV: no precipitation group (iR 4), an automatic station without the weather
	/// group (iX 6), cloud base and visibility not kept.</summary>
	internal unsafe static void AddIndicatorGroup(CSynopticCodeGenerator* e, SynopticCode* code) => Module1.Group(code, 5, "46///");

	/// <summary>Nddff (cloud cover not kept), ///// while the wind is unknown, with 00fff when the
	/// speed reaches 99 knots.</summary>
	internal unsafe static void AddWindGroup(CSynopticCodeGenerator* e, SynopticCode* code)
	{
		if (!Module1.Number(Module1.Obs(e) + 40, out double direction) || !Module1.Number(Module1.Obs(e) + 36, out double speed))
		{
			Module1.Group(code, 6, "/////");
			return;
		}
		int ff = (int)Math.Round(speed), dd = ff == 0 ? 0 : (int)Math.Round(direction / 10d);
		dd = ff != 0 && dd == 0 ? 36 : dd;
		Module1.Group(code, 6, "/" + dd.ToString("00") + Math.Min(ff, 99).ToString("00"));
		if (ff >= 99)
			Module1.Group(code, 7, "00" + ff.ToString("000"));
	}

	/// <summary>A temperature group: its indicator, then sn and the tenths of the observation's value
	/// at offset; left out when none is kept.</summary>
	private unsafe static void TemperatureGroup(CSynopticCodeGenerator* e, SynopticCode* code, int slot, string indicator, int offset)
	{
		if (Module1.Number(Module1.Obs(e) + offset, out double t))
			Module1.Group(code, slot, indicator + Module1.Temperature(t));
	}

	/// <summary>1snTTT: air temperature.</summary>
	internal unsafe static void AddAirTemperatureGroup(CSynopticCodeGenerator* e, SynopticCode* code) => Module1.TemperatureGroup(e, code, 8, "1", 28);

	/// <summary>2snTdTdTd: dew point, or 29UUU from the humidity when no dew point is kept.</summary>
	internal unsafe static void AddDewPointGroup(CSynopticCodeGenerator* e, SynopticCode* code)
	{
		if (Module1.Number(Module1.Obs(e) + 12, out double t))
			Module1.Group(code, 9, "2" + Module1.Temperature(t));
		else if (Module1.Number(Module1.Obs(e) + 24, out double humidity))
			Module1.Group(code, 9, "29" + ((int)Math.Round(humidity)).ToString("000"));
	}

	/// <summary>4PPPP: sea-level pressure in tenths of hPa, thousands left out.</summary>
	internal unsafe static void AddPressureGroup(CSynopticCodeGenerator* e, SynopticCode* code)
	{
		if (Module1.Number(Module1.Obs(e) + 16, out double p))
			Module1.Group(code, 10, "4" + ((int)Math.Round(p * 10d) % 10000).ToString("0000"));
	}

	/// <summary>222Dsvs: the ship's course made good in eight sectors (1 NE ... 8 N, 0 stopped) and
	/// its speed in whole knots by steps of 5 (0: 0, 1: 1 to 5, ... 9: over 40).</summary>
	internal unsafe static void AddShipMovementGroup(CSynopticCodeGenerator* e, SynopticCode* code)
	{
		byte* rcs = *(byte**)((byte*)e + 24);
		string group = "222//";
		if (Module1.Number(rcs + 328, out double course) && Module1.Number(rcs + 332, out double speed))
		{
			int knots = (int)Math.Round(speed, MidpointRounding.AwayFromZero);
			int ds = knots == 0 ? 0 : ((int)Math.Round(course / 45d) + 7) % 8 + 1;
			int vs = Math.Min(9, (knots + 4) / 5);
			group = "222" + ds + vs;
		}
		Module1.Group(code, 11, group);
	}

	/// <summary>0ssTwTwTw: sea surface temperature (ss 0 or 1 by its sign).</summary>
	internal unsafe static void AddSeaTemperatureGroup(CSynopticCodeGenerator* e, SynopticCode* code) => Module1.TemperatureGroup(e, code, 12, "0", 32);

	/// <summary>8swTbTbTb: wet-bulb temperature, measured (sw 0 or 1 by its sign).</summary>
	internal unsafe static void AddWetBulbGroup(CSynopticCodeGenerator* e, SynopticCode* code) => Module1.TemperatureGroup(e, code, 13, "8", 44);

	/// <summary>The document's synoptic code in its three parts: section 0 (identification, time,
	/// position), section 1 (the observation) and section 2 (ship's movement and sea; left out when
	/// none of it is known), ending "=".</summary>
	internal unsafe static string[] SynopticCodeOf(CAutoImetDataLoggerDoc* doc)
	{
		int* generator = stackalloc int[7];
		generator[3] = (int)((byte*)doc + 84);
		generator[4] = (int)((byte*)doc + 176);
		generator[5] = *(int*)((byte*)doc + 2468);
		generator[6] = (int)((byte*)doc + 1084);
		int* code = stackalloc int[14];
		for (int i = 0; i < 14; i++)
			code[i] = 0;
		Module1.InitializeSynopticCode((CSynopticCodeGenerator*)generator, (SynopticCode*)code);
		var groups = new string[14];
		for (int i = 0; i < 14; i++)
		{
			groups[i] = Module1.GetStringText(code + i);
			Module1.DestroyStringHandle(code + i);
		}
		Func<int, int, string> join = (from, to) => string.Join(" ", groups.Skip(from).Take(to - from).Where(g => g.Length > 0));
		string[] sections = { join(0, 5), join(5, 11), groups[11] != "222//" || groups[12].Length + groups[13].Length > 0 ? join(11, 14) : "" };
		sections[sections[2].Length > 0 ? 2 : 1] += "=";
		return sections;
	}

	private unsafe static byte* ImmtObs(CImmtMessageGenerator* e) => *(byte**)e;

	private unsafe static void Section(CImmtMessageGenerator* e, int slot, string text) => Module1.SetStringText((byte*)e + 16 + slot * 4, text);

	private unsafe static string ImmtValue(CImmtMessageGenerator* e, int offset, Func<double, string> encode, int width)
	{
		return Module1.Number(Module1.ImmtObs(e) + offset, out double value) ? encode(value) : new string('/', width);
	}

	/// <summary>Section 1: year, month, day and hour (UTC) of the GPS.</summary>
	internal unsafe static void SetImmtDateHour(CImmtMessageGenerator* e)
	{
		byte* gps = *(byte**)((byte*)e + 4);
		bool known = *(int*)(gps + 152) != 0 && *(int*)(gps + 180) != 0;
		Module1.Section(e, 0, known ? "20" + Module1.GetStringText(gps + 148) + Module1.GetStringText(gps + 144) + Module1.GetStringText(gps + 140) + Module1.GetStringText(gps + 168) : "//////////");
	}

	/// <summary>Section 2: quadrant, latitude and longitude in tenths.</summary>
	internal unsafe static void SetImmtPosition(CImmtMessageGenerator* e)
	{
		bool known = Module1.Position(*(byte**)((byte*)e + 4), out int latitude, out int quadrant, out int longitude);
		Module1.Section(e, 1, known ? quadrant + latitude.ToString("000") + longitude.ToString("0000") : "////////");
	}

	/// <summary>Section 3: wind indicator (4), true direction in tens and speed in knots.</summary>
	internal unsafe static void SetImmtWind(CImmtMessageGenerator* e)
	{
		Module1.Section(e, 2, "4" + Module1.ImmtValue(e, 40, d => ((int)Math.Round(d / 10d)).ToString("00"), 2) + Module1.ImmtValue(e, 36, s => ((int)Math.Round(s)).ToString("000"), 3));
	}

	/// <summary>Section 4: air temperature.</summary>
	internal unsafe static void SetImmtAirTemperature(CImmtMessageGenerator* e) => Module1.Section(e, 3, Module1.ImmtValue(e, 28, Module1.Temperature, 4));

	/// <summary>Section 5: dew point.</summary>
	internal unsafe static void SetImmtDewPoint(CImmtMessageGenerator* e) => Module1.Section(e, 4, Module1.ImmtValue(e, 12, Module1.Temperature, 4));

	/// <summary>Section 6: sea-level pressure in tenths of hPa, thousands left out.</summary>
	internal unsafe static void SetImmtPressure(CImmtMessageGenerator* e)
	{
		Module1.Section(e, 5, Module1.ImmtValue(e, 16, p => ((int)Math.Round(p * 10d) % 10000).ToString("0000"), 4));
	}

	/// <summary>Section 7: sea surface temperature.</summary>
	internal unsafe static void SetImmtSeaTemperature(CImmtMessageGenerator* e) => Module1.Section(e, 6, Module1.ImmtValue(e, 32, Module1.Temperature, 4));

	/// <summary>Field 1: the call sign, seven characters.</summary>
	internal unsafe static void SetImmtCallSign(CImmtMessageGenerator* e)
	{
		string callSign = Module1.GetStringText((byte*)e + 8);
		Module1.Section(e, 7, (callSign.Length > 7 ? callSign.Substring(0, 7) : callSign).PadRight(7));
	}

	/// <summary>Field 2: wet-bulb temperature.</summary>
	internal unsafe static void SetImmtWetBulb(CImmtMessageGenerator* e) => Module1.Section(e, 8, Module1.ImmtValue(e, 44, Module1.Temperature, 4));

	/// <summary>Field 3: relative humidity in per cent.</summary>
	internal unsafe static void SetImmtHumidity(CImmtMessageGenerator* e) => Module1.Section(e, 9, Module1.ImmtValue(e, 24, u => ((int)Math.Round(u)).ToString("000"), 3));

	/// <summary>Fields 4 and 5: the ship's course made good in degrees and speed in knots.</summary>
	internal unsafe static void SetImmtCourse(CImmtMessageGenerator* e) => Module1.Section(e, 10, Module1.RcsValue(e, 328));

	internal unsafe static void SetImmtSpeed(CImmtMessageGenerator* e) => Module1.Section(e, 11, Module1.RcsValue(e, 332));

	private unsafe static string RcsValue(CImmtMessageGenerator* e, int offset)
	{
		return Module1.Number(*(byte**)((byte*)e + 12) + offset, out double value) ? ((int)Math.Round(value)).ToString("000") : "///";
	}

	/// <summary>The document's IMMT record: its seven sections, then its five fields.</summary>
	internal unsafe static string ImmtRecordOf(CAutoImetDataLoggerDoc* doc)
	{
		int* generator = stackalloc int[16];
		for (int i = 0; i < 16; i++)
			generator[i] = 0;
		generator[0] = (int)((byte*)doc + 84);
		generator[1] = (int)((byte*)doc + 176);
		generator[2] = *(int*)((byte*)doc + 2468);
		generator[3] = (int)((byte*)doc + 1084);
		Module1.InitializeMessageGenerator((CImmtMessageGenerator*)generator);
		Module1.InitializeMessageFields((CImmtMessageGenerator*)generator);
		string record = "";
		for (int i = 4; i < 16; i++)
		{
			record += Module1.GetStringText(generator + i);
			Module1.DestroyStringHandle(generator + i);
		}
		return record;
	}
}
