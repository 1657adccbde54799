/*
 * Numbers string identifiers: each member after NoID takes the previous value plus one, so
 * inserting a member shifts all later values.
 */
using System.Runtime.CompilerServices;

namespace EvroLio.Utils;

public enum StringIDEnums : int
{
    /// <summary>
    /// Zero, so a default-initialized value reads as NoID.
    /// </summary>
    NoID = 0,
    Account,
    All,
    Base,
    Caption,
    Control,
    Count,
    Cancel,
    Cut,
    Clear,
    Date,
    Description,
    Delete,
    Error,
    Edit,
    English,
    Function,
    File,
    Files,
    Font,
    Item,
    List,
    Link,
    Modify,
    Media,
    Name,
    NetworkNotAvailable,
    PleaseWait,
    Replace,
    Random,
    Status,
    System,
    Save,
    Sub,
    Sort,
    String,
    Setting,
    Time,
    Type,
    Title,
    User,
    Version,
    View
}
