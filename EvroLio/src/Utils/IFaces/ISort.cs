using System;

namespace EvroLio.Utils.IFaces;

/// <summary>
/// The true flag makes any use a compile error, not just a warning.
/// </summary>
[Obsolete("暫時沒寫好",true)]
public interface ISort
{
    /// <summary> 取得目標類別 </summary>
    public T GetSort<T>();
}
