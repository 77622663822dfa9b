/*
 * Lets other code invoke the bound command directly, doing nothing when no command is bound.
 */
using UnityEngine;

[AddComponentMenu("NGUI/NData/Self Invoke Command Binding")]
[System.Serializable]
public class NguiSelfInvokeCommandBinding : NguiCommandBinding
{
    public void CommandInvoke()
    {
        if (_command == null) return;
        _command.DynamicInvoke();
    }
}
