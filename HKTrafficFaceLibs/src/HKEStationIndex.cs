/*
 * Maps HKE CSV columns to field indexes; column 3 is read separately as part of the address.
 */
using System;

namespace HKTrafficFaceLibs.FaceLibs
{
    public enum HKEStationIndex
    {
        None = -1,
        Name = 0,
        Area = 1,
        Address = 2,
        ParkingNo = 4,
        Type = 5,
        Latitude = 6,
        Longitude = 7,
    }
}
