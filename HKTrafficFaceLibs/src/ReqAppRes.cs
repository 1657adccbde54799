/*
 * Names two colour resource keys, with Color_Blue_001 as zero.
 */
using ClassLibs.ClassLib;
using Microsoft.Maui.Graphics;
using EvroLio.Utils;

namespace HKTrafficFaceLibs.FaceLibs
{
    public enum ReqAppRes
    {
        Color_Blue_001, Color_Blue_003
    }
}
