namespace _52Pickup
{
	/// <summary>
	/// The states a PlaceDesc can hold: empty 0, open 1, covered 3.
	/// </summary>
	public enum PlaceStates
	{
		EMPTY = 0,
		OPEN = 1,
		COVERED = 3
	}
}
