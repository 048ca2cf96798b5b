// Stand-in for the sprite slicer: where the line crosses the bounds of a sprite that has a
// collider, it makes two halves (new objects with the sprite and a Rigidbody2D, beside the
// source), records the entry and exit points, and destroys or hides the source.
using System.Collections.Generic;
using UnityEngine;

public static class SpriteSlicer2D
{
	public static void SliceSprite(Vector3 inStart, Vector3 inEnd, GameObject inSprite, bool inbDestroySource, ref List<SpriteSlicer2DSliceInfo> inSlicedInfo)
	{
		SpriteRenderer source = inSprite.GetComponent<SpriteRenderer>();
		if (source == null || inSprite.GetComponent<Collider2D>() == null)
		{
			return;
		}
		Bounds bounds = source.bounds;
		Vector3 direction = inEnd - inStart;
		float enter = 0f;
		float exit = 1f;
		for (int axis = 0; axis < 2; axis++)
		{
			float start = axis == 0 ? inStart.x : inStart.y;
			float delta = axis == 0 ? direction.x : direction.y;
			float min = axis == 0 ? bounds.min.x : bounds.min.y;
			float max = axis == 0 ? bounds.max.x : bounds.max.y;
			if (Mathf.Abs(delta) < 1e-6f)
			{
				if (start < min || start > max)
				{
					return;
				}
				continue;
			}
			float t0 = (min - start) / delta;
			float t1 = (max - start) / delta;
			enter = System.Math.Max(enter, System.Math.Min(t0, t1));
			exit = System.Math.Min(exit, System.Math.Max(t0, t1));
		}
		if (enter >= exit)
		{
			return;
		}
		SpriteSlicer2DSliceInfo info = new SpriteSlicer2DSliceInfo();
		info.SlicedObject = inSprite;
		info.SliceEnterWorldPosition = inStart + direction * enter;
		info.SliceExitWorldPosition = inStart + direction * exit;
		Vector2 side = new Vector2(-direction.y, direction.x);
		side.Normalize();
		for (int half = 0; half < 2; half++)
		{
			GameObject piece = new GameObject(inSprite.name + (half == 0 ? "_A" : "_B"));
			piece.transform.parent = inSprite.transform.parent;
			piece.transform.position = inSprite.transform.position + (Vector3)(side * (half == 0 ? 0.1f : -0.1f));
			piece.transform.localScale = inSprite.transform.localScale;
			piece.AddComponent<SpriteRenderer>().sprite = source.sprite;
			piece.AddComponent<Rigidbody2D>();
			info.ChildObjects.Add(piece);
		}
		inSlicedInfo.Add(info);
		if (inbDestroySource)
		{
			Object.Destroy(inSprite);
		}
		else
		{
			inSprite.SetActive(false);
		}
	}
}
