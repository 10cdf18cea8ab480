/*
 * Pairs a TextMeshPro label with an optional sprite icon and keeps both in one color. Setup sets
 * the text and shows the named icon at the set font size. When the name is null or empty, it hides
 * the icon. Alpha and TextColor apply their value to both parts.
 */
using UnityEngine;

public sealed class UISingleLineLabelWithIcons : MonoBehaviour
{
	[SerializeField]
	private SpriteMesh sprite;
	
	[SerializeField]
	private TMPro.TextMeshPro label;
	
	[SerializeField]
	private int labelsFontSize = 54;
	
	[SerializeField]
	private Color textColor = Color.white;
	
	public float Alpha
	{
		get
		{
			return textColor.a;
		}
		set
		{
			// Only the field's alpha changes here, so it must be applied again through SetColor.
			textColor.a = value;
			SetColor(textColor);
		}
	}
	
	public Color TextColor
	{
		get
		{
			return textColor;
		}
		set
		{
			textColor = value;
			SetColor(textColor);
		}
	}
	
	private void Awake()
	{
		SetColor(textColor);
	}
	
	public void Setup(string text, string spriteName)
	{
		label.text = text;
		SetSpriteIcon(spriteName, labelsFontSize);
	}
	
	private void SetSpriteVisible(SpriteMesh sprite, bool isVisible)
	{
		sprite.gameObject.SetActive(isVisible);
	}
	
	private void SetSpriteIcon(string iconName, float fontSize)
	{
		if (!string.IsNullOrEmpty(iconName))
		{
			SetSpriteVisible(sprite, true);
			sprite.SetSprite(iconName, fontSize);
			return;
		}
		SetSpriteVisible(sprite, false);
	}
	
	private void SetColor(Color color)
	{
		label.color = color;
		sprite.Color = color;
	}
}
