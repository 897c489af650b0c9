/*
 * Maps each area and an index from 0 to 3 to a movie texture, loaded on demand from MV/MV_<code>
 * with an optional numeric suffix. A singleton created on first access holds a 5×4 table, and
 * GetMovieInfo asserts the bounds and returns the entry.
 */
using UnityEngine;

namespace PrizeMovie
{
	public sealed class CountryOrder
	{
		public struct MovieInfo
		{
			private string code;
			private int suborder;

			internal MovieInfo( string code, int suborder = 0 )
			{
				this.code = code;
				this.suborder = suborder;
			}

			public Texture texture
			{
				get {
					// Suborder 0 means no suffix; for example, AUS with suborder 2 loads
					// MV/MV_AUS2.
					if( this.suborder == 0 ) {
						return ResourcesEx.Load( "MV/MV_" + this.code ) as Texture;
					} else {
						return ResourcesEx.Load( "MV/MV_" + this.code + this.suborder.ToString() ) as Texture;
					}
				}
			}
		}

		// Members

		private static CountryOrder _theInstance ;
		/// <summary>
		/// Rows are indexed by the area cast to int, so their order must match CountryArea's
		/// values.
		/// </summary>
		private MovieInfo[,] _order = new MovieInfo[,]
		{
			{
				new MovieInfo( "CHN" ),
				new MovieInfo( "NPL" ),
				new MovieInfo( "TUR" ),
				new MovieInfo( "ARE" ),
			},
			{
				new MovieInfo( "HRV" ),
				new MovieInfo( "CHE" ),
				new MovieInfo( "ISL" ),
				new MovieInfo( "FRA" ),
			},
			{
				new MovieInfo( "EGY" ),
				new MovieInfo( "ETH" ),
				new MovieInfo( "ZWE" ),
				new MovieInfo( "ZAF" ),
			},
			{
				new MovieInfo( "CAN" ),
				new MovieInfo( "USA" ),
				new MovieInfo( "PER" ),
				new MovieInfo( "CHL" ),
			},
			{
				new MovieInfo( "NZL" ),
				new MovieInfo( "AUS", 1 ),
				new MovieInfo( "AUS", 2 ),
				new MovieInfo( "AUS", 3 ),
			},
		};

		// Properties

		public static CountryOrder instance 
		{
			get { 
				if( _theInstance == null )
					_theInstance = new CountryOrder();
				return _theInstance;
			}
		}

		// Methods

		public MovieInfo GetMovieInfo( CountryArea area, int index )
		{
			DebugUtil.Assert( area != CountryArea.None );
			DebugUtil.Assert( 0 <= index && index < 4 );
			// A None area or an index outside 0–3 only trips the assertions; the array access
			// itself still enforces the bounds.
			return _order[(int)area,index];
		}
	}
}
