/// <summary>
/// Kinds of tile match: none, plain, L-shaped and square.
/// </summary>
public enum MatchingTypes
{
	none,
	normal,
	normal_L_shape,
	normal_square,
}
