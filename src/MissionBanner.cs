using System;
using UnityEngine;

/// <summary>
/// The banner of a group-chat mission category. Id is the category's id.
/// </summary>
public class MissionBanner
{
    public int Id { get; set; }
    public int BannerId { get; set; }
    public string FileName { get; set; }
    public DateTime EndDateTime { get; set; }
    public Texture2D Image { get; set; }

    public void LoadBannerImage(string fileName)
    {
        TextureLoader.Instance.LoadTexture(SystemManager.Instance.appData.ImageRootUrl + fileName, texture => Image = texture);
    }
}
