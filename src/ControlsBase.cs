/// <summary>
/// Base of the game's controllers: one shared instance each, the same as Util.Singleton.
/// </summary>
public class ControlsBase<T> : Util.Singleton<T> where T : new()
{
}
