// Stand-in for the NGUI 3.x UI library: the widgets (UIRect, UIWidget, UILabel, UISprite, UITexture, UIPanel).
// They keep their text, colour and alpha; nothing is drawn.
using UnityEngine;

/// <summary>Base of widgets and panels: anything with an alpha that a TweenAlpha can fade.</summary>
public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

/// <summary>A rectangle of the UI with a colour (its alpha is the colour's alpha).</summary>
public class UIWidget : UIRect
{
	[SerializeField] protected Color mColor = Color.white;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; mColor = c; }
	}
}

/// <summary>A text widget.</summary>
public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	[SerializeField] NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;

	/// <summary>The text shown; null is kept as an empty string. It may hold NGUI markup such as [FF0000]..[-].</summary>
	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	public NGUIText.Alignment alignment
	{
		get { return mAlignment; }
		set { mAlignment = value; }
	}
}

/// <summary>A widget showing one sprite of an atlas, by name.</summary>
public class UISprite : UIWidget
{
	[SerializeField] string mSpriteName = "";

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}
}

/// <summary>A widget showing a whole texture.</summary>
public class UITexture : UIWidget
{
	[SerializeField] Texture mTexture;

	public Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}
}

/// <summary>The container that would draw the widgets below it; here it only holds its alpha.</summary>
public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}
}
