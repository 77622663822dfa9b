using UnityEngine;


/// <summary>
/// プログレスバーの設定を行う
/// </summary>
[AddComponentMenu("NGUI/NData/ProgressBar Binding")]
[System.Serializable]
public class NguiProgressBarBinding : NguiPollingCustomBoundsNumericBinding
{
    /// <summary>
    /// プログレスバーのウィジットの制御部
    /// </summary>
    private UIProgressBar _UiProgressBarReceiver = null;


    /// <summary>
    /// 初期化処理
    /// </summary>
    public override void Awake()
    {
        base.Awake();

        // get a reference to the progress bar widget
        _UiProgressBarReceiver = gameObject.GetComponent<UIProgressBar>();
    }


    protected override double GetValue()
    {
        // Reads 0 when this object has no UIProgressBar. SetValue then does nothing.
        return _UiProgressBarReceiver != null ? _UiProgressBarReceiver.value : 0;
    }

    protected override void SetValue(double val)
    {
        if (_UiProgressBarReceiver != null)
        {
            // UIProgressBar.value is a float, so the double is narrowed.
            _UiProgressBarReceiver.value = (float)val;
        }
    }

}
