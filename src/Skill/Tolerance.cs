namespace Skill
{
    /// <summary>
    /// How a target takes an attribute: Strong resists it, Weakness takes extra.
    /// </summary>
    public enum Tolerance
    {
        Usually = 0,
        Strong = 1,
        Weakness = 2,
    }
}
