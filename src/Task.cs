/// <summary>
/// A method with no arguments and no result, to be run later by name (OffersController.invoke).
/// </summary>
public delegate void Task();
