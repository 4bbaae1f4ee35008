/*
 * Debug menu item that, when activated, calls its stored action with the parameter fixed at
 * construction.
 */
using System;

public class ButtonParamItem<T> : DebugMenuItem
{
    private Action<T> _action;
    private T _param;

    public ButtonParamItem(IDebugMenu root, string name, Action<T> action, T param) : base(root, name)
    {
        _action = action;
        _param = param;
    }

    protected override void OnAction()
    {
        _action.SafeInvoke(_param);
    }
}
