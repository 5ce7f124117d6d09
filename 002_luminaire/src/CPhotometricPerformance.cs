/*
 * Holds a luminaire's photometric performance values behind IPhotometricPerformance: two
 * spacing-to-height ratios, two visual beam angles, a K factor, a UTE classification string and an
 * owned CIE flux code object. Numbers start at the CConsts undefined markers and the string starts
 * empty. Copy takes every value from another implementation.
 */
namespace luminaire
{
	/// <summary>
	/// Summary description for CPhotometricPerformance.
	/// </summary>
	internal class CPhotometricPerformance : IPhotometricPerformance
	{
		private double ivSpacingHeightRatioLength ;
		private double ivSpacingHeightRatioCross ;
		private double ivVisualBeamAngle0 ;
		private double ivVisualBeamAngle180 ;
		private int ivKFactor ;
		private string ivUTEClassification ;
		private ICIECode ivCIECode ;

		public CPhotometricPerformance()
		{
			ivSpacingHeightRatioLength = CConsts.UNDEFINED_DOUBLE ; 
			ivSpacingHeightRatioCross = CConsts.UNDEFINED_DOUBLE ; 
			ivVisualBeamAngle0 = CConsts.UNDEFINED_DOUBLE ; 
			ivVisualBeamAngle180 = CConsts.UNDEFINED_DOUBLE ; 
			ivKFactor = CConsts.UNDEFINED_INT ; 
			ivUTEClassification = "";
			// A fresh CCIECode starts with all five entries at CConsts.UNDEFINED_DOUBLE, so the
			// property is not null on a new object.
			ivCIECode = new CCIECode() ; 
		}

		public void Copy (IPhotometricPerformance aPhotometricPerformance)
		{
			ivSpacingHeightRatioLength = aPhotometricPerformance.SpacingHeightRatioLength ; 
			ivSpacingHeightRatioCross = aPhotometricPerformance.SpacingHeightRatioCross ; 
			ivVisualBeamAngle0 = aPhotometricPerformance.VisualBeamAngle0 ; 
			ivVisualBeamAngle180 = aPhotometricPerformance.VisualBeamAngle180 ; 
			ivKFactor = aPhotometricPerformance.KFactor ; 
			ivUTEClassification = aPhotometricPerformance.UTEClassification ;
			// The CIE code is copied entry by entry into this object's own instance instead of
			// taking the source's reference. Later changes to the source's code therefore do not
			// show here.
			ivCIECode.Copy(aPhotometricPerformance.CIECode) ; 
		}

		#region IPhotometricPerformance Members

		public double SpacingHeightRatioLength
		{
			get
			{
				return ivSpacingHeightRatioLength ; 
			}
			set
			{
				ivSpacingHeightRatioLength = value ; 
			}
		}

		public double SpacingHeightRatioCross
		{
			get
			{
				return ivSpacingHeightRatioCross ; 
			}
			set
			{
				ivSpacingHeightRatioCross = value ; 
			}
		}

		public double VisualBeamAngle0
		{
			get
			{
				return ivVisualBeamAngle0 ; 
			}
			set
			{
				ivVisualBeamAngle0 = value ; 
			}
		}

		public double VisualBeamAngle180
		{
			get
			{
				return ivVisualBeamAngle180 ; 
			}
			set
			{
				ivVisualBeamAngle180 = value ; 
			}
		}

		public int KFactor
		{
			get
			{
				return ivKFactor ; 
			}
			set
			{
				ivKFactor = value ; 
			}
		}

		public string UTEClassification
		{
			get
			{
				return ivUTEClassification ; 
			}
			set
			{
				ivUTEClassification = value ; 
			}
		}

		public ICIECode CIECode
		{
			get
			{
				return ivCIECode ; 
			}
			// Unlike Copy, assigning here shares the given object, so a later edit through either
			// reference affects both.
			set
			{
				ivCIECode = value ; 
			}
		}


		#endregion
	}
}
