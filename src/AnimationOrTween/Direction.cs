namespace AnimationOrTween
{
	// Which direction to animate the target
	public enum Direction
	{
		/// <summary>
		/// The values act as signs: -1 reverses, 1 plays forward, 0 toggles.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
