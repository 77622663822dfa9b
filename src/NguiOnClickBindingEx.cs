/*
 * Invokes the bound command when NGUI sends OnClick, first recording this GameObject as
 * SystemManager's clickedButton when that manager exists. It does nothing if no command is bound.
 */
using UnityEngine;


/// <summary>
/// 
/// commandのInvokeタイミングを、マウスボタンが押下から解放された時とします。
/// ドラッグ＆ドロップは除外されます。
/// 
/// ・OnDragOverは常に呼ばれ続ける
/// ・OnDragOutは常に呼ばれ続ける
/// 
/// OnClickで、バインドしたコマンドを実行させます。
///
/// </summary>
[AddComponentMenu("NGUI/NData/OnClick Binding Ex")]
[System.Serializable]
public class NguiOnClickBindingEx : NguiCommandBinding
{


	public void OnClick()
	{
		if (_command == null) return;

        if(SystemManager.Instance != null) SystemManager.Instance.clickedButton = this.gameObject;
		_command.DynamicInvoke();

	}

}
