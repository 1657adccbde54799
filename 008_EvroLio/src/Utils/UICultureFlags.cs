namespace EvroLio.Utils;

/// <summary>
/// Implicit values start at zero, so Eng is the default culture.
/// </summary>
public enum UICultureFlags : int { Eng, CHT, CHS }
