/*
 * Holds one product's commercial and catalog data behind the ICommercialInfo interface: thirteen
 * strings plus an integer security level. The constructor starts every string as empty and the
 * level as 0. The properties read and write the fields with no checks. Copy overwrites all
 * fourteen values from any other ICommercialInfo implementation.
 */
namespace luminaire
{
	/// <summary>
	/// Summary description for CCommercialInfo.
	/// </summary>
	internal class CCommercialInfo : ICommercialInfo
	{
		/// <summary>
		/// Backing fields for the interface properties. Each string starts empty rather than null,
		/// but the setters store whatever they are given, so null can still appear after an
		/// assignment.
		/// </summary>
		private string ivBrandCode;
		private string ivBrandName;
		private string ivCatalogFamilyCode;
		private string ivCatalogFamilyName;
		private string ivProductCategoryCode;
		private string ivProductCategoryName;
		private string ivProductSubCategoryCode;
		private string ivProductSubCategoryName;
		private string ivCatalogGroupCode;
		private string ivCatalogGroupName;
		private string ivTemplateCode;
		private int ivSecurityLevel;
		private string ivCatalogFamilyText;
		private string ivOriginCountry;

		/// <summary>
		/// Gives a fully initialised object, so a caller that reads a property before setting it
		/// sees an empty string or 0 instead of null.
		/// </summary>
		public CCommercialInfo()
		{
			ivBrandCode = "";
			ivBrandName = "";
			ivCatalogFamilyCode = "";
			ivCatalogFamilyName = "";
			ivProductCategoryCode = "";
			ivProductCategoryName = "";
			ivProductSubCategoryCode = "";
			ivProductSubCategoryName = "";
			ivCatalogGroupCode = "";
			ivCatalogGroupName = "";
			ivTemplateCode = "";
			ivSecurityLevel = 0;
			ivCatalogFamilyText = "";
			ivOriginCountry = "";
		}

		/// <summary>
		/// Reads each value through the source's interface properties, so the source can be any
		/// ICommercialInfo implementation. Strings are immutable, so sharing their references
		/// cannot let a later edit on one side show on the other. A null argument throws
		/// NullReferenceException on the first read, before any field is changed. A property added
		/// to the interface must also be added here, or Copy will leave it at its old value.
		/// </summary>
		public void Copy (ICommercialInfo aCommercialInfo)
		{
			ivBrandCode = aCommercialInfo.BrandCode;
			ivBrandName = aCommercialInfo.BrandName;
			ivCatalogFamilyCode = aCommercialInfo.CatalogFamilyCode;
			ivCatalogFamilyName = aCommercialInfo.CatalogFamilyName;
			ivProductCategoryCode = aCommercialInfo.ProductCategoryCode;
			ivProductCategoryName = aCommercialInfo.ProductCategoryName;
			ivProductSubCategoryCode = aCommercialInfo.ProductSubCategoryCode;
			ivProductSubCategoryName = aCommercialInfo.ProductSubCategoryName;
			ivCatalogGroupCode = aCommercialInfo.CatalogGroupCode;
			ivCatalogGroupName = aCommercialInfo.CatalogGroupName;
			ivTemplateCode = aCommercialInfo.TemplateCode;
			ivSecurityLevel = aCommercialInfo.SecurityLevel;
			ivCatalogFamilyText = aCommercialInfo.CatalogFamilyText;
			ivOriginCountry = aCommercialInfo.OriginCountry;
		}

		#region ICommercialInfo Members

		public string BrandCode
		{
			get
			{
				return ivBrandCode;
			}
			set
			{
				ivBrandCode = value;
			}
		}

		public string BrandName
		{
			get
			{
				return ivBrandName;
			}
			set
			{
				ivBrandName = value;
			}
		}

		public string CatalogFamilyCode
		{
			get
			{
				return ivCatalogFamilyCode;
			}
			set
			{
				ivCatalogFamilyCode = value;
			}
		}

		public string CatalogFamilyName
		{
			get
			{
				return ivCatalogFamilyName;
			}
			set
			{
				ivCatalogFamilyName = value;
			}
		}

		public string ProductCategoryCode
		{
			get
			{
				return ivProductCategoryCode;
			}
			set
			{
				ivProductCategoryCode = value;
			}
		}

		public string ProductCategoryName
		{
			get
			{
				return ivProductCategoryName;
			}
			set
			{
				ivProductCategoryName = value;
			}
		}

		public string ProductSubCategoryCode
		{
			get
			{
				return ivProductSubCategoryCode;
			}
			set
			{
				ivProductSubCategoryCode = value;
			}
		}

		public string ProductSubCategoryName
		{
			get
			{
				return ivProductSubCategoryName;
			}
			set
			{
				ivProductSubCategoryName = value;
			}
		}

		public string CatalogGroupCode
		{
			get
			{
				return ivCatalogGroupCode;
			}
			set
			{
				ivCatalogGroupCode = value;
			}
		}

		public string CatalogGroupName
		{
			get
			{
				return ivCatalogGroupName;
			}
			set
			{
				ivCatalogGroupName = value;
			}
		}

		public string TemplateCode
		{
			get
			{
				return ivTemplateCode;
			}
			set
			{
				ivTemplateCode = value;
			}
		}

		/// <summary>
		/// Accepts any integer, including negatives; no range is enforced here.
		/// </summary>
		public int SecurityLevel
		{
			get
			{
				return ivSecurityLevel;
			}
			set
			{
				ivSecurityLevel = value;
			}
		}

		public string CatalogFamilyText
		{
			get
			{
				return ivCatalogFamilyText;
			}
			set
			{
				ivCatalogFamilyText = value;
			}
		}

		public string OriginCountry
		{
			get
			{
				return ivOriginCountry;
			}
			set
			{
				ivOriginCountry = value;
			}
		}

		#endregion
	}
}
