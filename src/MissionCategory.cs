using UnityEngine;

/// <summary>
/// A category of group-chat missions (the category page's rows), with its image and countdown.
/// </summary>
public class MissionCategory
{
    // missionCategoryTypeId as the server sends it.
    public enum TYPE
    {
        NONE = 0,
    }

    public int Id { get; set; }
    public TYPE TypeId { get; set; }
    public string Title { get; set; }
    public string HeaderTitle { get; set; }
    public long EndTime { get; set; }
    public string Time { get; set; }
    public string FileName { get; set; }
    public bool IsEnable { get; set; }
    public Color BlackColor { get; set; }
    public Texture2D Image { get; set; }

    public void LoadCategoryImage(string fileName)
    {
        TextureLoader.Instance.LoadTexture(SystemManager.Instance.appData.ImageRootUrl + fileName, texture => Image = texture);
    }
}
