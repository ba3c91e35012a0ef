// Stand-in for the FontAwesome.WPF icon package (not served by any registry here): the icon names 002 uses.
namespace FontAwesome.WPF
{
	public enum FontAwesomeIcon
	{
		None,
		ArrowCircleOutlineUp,
		ArrowDown,
		ArrowUp,
		Copy,
		Crosshairs,
		Exchange,
		ExternalLink,
		Link,
		PictureOutline,
		PlusCircle,
		Trash,
		Warning
	}
}
