/// <summary>
/// Fixed strings of the screens.
/// </summary>
public class Consts
{
    /// <summary>
    /// Created on the first GetInstance call and never replaced, so all callers share one instance
    /// and see any change to its public fields.
    /// </summary>
    private static Consts mInstance;

    public string STRING_DAYA_AGO = "日前";
    public string STRING_HOUR_AGO = "時間前";
    public string STRING_MINUTE_AGO = "分前";

    public static Consts GetInstance()
    {
        if (mInstance == null)
        {
            mInstance = new Consts();
        }
        return mInstance;
    }
}
