/*
 * Small shared helpers: atlas resource paths per texture pack, greying UI graphics with a
 * specially named material instance, parsing hex colors, and converting times to Unix seconds.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary> 图集路径 </summary>
public enum TexturePackPath
{
    UIMain,
    WorldCarTexGroup
}

public static class EnumUtils
{
    public static string GetTexturePackPath(TexturePackPath pack)
    {
        switch (pack)
        {
            // Only WorldCarTexGroup has its own path; UIMain and any other value use the default.
            case TexturePackPath.WorldCarTexGroup:
                return "TexturesOnLoad/BallImageGroup";
            default:
                return "TexturesOnLoad/UITextureGroups";
        }
    }
}

/// <summary> 置灰：给 Image / Text 一个灰色材质实例，SetMaterial 销毁这样的实例 </summary>
public static class ImageGrey
{
    private const string GreyMaterialName = "UIGrey (Instance)";

    public static void OnImageGrey(Image image)
    {
        SetGrey(image);
    }

    public static void OnTextGrey(Text text)
    {
        SetGrey(text);
    }

    public static void SetMaterial(Material material)
    {
        // Only materials carrying the grey instance name are destroyed, so shared or asset
        // materials passed in are left alone.
        if (material != null && material.name == GreyMaterialName)
        {
            UnityEngine.Object.Destroy(material);
        }
    }

    private static void SetGrey(Graphic graphic)
    {
        // A graphic that already has the grey instance is left as it is, so repeated calls do not
        // create extra materials.
        if (graphic == null || (graphic.material != null && graphic.material.name == GreyMaterialName))
        {
            return;
        }
        Material grey = new Material(Shader.Find("UI/Grey"));
        grey.name = GreyMaterialName;
        graphic.material = grey;
    }
}

public static class HexColor
{
    /// <summary> "RRGGBB" 或 "RRGGBBAA" </summary>
    public static Color HexToColor(string hex)
    {
        hex = hex.TrimStart('#');
        byte r = Convert.ToByte(hex.Substring(0, 2), 16);
        byte g = Convert.ToByte(hex.Substring(2, 2), 16);
        byte b = Convert.ToByte(hex.Substring(4, 2), 16);
        // Example: "#FF8000" gives r=255, g=128, b=0 and alpha 255, which is about (1, 0.502, 0,
        // 1); text with fewer than six hex digits throws.
        byte a = hex.Length >= 8 ? Convert.ToByte(hex.Substring(6, 2), 16) : (byte)255;
        return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
    }
}

public static class TimeHelper
{
    /// <summary> 每秒的逻辑帧数 </summary>
    public const int GameIndex = 60;

    /// <summary> Unix 时间戳（秒） </summary>
    public static long ConvertDateTimeInt(DateTime time)
    {
        // DateTimeOffset reads the DateTime's Kind: Local and Unspecified times are treated as
        // local time, and Utc times as UTC.
        return new DateTimeOffset(time).ToUnixTimeSeconds();
    }
}
