/*
 * At start, puts every renderer on this object and its children into render queue 2002.
 */
using System;
using UnityEngine;

[Serializable]
public class RenderBehind : MonoBehaviour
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
			// Unity draws lower queues first, so these renderers draw after any in lower queues.
			rend.material.renderQueue = 2002;
			i++;
		}
	}

	public virtual void  Main ()
	{
	}
}
