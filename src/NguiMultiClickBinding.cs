using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// NGUI で画像クリックを監視するクラス
/// 
/// ・UIImageButtonがドラッグした時にOnClickを発行している問題への対応
/// ・ドラッグした時にOnClickは発行しない
/// ・長押し画像をサポート
/// ・OnDragOverは常に呼ばれ続ける
/// ・OnDragOutは常に呼ばれ続ける
/// </summary>
[AddComponentMenu("NGUI/NData/OnMultiClick Binding")]
[System.Serializable]
public class NguiMultiClickBinding : NguiCommandMultiBinding
{
	/// <summary>
	/// クリック操作の種類一覧
	/// </summary>
	public enum CLICK_KIND
	{
		/// <summary>
		/// Each kind is paired with a command through _kinds. A kind fires only the first command
		/// bound to it.
		/// </summary>
		CLICK 	   = 1,
		LONG_CLICK = 2,
		RELEASE	   = 3,
		HOVER	   = 4,
		DRAG_OUT   = 5,
	}
		

	// 各クリックに適用するコマンド。
	[SerializeField]
	private List<CLICK_KIND> _kinds;
	
	/// <summary>
	/// True from press until release, until a drag cancels it, or until the long click fires.
	/// </summary>
	public bool isPressed
	{
		get;
		private set;
	}
	
	/// <summary>
	/// 各クリックに対応したコマンド
	/// </summary>
	private Dictionary<CLICK_KIND, System.Delegate> _commandDic = new Dictionary<CLICK_KIND, System.Delegate> ();
		
	
	/// <summary>
	/// let's you set the time in seconds between execute
	/// </summary>
	public float executeInterval = 0.5f;
	
	/// <summary>
	/// 長押し時の次の実行予定時刻(断続的な実行の判定に使用する)
	/// </summary>
	private float  _executeTime = 0;
	
	
	/// <summary>
	/// 長押し判定が行われたことを示す真偽値
	/// OnPressが発行される時にこれが true なら
	/// 長押し候補で実行中のコマンドは取り消している。
	/// </summary>
	private bool   _hasLongClickExecuted = false;
	
	
	
	/// <summary>
	/// ドラッグキャンセルを行うか否か
	/// ON にすると、OnPress 中のドラッグでOnReleaseが発行されない。
	/// </summary>
	public bool doCancelIfDrag = true;
	
	/// <summary>
	/// ドラッグとみなす移動延べ距離
	/// </summary>
	public float cancelDragLength = 2.0f;	
	
	/// <summary>
	/// ドラッグキャンセルが行われたことを示す真偽値
	/// doCancelIfDrag に true が設定されている場合、
	/// OnPress 中にドラッグが発生すると ture になる。
	/// </summary>
	private bool _hasClickCanceled = false;
	
	
	///	
	/// 監視を設定する。
	public override void Awake()
	{
		base.Awake();
		
		// _kinds[i] pairs with Paths[i]. A count mismatch is only logged and does not stop the
		// component.
		if (_kinds.Count != Paths.Count)
		{
			Debug.LogError ("Kinds と Paths の項目数を合わせてください");
		}
	}


    /// <summary>
    /// finished binding the paths to the contexts or streams
    /// </summary>
    protected override void Bind()
    {
        base.Bind();
        _commandDic.Clear();

        // _kinds must have at least as many entries as _commandList. When a kind repeats, only its
        // first command is kept.
        for (int i = 0; i < _commandList.Count; ++i)
        {
            if (!_commandDic.ContainsKey(_kinds[i]))
            {
                _commandDic.Add(_kinds[i], _commandList[i]);
            }
        }


    }



	/// <summary>
	/// OnPressでonReleaseが呼ばれない可能性があるので、
	/// タイミングを計って実行する
	/// </summary>
	private void Update()
	{
		// OnPressが発生していない時は、処理しない。
		if (!isPressed) return;

		// Example: a press at t=3.0 with executeInterval 0.5 sets _executeTime to 3.5. The first
		// Update after 3.5 fires LONG_CLICK once, then clears isPressed so it does not repeat.
		if (Time.time > _executeTime)
		{
			ExecuteCommand(CLICK_KIND.LONG_CLICK);
			
			// 門出はしたものの、OnPressが発行されない場合があるので、
			// ここで押下状態を解除したとする。
			this.isPressed 		 = false;
			this._executeTime    = 0.0f;
			// Set so that the release which follows does not also fire CLICK.
			this._hasLongClickExecuted = true;
		}

	}

    /// <summary>
    /// ドラッグ中に呼び続けられるメソッド
	/// ドラッグ距離により、キャンセルを実施する。
    /// </summary>
	/// <param name="delta"> 直前のドラッグ移動位置から今のカーソル位置までのオフセット値 </param>
    private void OnDrag(Vector2 delta)
    {
		// キャンセル設定が行われていない場合は何もしない。
		if (!this.doCancelIfDrag)
			return;
		
		// Each axis of this frame's delta is tested on its own, not the summed distance. With
		// cancelDragLength 2, a delta of (1.5, 1.5) does not cancel.
		if ((Mathf.Abs(delta.x) >= this.cancelDragLength)
			|| Mathf.Abs(delta.y) >= this.cancelDragLength)
		{
			// Clearing isPressed stops Update from firing LONG_CLICK, and _hasClickCanceled blocks
			// CLICK on release.
			this.isPressed  	 = false;
			this._executeTime 	 = 0;
			this._hasClickCanceled = true;
		}

    }


    /// <summary>
    /// プレス状態が切り替わる度に呼ばれる可能性があるかもしれないメソッド
	/// プレス状態を判定し、状態に応じて、実行スケジュールを立てる
    /// </summary>
    private void OnPress(bool pressed)
    {
        // On release, RELEASE always fires, even after a long click or a drag cancel.
        this.isPressed = pressed;

        //pressedは、isPressedではなく、bool。ここでしか使いみちしかない
        this._executeTime = this.isPressed ? Time.time + this.executeInterval : 0;

        // if the user has released the button, and hasn't held it for more than the executeInterval
        if (!pressed)
        {
			// Preleased
			this.ExecuteCommand(CLICK_KIND.RELEASE);

			// pressed中にドラッグを実施すると、 pressedがfalseになるときがあり、
			// その時点でこの処理が行われるが、_hasLongClickExecutedも　_hasClickSelectedも偽のため、
			// 短押し処理が実行される。 doCancelIfDragがtrueのときに_hasClickSelectedがtrueになるので、		
			// それによりキャンセルとして判定させる。
			if (!this._hasLongClickExecuted && !this._hasClickCanceled)
            {
                this.ExecuteCommand(CLICK_KIND.CLICK);
			}
			
			// 内部フラグの初期化 
			this._hasLongClickExecuted 		= false;
			this._hasClickCanceled 			= false;
        }
    }

	/// <summary>
	/// ドラッグ中のカーソルが当たっている場合、発行するメソッド
	/// </summary>
	/// <param name="draggedObject"></param>
	private void OnDragOver(GameObject draggedObject)
	{
		this.ExecuteCommand(CLICK_KIND.HOVER);
	}



	/// <summary>
	/// ドラッグ中のカーソルが離れた場合、発行するメソッド
	/// </summary>
	/// <param name="draggedObject"></param>
	private void OnDragOut(GameObject draggedObject)
	{
		this.ExecuteCommand(CLICK_KIND.DRAG_OUT);
	}

	/// <summary>
	/// コマンド実行
	/// </summary>
	/// <param name="kind"> 実行するコマンドを示す種別 </param>
	private void ExecuteCommand(CLICK_KIND kind)
	{
		// Kinds with no bound command, or a null one, are ignored.
		if (!this._commandDic.ContainsKey(kind))
			return;

		var command = this._commandDic[kind];
		
		if (command == null)
			return;
		
		// DynamicInvoke passes no arguments, so bound commands must take none.
		command.DynamicInvoke();

	}

    /// <summary>
    /// Fires CLICK directly, without going through press, drag or long-press state.
    /// </summary>
    public void OnClickForTutorial()
    {
        ExecuteCommand(CLICK_KIND.CLICK);
    }
}
