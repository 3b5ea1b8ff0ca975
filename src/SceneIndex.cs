/// <summary>
/// Scene build indices; BootScene is never assigned, so it stays 0.
/// </summary>
public class SceneIndex
{
    public static int BootScene; 
    public static int EmptyScene = 1;
    public static int MainScene = 2;
    public static int Battle = 3;
}
