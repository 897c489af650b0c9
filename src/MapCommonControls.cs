/*
 * Helpers for procedurally built map objects: measuring the combined vertex bounds of an object's
 * children, and recolouring or fading every RageSpline below a root object.
 */
using UnityEngine;

public static class MapCommonControls
{
	// Get the AABB mesh size
	public static Vector3 GetMeshSize( GameObject root){
		Vector3 rMaxV3 = Vector3.zero;
		Vector3 rMinV3 = Vector3.zero;
		Vector3 rMaxV3Ex = Vector3.zero;
		Vector3 rMinV3Ex = Vector3.zero;
		bool init = true;
		
		for(int i = 0; i < root.transform.childCount; ++i){
			GameObject i_obj = root.transform.GetChild(i).gameObject;
			Mesh iMesh = i_obj.GetComponentInChildren<MeshFilter>().mesh;
			if(iMesh.vertices.Length <= 0){		// If there is not a mesh, skip the object
				continue;
			}
			
			Vector3[] iV3s = iMesh.vertices;
			int j = 0;
			// Calculation AABB : It's for the comparison with initVecs
			if(init){
				rMaxV3 = iV3s[0];
				rMinV3 = iV3s[0];
				init = false;
			}else{
				rMaxV3 = rMaxV3Ex;
				rMinV3 = rMinV3Ex;
			}
			
			for(; j < iV3s.Length; ++j){
				rMaxV3.x = (rMaxV3.x <= iV3s[j].x) ? iV3s[j].x : rMaxV3.x;
				rMaxV3.y = (rMaxV3.y <= iV3s[j].y) ? iV3s[j].y : rMaxV3.y;
				rMaxV3.z = (rMaxV3.z <= iV3s[j].z) ? iV3s[j].z : rMaxV3.z;
				
				rMinV3.x = (rMinV3.x >= iV3s[j].x) ? iV3s[j].x : rMinV3.x;
				rMinV3.y = (rMinV3.y >= iV3s[j].y) ? iV3s[j].y : rMinV3.y;
				rMinV3.z = (rMinV3.z >= iV3s[j].z) ? iV3s[j].z : rMinV3.z;
			}
			
			rMaxV3Ex = rMaxV3;
			rMinV3Ex = rMinV3;
		}
		
		// Extent is max minus min with Y and Z negated, e.g. vertices (0,0,0) and (2,3,1) give
		// (2,-3,-1).
		Vector3 rV3 = rMaxV3 - rMinV3;
		rV3.y = -rV3.y;
		rV3.z = -rV3.z;
		
		return rV3;
	}
	
	/// <summary>
	/// Sets fill colour 1 on every RageSpline under root and rebuilds its mesh, leaving objects on
	/// layer 16 unchanged.
	/// </summary>
	public static void setSplineColor( GameObject root, Color _setColor ){
		RageSpline[] splines = root.GetComponentsInChildren<RageSpline>();
		
		for(int i = 0; i < splines.Length; i++ ) {
			if( splines[i].gameObject.layer != 16 )/*Ignore RaycastPlane-userinfo_set1*/ {
				splines[i].gameObject.GetComponent<RageSpline>().SetFillColor1( _setColor );
				splines[i].gameObject.GetComponent<RageSpline>().RefreshMesh();
			}
		}
		
	}
	
	/// <summary>
	/// Replaces only the alpha of fill colour 1 on every RageSpline under root, with no layer
	/// filter, keeping its RGB.
	/// </summary>
	public static void setSplineAlpha( GameObject root, float _alpha)
	{
		RageSpline[] splines = root.GetComponentsInChildren<RageSpline>();
		
		for(int i = 0; i < splines.Length; i++ ) 
		{
			//-- color
			Color _col = splines[i].gameObject.GetComponent<RageSpline>().fillColor1;
			
			_col.a = _alpha;
			
			
			splines[i].gameObject.GetComponent<RageSpline>().SetFillColor1( _col );
			splines[i].gameObject.GetComponent<RageSpline>().RefreshMesh();
		}
	}
	
}
