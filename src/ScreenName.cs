/// <summary>
/// The screens of GameScene, in UserInterface.screens order.
/// </summary>
public enum ScreenName
{
    Titlescreen = 0,
    Garage = 1,
    Game = 2
}
