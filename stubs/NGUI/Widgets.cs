// Stand-in for NGUI's widgets: only the members the game's scripts call, as components on a GameObject.
using UnityEngine;

public class UISprite : Component
{
	public string spriteName;
	public Color color = Color.white;
	public int depth;
}

public class UILabel : Component
{
	public string text = "";
	public Color color = Color.white;
}

public class UIToggle : Component
{
	public bool value;
}
