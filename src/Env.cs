/// <summary>
/// Where the game's files are.
/// </summary>
public static class Env
{
	public static class Path
	{
		// The asset bundles' files, as AssetBundleLoader takes their paths.
		public const string AssetBundleResourceBase = "Assets/AssetBundleResources/";
	}
}
