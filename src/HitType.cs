/// <summary>
/// Kind of hit, numbered Normal 0, Hard 1 and Broken 2 in declared order.
/// </summary>
public enum HitType {
	Normal,
	Hard,
	Broken
}
