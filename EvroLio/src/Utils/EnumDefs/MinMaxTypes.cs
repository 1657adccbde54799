namespace EvroLio.Utils.EnumDefs;

/// <summary> 最大最小列舉 </summary>
public enum MinMaxTypes
{
    /// <summary> 最小 </summary>
    Min = 0,
    /// <summary> 最大 </summary>
    Max
}
