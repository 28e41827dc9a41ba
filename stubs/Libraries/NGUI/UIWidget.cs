// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite, UI2DSprite): they keep their state; UILabel prints its text when it changes.
using System;
using UnityEngine;

// Base of the drawable NGUI elements: colour, alpha, depth and size.
public class UIWidget : MonoBehaviour
{
	private Color mColor = Color.white;

	private int mDepth;

	private int mWidth = 100;

	private int mHeight = 100;

	public virtual Color color
	{
		get
		{
			return mColor;
		}
		set
		{
			mColor = value;
		}
	}

	public float alpha
	{
		get
		{
			return color.a;
		}
		set
		{
			Color c = color;
			c.a = value;
			color = c;
		}
	}

	public int depth
	{
		get
		{
			return mDepth;
		}
		set
		{
			mDepth = value;
		}
	}

	public int width
	{
		get
		{
			return mWidth;
		}
		set
		{
			mWidth = value;
		}
	}

	public int height
	{
		get
		{
			return mHeight;
		}
		set
		{
			mHeight = value;
		}
	}

	// Keeps the size; position and layout are not drawn here.
	public void SetRect(float x, float y, float width, float height)
	{
		mWidth = Mathf.RoundToInt(width);
		mHeight = Mathf.RoundToInt(height);
	}
}

// A label: when its text changes it prints "[label] <GameObject name>: <text>".
public class UILabel : UIWidget
{
	private string mText = "";

	public int fontSize = 16;

	public Color gradientTop = Color.white;

	public Color gradientBottom = Color.white;

	public Color effectColor = Color.black;

	public string text
	{
		get
		{
			return mText;
		}
		set
		{
			Engine.SetLabel(this, ref mText, value);
		}
	}
}

// A sprite from an atlas, named by spriteName.
public class UISprite : UIWidget
{
	public string spriteName;
}

// A widget that draws a Unity Sprite.
public class UI2DSprite : UIWidget
{
	public Sprite sprite2D;
}
