/*
 * Points this renderer at a MaterialClipper's shared material in Start, after that clipper's Awake
 * has created it.
 */
using UnityEngine;

namespace BootyTraps
{
	[RequireComponent(typeof(Renderer))]
	public class MaterialClipperChild : MonoBehaviour
	{
		public MaterialClipper parent;
		
		private void Start()
		{
			GetComponent<Renderer>().sharedMaterial = parent.sharedMaterial;
		}
	}
}
