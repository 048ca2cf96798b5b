namespace AnimationOrTween
{
	// What to do when the animation finishes
	public enum DisableCondition
	{
		/// <summary>
		/// The signs match Direction: -1 after reverse, 1 after forward.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
