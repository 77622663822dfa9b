/// <summary>
/// Plain data holder pairing a character number with a face id.
/// </summary>
public class TutorialCharacterInfo
{
	public int CharacterNumber;

	public string FaceId;
}
