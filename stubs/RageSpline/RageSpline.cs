// Stand-in for the RageSpline asset's vector shape component: it keeps its fill and outline colours;
// the shape itself is art, drawn by nothing here, so RefreshMesh has no mesh to rebuild.
using UnityEngine;

public class RageSpline : MonoBehaviour
{
	public Color fillColor1 = Color.white;
	public Color fillColor2 = Color.white;
	public Color outlineColor1 = Color.black;
	public Color outlineColor2 = Color.black;

	public Color GetFillColor1() { return fillColor1; }
	public Color GetFillColor2() { return fillColor2; }
	public Color GetOutlineColor1() { return outlineColor1; }
	public Color GetOutlineColor2() { return outlineColor2; }
	public void SetFillColor1(Color color) { fillColor1 = color; }
	public void SetFillColor2(Color color) { fillColor2 = color; }
	public void SetOutlineColor1(Color color) { outlineColor1 = color; }
	public void SetOutlineColor2(Color color) { outlineColor2 = color; }
	public void RefreshMesh() { }
	public void RefreshMesh(bool refreshFillTriangulation, bool refreshEdgeTriangulation, bool refreshPhysics) { }
}
