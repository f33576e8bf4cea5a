// Stand-in for the MaterialUI asset's MaterialButton: a Button, so interactable blocks its clicks.
namespace MaterialUI
{
	public class MaterialButton : UnityEngine.UI.Button { }
}
