using System.Runtime.CompilerServices;

namespace EvroLio.Utils;

/// <summary>
/// 路經類型列舉
/// </summary>
public enum PathType : int
{
    /// <summary>
    /// 文件夾
    /// </summary>
    Directory = 0,
    /// <summary>
    /// 文件
    /// </summary>
    File,
    /// <summary>
    /// 虛擬的文件夾
    /// </summary>
    VirtualDirectory,
    /// <summary>
    /// 無效的路徑
    /// </summary>
    InvalidPath,
    /// <summary>
    /// 文件系統不可用
    /// </summary>
    FileSystemUnavailable,
    /// <summary>
    /// 不存在
    /// </summary>
    NonExistent
}
