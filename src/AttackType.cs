/// <summary>
/// Eleven attack patterns, numbered from zero in declaration order.
/// </summary>
public enum AttackType {
	Line,
	LargeLine,
	ZigZag,
	StarSlash,
	UpperSlash,
	TetraSlash,
	BoxSlash,
	Cross,
	Bomber,
	TripleSlash,
	TSlash,
}
