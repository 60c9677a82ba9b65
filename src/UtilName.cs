/// <summary>
/// String constants; ResourcesPrefab is the Resources prefix ObjectPool loads prefabs from.
/// </summary>
public class UtilName
{
    public const string ResourcesPrefab = "Prefabs/";

    public const string Item = "Item";

    public const string Pressed = "Pressed";

    public const string Exit = "Exit";
}
