/*
 * Declares the enums for EV charging files, districts, providers and ferry route keys.
 * FortuneFerryKey gives several names to one value, so Enum.Parse accepts any of them, but
 * Enum.ToString on such a value may return any of its names.
 */
using ClassLibs.ClassLib;
using HKTrafficFaceLibs.FaceLibs.Faces;

namespace HKTrafficFaceLibs.FaceLibs
{
    public enum EVFileType
    {
        CLP,
        HKE,
    }

    public enum DistrictType
    {
        /// <summary>
        /// None is -1 so that zero stays HongKongIsland; Evcs.ConvertTo has no case for None and
        /// returns an empty string.
        /// </summary>
        None = -1,
        HongKongIsland = 0,
        Kowloon,
        NewTerritories,
        OutlyingIslands,
    }

    public enum ProviderType
    {
        None = 0,
        CLP,
        HKE,
        Others,
    }

    public enum FortuneFerryKey
    {
        None,
        Central_HungHom,
        NorthPoint_KwunTong_KaiTak,
        TuenMun_TungChung_ShaLoWan_TaiO,
        CENTRALHH = Central_HungHom,
        NTKT = NorthPoint_KwunTong_KaiTak,
        CentralHH = Central_HungHom,
        Unknown = None,
        TMTO = TuenMun_TungChung_ShaLoWan_TaiO,
    }

    public enum FortuneFerrySingleKey
    {
        Central, HungHom, NorthPoint, KwunTong,
        KaiTak, TuenMun, TungChung, ShaLoWan, TaiO,
        CentralHH_0, CentralHH_1, NTKT_0, NTKT_1, NTKT_2, TMTO_0, TMTO_1, TMTO_2, TMTO_3,
    }
}
