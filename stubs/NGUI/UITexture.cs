// Stand-in for the NGUI asset's UITexture: a widget that shows a whole texture (held, not drawn).
using UnityEngine;

public class UITexture : UIWidget
{
	[SerializeField] Texture mTexture;

	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}
