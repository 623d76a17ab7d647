// Stand-in for NGUI's widgets, as plain components: no drawing, no input.
public class UISlider : UnityEngine.MonoBehaviour
{
	public float value;
}

public class UISprite : UnityEngine.MonoBehaviour { }
