// Stand-in for Farseer's two-element value array (FarseerPhysics.Common.FixedArray2).

namespace FarseerPhysics.Common
{
	public struct FixedArray2<T>
	{
		public T Item1;
		public T Item2;
	}
}
