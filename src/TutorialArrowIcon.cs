/// <summary>
/// Arrow icon with no members of its own; its behavior comes from TutorialIconBase.
/// </summary>
public class TutorialArrowIcon : TutorialIconBase
{
}
