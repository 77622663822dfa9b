/// <summary>
/// What one scene leaves for the next, held by SystemManager.
/// </summary>
public class AppData
{
    public GameManager.GameMode gameMode;
    // Raised while room messages held back during a scene change are being replayed.
    public bool RunStackObservationEnable = false;
    // Where the game's downloadable images (banners, tutorial pages, rating marks) are served.
    public string ImageRootUrl = "http://127.0.0.1:5000/images/";
}
