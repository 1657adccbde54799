namespace MapsuiMauiLibs.Maps;

/// <summary>
/// What a pin carries in its Tag: the callout's title and description, a subtitle that tells the
/// kind of pin (stop, location, button), and the item behind it.
/// </summary>
public class MapPinTag
{
	public string Title { get; set; }
	public string Description { get; set; }
	public string SubTitle { get; set; }
	public object Tag { get; set; }
}
