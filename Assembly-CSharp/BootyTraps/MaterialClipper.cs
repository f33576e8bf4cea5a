/*
 * Gives the renderer a new material built from clipSurfaceShader, with albedo as its main texture.
 * Each LateUpdate then feeds the shader a clipping point, pushed along clippingTransform's forward
 * by offset, together with that forward direction. MaterialClipperChild renderers share this
 * material, so they clip together.
 */
using UnityEngine;

namespace BootyTraps
{
	[RequireComponent(typeof(Renderer))]
	public class MaterialClipper : MonoBehaviour
	{
		public Texture2D albedo;
		public Shader clipSurfaceShader;
		public Transform clippingTransform;
		public float offset;

		public Vector3 clippingCenter { get; private set; }
		public Vector3 worldForward { get; private set; }

		private new Renderer renderer;

		public Material sharedMaterial
		{
			get
			{
				return renderer.sharedMaterial;
			}
		}

		private void Awake()
		{
			renderer = GetComponent<Renderer>();

			renderer.sharedMaterial = new Material(clipSurfaceShader);
			renderer.sharedMaterial.SetTexture("_MainTex", albedo);
		}

		private void LateUpdate()
		{
			// For example, an offset of 0.5 puts the center half a unit in front of
			// clippingTransform.
			clippingCenter = clippingTransform.position + clippingTransform.forward * offset;
			worldForward = clippingTransform.forward;

			renderer.sharedMaterial.SetVector("_ClippingCenter", clippingCenter);
			renderer.sharedMaterial.SetVector("_WorldForward", worldForward);
		}
	}
}
