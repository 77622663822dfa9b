/// <summary>
/// What one scene leaves for the next, held by SystemManager.
/// </summary>
public class AppData
{
    // Where the game's downloadable images (banners, tutorial pages, rating marks) are served.
    public string ImageRootUrl = "http://127.0.0.1:5000/images/";
}
