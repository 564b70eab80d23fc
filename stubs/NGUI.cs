// Stand-in for the NGUI widgets the scripts use: components that hold their state; nothing is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
}

public class UISprite : MonoBehaviour
{
	public string spriteName = "";
	public Color color = Color.white;
}

public class UISlider : MonoBehaviour
{
	public float sliderValue;
}

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
}
