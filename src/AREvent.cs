/// <summary>
/// Integer event IDs from 0 to 4, where DeCard takes the default value 0.
/// </summary>
public class AREvent
{
	public static readonly int DeCard;
	public static readonly int BackUp = 1;
	public static readonly int Profile = 2;
	public static readonly int PlayIdleAnimation = 3;
	public static readonly int ReturnToScan = 4;
}
