using UnityEngine;

/// <summary>
/// Tints its object's sprite through the "_Tint" colour of its material: a flash tint fades out,
/// a full tint stays until it is cleared.
/// </summary>
public class MaterialTintColor : MonoBehaviour
{
    /// <summary>
    /// Alpha a flash tint loses per second.
    /// </summary>
    [SerializeField] internal float tintFadeSpeed;

    internal Material material;
    internal Color tintColor;
    internal bool fullTint;

    void Awake()
    {
        material = GetComponent<SpriteRenderer>().material;
    }

    void Update()
    {
        if (!fullTint && tintColor.a > 0)
        {
            tintColor.a = Mathf.Clamp(tintColor.a - tintFadeSpeed * Time.deltaTime, 0, 1);
            material.SetColor("_Tint", tintColor);
        }
    }

    internal void SetTintColor(Color color)
    {
        fullTint = false;
        tintColor = color;
        material.SetColor("_Tint", tintColor);
    }

    internal void SetFullTintColor(Color color)
    {
        SetTintColor(color);
        fullTint = true;
    }

    internal void SetNoneTintColor()
    {
        SetTintColor(new Color(0, 0, 0, 0));
    }
}
