namespace luminaire
{
	#region general interfaces
	/// <summary>
	/// this interface provides access to a list of angles.
	/// </summary>
	public interface IAngles
	{
		int Length();
		double this [int aIndex]
		{
			get ;
			set ;
		} 
		/// <summary>
		/// Implementations are expected to copy the values, not keep a reference to the source.
		/// </summary>
		void Copy(IAngles aAngles);
	}

	/// <summary>
	///  this interface provides access to the CIE Flux Code.
	/// </summary>
	public interface ICIECode
	{
		/// <summary>
		/// For CCIECode this is always 5.
		/// </summary>
		int Length() ;
		double TLor 
		{
			get;
		}
		/// <summary>
		/// True only when every value is zero or positive; a negative value means not defined.
		/// </summary>
		bool Defined();
		double this [int aIndex]
		{
			get ;
			set ;
		} 
		/// <summary>
		/// This function copies a CIE Code into the referenced CIE code
		/// </summary>
		/// <param name="aCIECode">the CIE code that should be copied</param>
		void Copy(ICIECode aCIECode) ;
	}
	
	// interface to wrap the DPPGD commercial information object
	public interface ICommercialInfo
	{
		string BrandCode {get ; set;}
		string BrandName {get ; set;}
		string CatalogFamilyCode {get ; set;}
		string CatalogFamilyName {get ; set;}
		string ProductCategoryCode {get ; set;}
		string ProductCategoryName {get ; set;}
		string ProductSubCategoryCode {get ; set;}
		string ProductSubCategoryName {get ; set;}
		string CatalogGroupCode {get ; set;}
		string CatalogGroupName {get ; set;}
		string TemplateCode {get ; set;}
		/// <summary>
		/// The only numeric member; CCommercialInfo starts it at zero and every string member as
		/// empty.
		/// </summary>
		int SecurityLevel {get ; set;}
		string CatalogFamilyText {get ; set;}
		string OriginCountry {get ; set;}

		/// <summary>
		/// Overwrites every member of this object with the values from the given one.
		/// </summary>
		void Copy(ICommercialInfo aCommercialInfo);
	}

	/// <summary>
	/// this interface provides read and write access to the general luminaire information
	/// </summary>
	public interface IGeneralInfo
	{
		string ReferenceName {get; set;}
		ESourceType SourceType {get; set;}
		string SourcePath {get; set;}
		bool SendModel3D {get; set;}
		int PdtLumId {get; set;}
		string ShortDescription {get; set;}
		bool Overruled {get; set;}

		void Copy(IGeneralInfo aGeneralInfo);
	}

	/// <summary>
	/// this interface provides access to the Housing data of a luminaire
	/// </summary>
	public interface IHousing
	{
		string Name {get; set;}
		IShape GeometricalShape {get; set;}
		double RecessedDepth {get; set;}
		string PFC {get; set;}

		void Copy(IHousing aHousing);
	}

	// interface to wrap a DPPGD photometric performance object
	public interface IPhotometricPerformance
	{
		double SpacingHeightRatioLength { get ; set ; }
		double SpacingHeightRatioCross { get ; set ; }
		double VisualBeamAngle0 { get ; set ; }
		double VisualBeamAngle180 { get ; set ; }
		int KFactor { get ; set ; }
		string UTEClassification { get ; set ; }
		/// <summary>
		/// Setting this property replaces the object itself, while Copy fills the existing one.
		/// </summary>
		ICIECode CIECode {get;set;}

		void Copy(IPhotometricPerformance aPhotometricPerformance);
	}

	#endregion general interfaces
}
