/*
 * Draws an outline around objects on the Outline layer as a camera image effect. Each frame a
 * hidden camera copies the attached camera and renders only that layer with the silhouette shader,
 * into a single-channel texture cleared to black. The outline material turns that texture into an
 * outline texture. The additive material then blends the outline onto the frame before it is
 * copied to the destination. The render textures are sized from the screen in Awake, and OnDestroy
 * frees them along with the materials and the hidden camera.
 */
using UnityEngine;

namespace BootyTraps
{
	[RequireComponent(typeof(Camera))]
	public class Outliner : MonoBehaviour
	{
		public Shader outlineShader;
		public Shader silhouetteShader;
		public Shader additiveShader;

		private RenderTexture silhouetteRenderTexture;
		private RenderTexture outlineRenderTexture;

		private Camera attachedCamera;
		private Camera temporaryCamera;
		private Material outlineMaterial;
		private Material additiveMaterial;
		private int layerMask;

		private void Awake()
		{
			attachedCamera = GetComponent<Camera>();
			// NameToLayer returns a layer index, so the culling mask below shifts 1 by it.
			layerMask = LayerMask.NameToLayer("Outline");

			int width = Screen.width;
			int height = Screen.height;

			silhouetteRenderTexture = new RenderTexture(width, height, 0, RenderTextureFormat.R8, RenderTextureReadWrite.Default);
			silhouetteRenderTexture.Create();

			outlineRenderTexture = new RenderTexture(width, height, 0, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default);
			outlineRenderTexture.Create();
		}

		private void Start()
		{
			temporaryCamera = new GameObject("Outline Camera").AddComponent<Camera>();
			// Disabled so that it renders only when RenderWithShader is called.
			temporaryCamera.enabled = false;

			outlineMaterial = new Material(outlineShader);
			additiveMaterial = new Material(additiveShader);
		}

		private void OnRenderImage(RenderTexture source, RenderTexture destination)
		{
			temporaryCamera.CopyFrom(attachedCamera);
			temporaryCamera.clearFlags = CameraClearFlags.SolidColor;
			temporaryCamera.cullingMask = 1 << layerMask;
			temporaryCamera.backgroundColor = Color.black;
			temporaryCamera.targetTexture = silhouetteRenderTexture;
			temporaryCamera.RenderWithShader(silhouetteShader, string.Empty);

			Graphics.Blit(silhouetteRenderTexture, outlineRenderTexture, outlineMaterial);
			Graphics.Blit(outlineRenderTexture, source, additiveMaterial);
			Graphics.Blit(source, destination);
		}

		private void OnDestroy()
		{
			Destroy(silhouetteRenderTexture);
			Destroy(outlineRenderTexture);
			Destroy(outlineMaterial);
			Destroy(additiveMaterial);
			if (temporaryCamera != null)
			{
				Destroy(temporaryCamera.gameObject);
			}
		}
	}
}
