/*
 * Records the alpha of both fill and both outline colours of every RageSpline under an object at
 * construction, then SetAlpha multiplies those stored values by a factor, so calls never compound:
 * an original 0.8 becomes 0.4 with SetAlpha(0.5) and back to 0.8 with SetAlpha(1). Splines added
 * after construction are not affected.
 */
using UnityEngine;

namespace RageUtility
{
	public class RageChangeAlpha
	{
		private RageSpline[] _rageSplines;
		private float[] _fill1AlphaList;
		private float[] _fill2AlphaList;
		private float[] _outline1AlphaList;
		private float[] _outline2AlphaList;
		
		public RageChangeAlpha( GameObject rageObjet )
		{
			_rageSplines = rageObjet.transform.GetComponentsInChildren<RageSpline>();
			saveGroupAlpha();
		}
		
		/// <summary>
		/// RageSplineのアルファ値を保存する
		/// </summary>
		private void saveGroupAlpha()
		{
			// With no splines the alpha lists stay unset; SetAlpha then loops over the empty
			// array.
			if( _rageSplines == null || _rageSplines.Length <= 0 ) return;
			
			int num = _rageSplines.Length;
			
			_fill1AlphaList		= new float[num];
			_fill2AlphaList	 	= new float[num];
			_outline1AlphaList	= new float[num];
			_outline2AlphaList	= new float[num];
			
			for( int i = 0; i < num; i++ ) {
				RageSpline iRageSpl = _rageSplines[i];
				Color col;
				
				col = iRageSpl.GetFillColor1();
				_fill1AlphaList[i] = col.a;
				
				col = iRageSpl.GetFillColor2();
				_fill2AlphaList[i] = col.a;
				
				col = iRageSpl.GetOutlineColor1();
				_outline1AlphaList[i] = col.a;
				
				col = iRageSpl.GetOutlineColor2();
				_outline2AlphaList[i] = col.a;
			}
		}
		
		/// <summary>
		/// RageSplineのアルファ値をセットする
		/// </summary>
		/// <param name="alpha">Alpha.</param>
		public void SetAlpha( float alpha )
		{
			if( _rageSplines == null ) return;
			
			int num = _rageSplines.Length;
			
			for( int i = 0; i < num; i++ ) {
				RageSpline iRageSpl = _rageSplines[i];
				Color col;
				
				col = iRageSpl.GetFillColor1();
				col.a = _fill1AlphaList[i] * alpha;
				iRageSpl.SetFillColor1(col);
				
				col = iRageSpl.GetFillColor2();
				col.a = _fill2AlphaList[i] * alpha;
				iRageSpl.SetFillColor2(col);
				
				col = iRageSpl.GetOutlineColor1();
				col.a = _outline1AlphaList[i] * alpha;
				iRageSpl.SetOutlineColor1(col);
				
				col = iRageSpl.GetOutlineColor2();
				col.a = _outline2AlphaList[i] * alpha;
				iRageSpl.SetOutlineColor2(col);
				
				// Mesh is rebuilt after all four colours change so the new alpha becomes visible.
				iRageSpl.RefreshMesh(false, false, false );
			}
			
		}
	}
}
