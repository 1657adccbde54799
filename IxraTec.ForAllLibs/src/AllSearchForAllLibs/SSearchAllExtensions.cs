/*
 * Exposes SSearchAllStatic.ToTypeResult as a string extension method, passing the text and RTRes
 * through unchanged.
 */
using HKTrafficFaceLibs.FaceLibs;

namespace IxraTec.ForAllLibs.AllSearchForAllLibs
{
    /// <summary> SSearchAllStatic 的延伸方法形式 </summary>
    public static class SSearchAllExtensions
    {
        public static SearchResultType ToTypeResult(this string typeResult, RTRes Res) => SSearchAllStatic.ToTypeResult(typeResult, Res);
    }
}
