/*
 * At start, puts every renderer on this object and its children into render queue 2007, so they
 * draw after queue 2002 renderers.
 */
using System;
using UnityEngine;

[Serializable]
public class RenderBehindFurther : MonoBehaviour
{
	public virtual void  Start ()
	{
		UnityEngine.Component[] renderers;
		int i;
		Renderer rend;
		i = 0;
		renderers = GetComponentsInChildren(typeof(UnityEngine.Renderer));
		while (i < renderers.Length)
		{
			rend = (Renderer) renderers[i];
			rend.material.renderQueue = 2007;
			i++;
		}
	}

	public virtual void  Main ()
	{
	}
}
