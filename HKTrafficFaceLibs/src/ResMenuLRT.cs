/*
 * Declares index enums for functions and messages, map point colours, ResMenuLRTs stop keys with
 * fixed numbers, and flag and compass-direction resource keys. Most of these enums number their
 * members by position, so reordering lines changes values except where a value is given
 * explicitly.
 */
using QTextLib;

namespace HKTrafficFaceLibs.FaceLibs
{
    public enum FuncIndex
    {
        F1, F2, F3, F4, F5, F6, 
    }
    
    public enum MsgIndex
    {
        Msg1, Msg2, Msg3, Msg4, Msg5, Msg6,
    }

    /// <summary>
    /// Values run from Normal 0 to Marked 4, then Error and Red are both 5; Silver is another name
    /// for Normal.
    /// </summary>
    public enum PointColorType
    {
        Normal, Start, End, Selected, Marked,
        Silver = Normal,
        Error = Marked + 1,     // a point whose data failed (map helpers, 016): its own value
        Red = Error,            // the stop the bus controllers mark as chosen: the map paints Error in its selected colour
    }

    /// <summary>
    /// Every value is set explicitly, so line order has no effect. Enum.GetValues returns the
    /// members sorted by value, which puts HingTsak 475 between ChungFu 468 and TinFu 480. Casting
    /// an unlisted number such as 5 gives an unnamed value that Enum.IsDefined rejects.
    /// </summary>
    public enum ResMenuLRTs
    {
        TuenMunFerryPier = 1,
        MelodyGarden = 10,
        Butterfly = 15,
        LightRailDepot = 20,
        LungMun = 30,
        TsingShanTsuen = 40,
        TsingWun = 50,
        KinOn = 60,
        HoTin = 70,
        ChoyYeeBridge = 75,
        Affluence = 80,
        TuenMunHospital = 90,
        SiuHong = 100,
        KeiLun = 110,
        ChingChung = 120,
        KinSang = 130,
        TinKing = 140,
        LeungKing = 150,
        SanWai = 160,
        ShekPai = 170,
        ShanKingNorth = 180,
        ShanKingSouth = 190,
        MingKum = 200,
        TaiHingNorth = 212,
        TaiHingSouth = 220,
        NganWai = 230,
        SiuHei = 240,
        TuenMunSwimmingPool = 250,
        GoodviewGarden = 260,
        SiuLun = 265,
        OnTing = 270,
        YauOi = 275,
        TownCentre = 280,
        TuenMun = 295,
        PuiTo = 300,
        HohFukTong = 310,
        SanHui = 320,
        PrimeView = 330,
        FungTei = 340,
        LamTei = 350,
        NaiWai = 360,
        ChungUkTsuen = 370,
        HungShuiKiu = 380,
        TongFongTsuen = 390,
        PingShan = 400,
        HangMeiTsuen = 425,
        TinShuiWai = 430,
        TinTsz = 435,
        TinYiu = 445,
        Locwood = 448,
        TinWu = 450,
        Ginza = 455,
        TinShui = 460,
        ChungFu = 468,
        TinFu = 480,
        Chestwood = 490,
        TinWing = 500,
        TinYuet = 510,
        TinSau = 520,
        WetlandPark = 530,
        TinHeng = 540,
        TinYat = 550,
        ShuiPinWai = 560,
        FungNinRoad = 570,
        HongLokRoad = 580,
        TaiTongRoad = 590,
        YuenLong = 600,
        SamShing = 920,
        HingTsak = 475,
        TinChak = 485,
        TinShing = 495,
    }
    public enum ResFlags
    {
        Kilometer, Yes, No, WarningDelay, PreWarningNoDelay,
    }
    /// <summary>
    /// None is 0, so an unset direction reads as None.
    /// </summary>
    public enum ResESWN
    {
        None, Eastbound, Southbound, Westbound, Northbound,
    }
}
