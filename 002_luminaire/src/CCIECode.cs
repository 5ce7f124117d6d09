namespace luminaire
{
	/// <summary>
	/// This wrapper class represents the CIE Flux code. It holds the five CIE Flux code
	/// values as doubles; a negative value means the value is not defined.
	/// </summary>
	internal class CCIECode : ICIECode
	{
		/// <summary>
		/// Always five entries; TLor reads index 4.
		/// </summary>
		private double[] ivCIECode ;

		public CCIECode()
		{
			// All five values start negative, so Defined returns false until every value is set.
			ivCIECode = new double [5] ;
			ivCIECode[0] = CConsts.UNDEFINED_DOUBLE ;
			ivCIECode[1] = CConsts.UNDEFINED_DOUBLE ;
			ivCIECode[2] = CConsts.UNDEFINED_DOUBLE ;
			ivCIECode[3] = CConsts.UNDEFINED_DOUBLE ;
			ivCIECode[4] = CConsts.UNDEFINED_DOUBLE ;
		}

		public void Copy (ICIECode aCIECode)
		{
			// A new array is allocated so that this instance never shares storage with the source.
			ivCIECode = new double [5] ;
			ivCIECode[0] = aCIECode[0] ;
			ivCIECode[1] = aCIECode[1] ;
			ivCIECode[2] = aCIECode[2] ;
			ivCIECode[3] = aCIECode[3] ;
			ivCIECode[4] = aCIECode[4] ;
		}

		/// <summary>
		/// True only when all five values are zero or positive; one negative value makes the whole
		/// code undefined.
		/// </summary>
		public bool Defined()
		{
			bool IsValid = true ;
			for (int i=0; i<ivCIECode.Length; i++)
			{
				if (ivCIECode[i]<0)
				{
					IsValid = false ;
				}
			}
			return IsValid; 
		}

		#region ICIECode Members
		public int Length()
		{
			return ivCIECode.Length;
		}

		public double TLor
		{
			get
			{
				return ivCIECode[4];
			}
		}

		public double this[int aIndex]
		{
			get
			{
				// An index outside 0 to 4 throws IndexOutOfRangeException.
				return ivCIECode[aIndex];
			}
			set
			{
				ivCIECode[aIndex] = value ;
			}
		}

		#endregion
	}
}
