/*
 * Names railway stations by line with two enums per line, a short-code enum and a full-name enum
 * whose members are listed in the same order. Because of this, the same underlying value pairs
 * them: AirportExpressStaSimple.KOW and AirportExpressSta.Kowloon are both 1. Further enums give
 * language, line and station flags, and a one-member code per line.
 */
using System.Runtime.CompilerServices;
using ClassLibs;
using TrafficDataLibs;
using System.Linq.Expressions;
using System.Diagnostics.CodeAnalysis;

namespace HKTrafficFaceLibs.FaceLibs.MtrLibs.MTR
{
	public enum AirportExpressStaSimple
	{
		HOK, KOW, TSY, AIR, AWE, DRAGONAIR
	}
	public enum EastRailStaSimple
	{
		/// <summary>
		/// The codes follow line order, so TAW is 5 here but 8 in TuenMaLineStaSimple; values are
		/// not comparable across lines.
		/// </summary>
		ADM, EXC, HUH, MKK, KOT, TAW, SHT, FOT, RAC, UNI, TAP, TWO, FAN, SHS, LOW, LMC, UNI3
	}
	public enum TseungKwanOStaSimple
	{
		NOP, QUB, YAT, TIK, TKO, LHP, HAH, POA
	}
	public enum TuenMaLineStaSimple
	{
		/// <summary>
		/// Has 28 members, position for position with TuenMaLineSta.
		/// </summary>
		WKS, MOS, HEO, TSH, SHM, CIO, STW, CKT, TAW, HIK, DIH, KAT, SUW, TKW, HOM, HUH, ETS, AUS, NAC, MEF, TWW, KSR, YUL, LOP, TIS, SIH, TUM, TIH1
	}
	public enum TungChungStaSimple
	{
		HOK, KOW, OLY, NAC, LAK, TSY, SUN, TUC, TUC1
	}
	public enum WestRailStaSimple
	{
		/// <summary>
		/// Starts at HUH, matching WestRailSta's HungHom at 0.
		/// </summary>
		HUH, ETS, AUS, NAC, MEF, TWW, KSR, YUL, LOP, TIS, SIH, TUM, ADM1
	}
	public enum AirportExpressSta
	{
		HongKong, Kowloon, TsingYi, Airport, AsiaWorldExpo, DRAGONAIR
	}
	public enum EastRailSta
	{
		Admiralty, ExhibitionCentre, HungHom, MongKokEast, KowloonTong, TaiWai, ShaTin, FoTan, Racecourse, University, TaiPoMarket, TaiWo, Fanling, SheungShui, LoWu, LokMaChau, UNI3
	}
	public enum TseungKwanOSta
	{
		NorthPoint, QuarryBay, YauTong, TiuKengLeng, TseungKwanO, LOHASPark, HangHau, PoLam
	}
	public enum TuenMaLineSta
	{
		WuKaiSha, MaOnShan, HengOn, TaiShuiHang, ShekMun, CityOne, ShaTinWai, CheKungTemple, TaiWai, HinKeng, DiamondHill, KaiTak, SungWongToi, ToKwaWan, HoManTin, HungHom, EastTsimShaTsui, Austin, NamCheong, MeiFoo, TsuenWanWest, KamSheungRoad, YuenLong, LongPing, TinShuiWai, SiuHong, TuenMun, TIH1
	}
	public enum TungChungSta
	{
		HongKong, Kowloon, Olympic, NamCheong, LaiKing, TsingYi, SunnyBay, TungChung, TUC1
	}
	public enum WestRailSta
	{
		HungHom, EastTsimShaTsui, Austin, NamCheong, MeiFoo, TsuenWanWest, KamSheungRoad, YuenLong, LongPing, TinShuiWai, SiuHong, TuenMun, ADM1
	}

	/// <summary>
	/// EN is 0 and TC is 1.
	/// </summary>
	public enum StaLang
	{
		EN, TC
	}
	/// <summary>
	/// None is 0, so the five lines take values 1 to 5.
	/// </summary>
	public enum LineFlags
	{
		None, AirportExpressLine, TungChungLine, TseungKwanOLine, TuenMaLine, EastRailLine
	}
	public enum StaFlags
	{
		/// <summary>
		/// None takes 0, so StaFlags.Kowloon is 2 while AirportExpressSta.Kowloon is 1; convert by
		/// name, not by value.
		/// </summary>
		None, HongKong, Kowloon, TsingYi, Airport, AsiaWorldExpo, Olympic, NamCheong, LaiKing, SunnyBay, TungChung, HungHom, EastTsimShaTsui, Austin, MeiFoo, TsuenWanWest, KamSheungRoad, YuenLong, LongPing, TinShuiWai, SiuHong, TuenMun, NorthPoint, QuarryBay, YauTong, TiuKengLeng, TseungKwanO, LOHASPark, HangHau, PoLam
	}

	// ====================================================
	public enum AirportExpressLineParam { AEL }
	/// <summary>
	/// Each of these line enums has a single member with value 0.
	/// </summary>
	public enum TseungKwanOLineParam { TKL }
	public enum TuenMaLineParam { TML }
	public enum TungChungLineParam { TCL }
	public enum WestRailLineParam { WRL }
	public enum EastRailLineParam { EAL }
}
