/// <summary>
/// An entry of the debug menu; subclasses say in OnAction what choosing it does.
/// </summary>
public class DebugMenuItem
{
    protected IDebugMenu _root;

    public DebugMenuItem(IDebugMenu root, string name)
    {
        _root = root;
        Name = name;
    }

    public string Name { get; private set; }

    protected virtual void OnAction()
    {
    }
}
