/// <summary>
/// Values shared across scenes for the whole run.
/// </summary>
public class GameConstant {
	// Set once the store has been initialized, so vehiclePurchasing initializes it only once.
	public static bool soomlaInit;
}
