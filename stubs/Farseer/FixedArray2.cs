// Stand-in for Farseer's two-element value array (FarseerPhysics.Common.FixedArray2).
using System;

namespace FarseerPhysics.Common
{
	public struct FixedArray2<T>
	{
		public T Item1;
		public T Item2;

		public T this[int index]
		{
			get
			{
				switch (index)
				{
					case 0: return Item1;
					case 1: return Item2;
					default: throw new IndexOutOfRangeException();
				}
			}
			set
			{
				switch (index)
				{
					case 0: Item1 = value; break;
					case 1: Item2 = value; break;
					default: throw new IndexOutOfRangeException();
				}
			}
		}
	}
}
