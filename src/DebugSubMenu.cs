using System.Collections.Generic;

/// <summary>
/// A named group of debug menu entries, under the menu given as its parent.
/// </summary>
public class DebugSubMenu
{
    protected IDebugMenu _parent;

    private readonly List<DebugMenuItem> _items = new List<DebugMenuItem>();

    public DebugSubMenu(IDebugMenu parent, string name)
    {
        _parent = parent;
        Name = name;
    }

    public string Name { get; private set; }

    public void Add(DebugMenuItem item)
    {
        _items.Add(item);
    }
}
