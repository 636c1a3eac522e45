/*
 * Records each frame which of six faces points up, as computed by DiceFace.
 */
using System;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class NumberOn : MonoBehaviour
{
	public int face;
	
 public virtual void Update()
{
	face = DiceFace();
}

 public virtual int DiceFace()
{
	Vector3 score = Vector3.up;
	float x = Vector3.Dot(this.transform.right, score);
	float y = Vector3.Dot(this.transform.up, score);
	float z = Vector3.Dot(this.transform.forward, score);
	float absX = Mathf.Abs(x);
	float absY = Mathf.Abs(y);
	float absZ = Mathf.Abs(z);
	// The local axis most aligned with world up wins and its sign picks the face. An upright box
	// gives y = 1 and returns 5.
	if (absX > absY && absX > absZ)
	{
		return x <= 0 ? 4 : 3;
	}
	else if (absY >= absX && absY > absZ)
	{
		return y <= 0 ? 2 : 5;
	}
	else
	{
		return z <= 0 ? 6 : 1;
	}
}
}
