// Stand-in for the NGUI library: the widgets, grid and tweens that the game's scripts call, with
// only the state they read. Not the library; nothing is drawn, the host prints the widgets as text.
using System;
using UnityEngine;

public class UI2DSprite : MonoBehaviour
{
	public Sprite sprite2D;
}

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UIButton : MonoBehaviour
{
	public bool isEnabled = true;
}

public class UIScrollBar : MonoBehaviour
{
	public float value;
}

/// <summary>Lays its active children out in a row, one cell apart.</summary>
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 100f;
	public bool repositionNow;

	private void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		int cell = 0;
		for (int i = 0; i < transform.childCount; i++)
			if (transform.GetChild(i).gameObject.activeSelf)
				transform.GetChild(i).localPosition = new Vector3(cellWidth * cell++, 0, 0);
	}
}

/// <summary>Runs from 0 to 1 over duration while enabled, then turns itself off and calls onFinished.</summary>
public class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public Action onFinished;
	protected float factor;

	private void Update()
	{
		factor = Math.Min(1f, factor + Time.deltaTime / duration);
		Sample();
		if (factor >= 1f)
		{
			enabled = false;
			onFinished?.Invoke();
		}
	}

	protected virtual void Sample() { }

	/// <summary>Plays on from where it is, or from the start once it has finished.</summary>
	public void PlayForward()
	{
		if (factor >= 1f) factor = 0f;
		enabled = true;
	}

	public void ResetToBeginning()
	{
		factor = 0f;
		Sample();
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;

	protected override void Sample() => transform.localPosition = Vector3.Lerp(from, to, factor);
}

public class TweenScale : UITweener { }

public class TweenRotation : UITweener { }

public static class NGUITools
{
	/// <summary>A copy of the prefab under parent.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		var child = (GameObject)UnityEngine.Object.Instantiate(prefab);
		child.transform.parent = parent.transform;
		return child;
	}
}
