/// <summary>
/// One page of a tutorial's picture book: the image's file under ImageRootUrl and its title.
/// </summary>
public class TutorialExplanationImageDto
{
	public string imageFileName;

	public string title;
}
