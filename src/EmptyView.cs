/// <summary>
/// A View subclass with no members, adding nothing to the base View.
/// </summary>
public class EmptyView : View
{
    
}
