// Stand-in for NGUI 2.x's widgets (global namespace, as NGUI has it): UIWidget, UILabel, UISprite, UISlicedSprite,
// UITexture, UIPanel, UIAtlas and UIFont. Nothing is drawn: widgets keep the state the scripts set and read, and a
// label's text is what the screen shows (a host prints the text of each active, enabled UILabel).
using System.Collections.Generic;
using UnityEngine;

/// <summary>Base of everything NGUI draws.</summary>
public class UIWidget : MonoBehaviour
{
	[SerializeField] Color mColor = Color.white;

	public Color color { get { return mColor; } set { mColor = value; } }
}

/// <summary>A text widget. Its text is the words on screen.</summary>
public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	[SerializeField] UIFont mFont;

	public string text { get { return mText; } set { mText = value ?? ""; } }
	/// <summary>The font set on the label; it draws with the font's replacement when that is set.</summary>
	public UIFont font { get { return mFont; } set { mFont = value; } }
}

/// <summary>A sprite from an atlas.</summary>
public class UISprite : UIWidget
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName = "";

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? ""; } }

	/// <summary>The atlas entry this sprite shows, or null when the atlas has no such sprite.</summary>
	public UIAtlas.Sprite GetAtlasSprite() { return mAtlas == null ? null : mAtlas.GetSprite(mSpriteName); }

	/// <summary>Sets the scale to the sprite's size in the atlas, in pixels.</summary>
	public void MakePixelPerfect()
	{
		UIAtlas.Sprite s = GetAtlasSprite();
		if (s == null) return;
		Vector3 scale = transform.localScale;
		transform.localScale = new Vector3(Mathf.Round(s.outer.width), Mathf.Round(s.outer.height), scale.z);
	}
}

/// <summary>A nine-sliced sprite: the atlas entry's inner rect is the part that stretches.</summary>
public class UISlicedSprite : UISprite { }

/// <summary>A widget that shows a whole texture.</summary>
public class UITexture : UIWidget
{
	public Material material;
	[SerializeField] Texture mTexture;

	public Texture mainTexture
	{
		get { return mTexture != null ? mTexture : (material != null ? material.mainTexture : null); }
		set { mTexture = value; }
	}
}

/// <summary>Groups and draws the widgets below it.</summary>
public class UIPanel : MonoBehaviour { }

/// <summary>A texture with named sprites laid out on it.</summary>
public class UIAtlas : MonoBehaviour
{
	[System.Serializable]
	public class Sprite
	{
		public string name = "";
		/// <summary>The whole sprite on the atlas texture, in pixels.</summary>
		public Rect outer = new Rect(0f, 0f, 1f, 1f);
		/// <summary>The part of a sliced sprite that stretches; the rest are the fixed borders.</summary>
		public Rect inner = new Rect(0f, 0f, 1f, 1f);
	}

	public List<Sprite> spriteList = new List<Sprite>();

	/// <summary>The sprite of that name, or null.</summary>
	public Sprite GetSprite(string spriteName)
	{
		if (string.IsNullOrEmpty(spriteName)) return null;
		foreach (Sprite s in spriteList) if (s.name == spriteName) return s;
		return null;
	}
}

/// <summary>A bitmap font. A reference font hands everything on to its replacement (a font per language).</summary>
public class UIFont : MonoBehaviour
{
	public UIFont replacement;
}
