/// <summary>
/// Direction a hit travels, where Horizontal is 0 and the default and None is 2.
/// </summary>
public enum HitDirection {
	Horizontal,
	Vertical,
	None
}
