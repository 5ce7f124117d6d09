/*
 * Declares the enumerations shared by the luminaire code: statuses, source and origin kinds, input
 * and IES formats, validation and numeric error codes with their broad classes, shapes, measuring
 * systems and invalid-field markers. Some enums fix explicit values and the rest are numbered from
 * 0 by position. Inserting a member into a positionally numbered enum renumbers every later
 * member. EPdtErrors values arrive as plain integers and are classified by CErrorPdt.GetErrorType.
 */
namespace luminaire
{
	/// <summary>
	/// enumeration of descendants specific status 
	/// </summary>
	public enum ELumStatus
	{
		/// <summary>
		/// Values are explicit, listed out of numeric order, and leave gaps: 1 and 7 have no name,
		/// yet a cast integer with no name is still a valid ELumStatus. LUMSTAT_UNKNOWN is 0, so it
		/// is also the default of an uninitialised field.
		/// </summary>
		LUMSTAT_UNKNOWN = 0,
		LUMSTAT_COMPETITIVE = 4,
		LUMSTAT_DEVELOPMENT = 5,
		LUMSTAT_FADE_OUT = 8,
		LUMSTAT_PRELIMINARY = 2,
		LUMSTAT_QUALITY_CONTROL = 9,
		LUMSTAT_RELEASED = 6,
		LUMSTAT_SPECIAL = 3,
		LUMSTAT_TEMPORARY = 10
	};                                                  //ELumStatus


	/// <summary>
	/// enumeration of data reference file type 
	/// </summary>
	public enum ESourceType
	{
		/// <summary>
		/// SOURCE_UNKNOWN is 0 and therefore the default value.
		/// </summary>
		SOURCE_UNKNOWN = 0,
		SOURCE_FILE = 1,
		SOURCE_DATABASE = 2
	};                                                  //ESourceType


	/// <summary>
	/// enumeration of data origins
	/// </summary>
	public enum EDataOrigin
	{
		/// <summary>
		/// PDT_COM is 0 and so it is the default value, even though it is declared second.
		/// </summary>
		ORIGIN_DIRECT_MEASURED_DATA = 2,
		PDT_COM = 0,
		FILE = 1
	};


	/// <summary>
	/// file format type of input luminaires
	/// </summary>
	public enum ELuminaireInputType
	{
        /// <summary>
        /// Only one input format is named; any other value cast to this type has no name.
        /// </summary>
        XPHL=0
	}

	/// <summary>
	/// enumeration of ies version ids
	/// </summary>
	public enum EIESVersion
	{
		/// <summary>
		/// IES91 is 0 and therefore the default value.
		/// </summary>
		IES91=0,
		IES95=1,
		IES2002=2		
	}

	/// <summary>
	/// enumeration of luminaire validation errors
	/// </summary>
	public enum ELumErrors
	{
		/// <summary>
		/// Numbered by position from CORRECT = 0 up to UNKNOWN_ERROR = 54. CORRECT is also the
		/// default value, and inserting a member shifts every later number.
		/// </summary>
		CORRECT,
		VERSION_NOT_ACCEPTED,
		LUMINAIRENAME_NOT_PRESENT,
		FAMCOD_NOT_PRESENT,
		HOUSINGNAME_NOT_PRESENT,
		GEOTYPE_NOT_PRESENT,
		GEOTYPE_WRONG,
		GEOL_NOT_PRESENT,
		GEOL_WRONG,
		RECESSEDDEPTH_WRONG,
		SURF76_WRONG,
		SURF85_WRONG,
		OPTTYPE_WRONG,
		OPTL_NOT_PRESENT,
		OPTL_WRONG,
		OPTTYPE_NOT_PRESENT,
		LAMP_NOT_PRESENT,
		LAFLUX_NOT_PRESENT,
		LAFLUX_WRONG,
		NLPS_NOT_PRESENT,
		NLPS_WRONG,
		CORR_WRONG,
		INPW_WRONG,
		INVO_WRONG,
		LUBA_NOT_PRESENT,
		LUBA_WRONG,
		PTYP_NOT_PRESENT,
		PTYP_WRONG,
		SYMCON_NOT_PRESENT,
		SYMCON_WRONG,
		SYMPLANE_NOT_PRESENT,
		SYMPLANE_WRONG,
		BANGLE_WRONG,
		TLME_WRONG,
		NCON_NOT_PRESENT,
		NCON_WRONG,
		NPLA_NOT_PRESENT,
		NPLA_WRONG,
		CONA_NOT_PRESENT,
		CONA_NOT_EQUAL_TO_NCON,
		CONA_WRONG,
		PLANA_NOT_PRESENT,
		PLANA_NOT_EQUAL_TO_NPLANA,
		PLANA_WRONG,
		ITABLE_NOT_PRESENT,
		NO_ELEMENTS_ITABLE_INCORRECT,
		ITABLE_WRONG,
		CIECODE_NO_WRONG,
		CIECODE_WRONG,
		KFACTOR_WRONG,
		SHC_WRONG,
		SHL_WRONG,
		VBA0_WRONG,
		VBA180_WRONG,
		UNKNOWN_ERROR
		};

	/// <summary>
	/// enumeration of luminaire pdt error types
	/// </summary>
	public enum EPdtErrorTypes
		{
		/// <summary>
		/// NO_ERROR is 0 and therefore the default. GetErrorType returns UNKNOWN only for integers
		/// without a named EPdtErrors member.
		/// </summary>
		NO_ERROR,
		SET_UNDEFINED,
		UNEXPECTED_ERROR,
		UNKNOWN
		};

	/// <summary>
	/// enumeration of product data types error codes
	/// </summary>
	public enum EPdtErrors
		{
		/// <summary>
		/// Numbered by position from COM_ERR_OK = 0 to COM_ERR_MAX_ULOR_OUT_OF_RANGE = 94.
		/// GetErrorType reads raw integers through these positions, so reordering or inserting
		/// members changes which error a given number means; for example, 2 means
		/// COM_ERR_LAMP_FLUX_NOT_POSITIVE.
		/// </summary>
		COM_ERR_OK,
		COM_ERR_UNKNOWN_ID,
		COM_ERR_LAMP_FLUX_NOT_POSITIVE,
		COM_ERR_OPTICAL_TYPE_OUT_OF_RANGE,
		COM_ERR_NR_OF_LAMPS_NOT_POSITIVE,
		COM_ERR_POINT_HAS_NO_DIMENSIONS,
		COM_ERR_SPHERE_HAS_ONE_DIMENSION,
		COM_ERR_CYLINDER_HAS_TWO_DIMENSIONS,
		COM_ERR_OPTICAL_DIMENSION_NEGATIVE,
		COM_ERR_CORRECTION_FACTOR_NOT_POSITIVE,
		COM_ERR_UNKNOWN_MEASURING_SYSTEM,
		COM_ERR_ILLEGAL_REDEFINITION_OF_MEASURING_SYSTEM,
		COM_ERR_B_ANGLE_OUT_OF_RANGE,
		COM_ERR_TILT_OUT_OF_RANGE,
		COM_ERR_LUMENBASIS_NOT_POSITIVE,
		COM_ERR_UNKNOWN_SYMMETRYCODE_CONES,
		COM_ERR_ILLEGAL_REDEFINITION_OF_SYMM_CODE_CONES,
		COM_ERR_UNKNOWN_SYMMETRYCODE_PLANES,
		COM_ERR_ILLEGAL_REDEFINITION_OF_SYMM_CODE_PLANES,
		COM_ERR_ILLEGAL_NR_OF_CONE_ANGLES,
		COM_ERR_ILLEGAL_NR_OF_PLANE_ANGLES,
		COM_ERR_NR_OF_CONE_ANGLES_ALREADY_DEFINED,
		COM_ERR_NR_OF_PLANE_ANGLES_ALREADY_DEFINED,
		COM_ERR_TOO_MUCH_CONE_ANGLES,
		COM_ERR_NON_INCREASING_CONE_ANGLE,
		COM_ERR_TOO_MUCH_PLANE_ANGLES,
		COM_ERR_NON_INCREASING_PLANE_ANGLE,
		COM_ERR_CONE_ANGLE_INDEX_OUT_OF_RANGE,
		COM_ERR_PLANE_ANGLE_INDEX_OUT_OF_RANGE,
		COM_ERR_INTENSITY_VALUE_NEGATIVE,
		COM_ERR_UNDEFINED_SYMMETRY_CODE_CONES,
		COM_ERR_CONE_ANGLE_INCONSISTENT_WITH_SYMMETRY_CODE,
		COM_ERR_UNDEFINED_SYMMETRY_CODE_PLANES,
		COM_ERR_PLANE_ANGLE_INCONSISTENT_WITH_SYMMETRY_CODE,
		COM_ERR_ILLEGAL_TEMPLATE_ID,
		COM_ERR_TEMPLATE_NOT_YET_IMPLEMENTED,
		COM_ERR_OUTPUT_OUT_OF_RANGE,
		COM_ERR_ILLEGAL_PATH,
		COM_ERR_ILLEGAL_WIDTH,
		COM_ERR_ILLEGAL_HEIGHT,
		COM_ERR_DRAW_FAILED,
		COM_ERR_ILLEGAL_LANG,
		COM_ERR_DRAW_BMP_NO_WIDTH,
		COM_ERR_DRAW_BMP_NO_HEIGHT,
		COM_ERR_DRAW_BMP_NO_FILENAME,
		COM_ERR_DRAW_SCR_NO_DC,
		COM_ERR_INTENSITY_TABLE_NOT_DEFINED,
		COM_ERR_INTENSITY_STRING_NOT_COMPLETE,
		COM_ERR_CONE_ANGLES_STRING_NOT_COMPLETE,
		COM_ERR_CONE_ANGLES_TABLE_NOT_DEFINED,
		COM_ERR_PLANE_ANGLES_STRING_NOT_COMPLETE,
		COM_ERR_PLANE_ANGLES_TABLE_NOT_DEFINED,
		COM_ERR_OPTICAL_TYPE_NOT_DEFINED,
		COM_ERR_TEMPLATE_ILLEGAL_PARAMETER,
		COM_ERR_TEMPLATE_PARAMETER_NOT_SUPPORTED,
		COM_ERR_TEMPLATE_PARAMETER_TYPE_NOT_CORRECT,
		COM_ERR_TEMPLATE_PARAMETER_NOT_SET,
		COM_ERR_TEMPLATE_ILLEGAL_PARAMETER_VALUE,
		COM_ERR_KFACTOR_OUT_OF_RANGE,
		COM_ERR_SURFACE76_IS_NEGATIVE,
		COM_ERR_SURFACE85_IS_NEGATIVE,
		COM_ERR_CIE_CODE_VALUE_OUT_OF_RANGE,
		COM_ERR_CIE_CODE_INDEX_OUT_OF_RANGE,
		COM_ERR_SPACING_HEIGHT_RATIO_IS_NEGATIVE,
		COM_ERR_VISUAL_BEAM_ANGLE_OUT_OF_RANGE,
		COM_ERR_GEOMETRICAL_TYPE_OUT_OF_RANGE,
		COM_ERR_GEOMETRICAL_TYPE_NOT_DEFINED,
		COM_ERR_GEOMETRICAL_DIMENSION_NEGATIVE,
		COM_ERR_LUMINAIRE_WATTAGE_NOT_POSITIVE,
		COM_ERR_ILLEGAL_PICTURE_TYPE,
		COM_ERR_PICTURE_DATA_NOT_RECOGNISED,
		COM_ERR_MEASUREMENTSYSTEM_NOT_C_GAMMA,
		COM_ERR_VALUES_OUT_OF_RANGE,
		COM_ERR_UNKNOWN_EXPORT_FILE_TYPE,
		COM_ERR_UNKNOWN_IES_VERSION,
		COM_ERR_LUMINAIRE_EXPORT_ILLEGAL_PARAMETER_OPTION,
		COM_ERR_LUMINAIRE_EXPORT_ILLEGAL_PARAMETER_VALUE,
		COM_ERR_LUMINAIRE_EXPORT_TYPE_NOT_CORRECT,
		COM_ERR_LUMINAIRE_EXPORT_PARAMETER_NOT_SET,
		COM_ERR_ROTATION_NOT_POSSIBLE,
		COM_ERR_ULD_CREATION_NOT_POSSIBLE,
		COM_ERR_ADD_DUPLICATE_COLOUR,
		COM_ERR_LAMPCOLOURTEMPERATURE_LIST_FULL,
		COM_ERR_LAMPCOLOURTEMPERATURE_NR_NOT_SET,
		COM_ERR_DIALUX_NOT_INSTALLED,
		COM_ERR_SENDING_DATA_TO_DIALUX_FAILED,
		COM_ERR_RETRIEVING_DATA_FROM_DIALUX_FAILED,
		COM_ERR_QUADRANT_OUT_OF_RANGE,
		COM_ERR_NOT_ALLOWED,
		COM_ERR_TARGETCODE_OUT_OF_RANGE,
		COM_ERR_LUMINAIRE_VOLTAGE_NOT_POSITIVE,
		COM_ERR_ILLEGAL_RGB_VALUE,
		COM_ERR_NOT_DEFINED,
		COM_ERR_MAX_ULR_OUT_OF_RANGE,
		COM_ERR_MAX_ULOR_OUT_OF_RANGE
		};


    /// <summary>
    /// enumeration of luminaire shapes
    /// </summary>
    public enum ELumShape
    { 
        /// <summary>
        /// UNKNOWN_SHAPE is -1, so the default value of an ELumShape field is POINT, not
        /// UNKNOWN_SHAPE. Code that needs an unknown starting shape must set it explicitly.
        /// </summary>
        UNKNOWN_SHAPE=-1,
        POINT=0,    
        SPHERE=1,    
        CYLINDER=2,    
        RECTANGLE=3 
    };                  

	/// <summary>
	/// enumeration of photometric measuring system
	/// </summary>
	public enum EMeasurementSystem
		{
		/// <summary>
		/// C_GAMMA is 0 and therefore the default. GetErrorType classes
		/// COM_ERR_MEASUREMENTSYSTEM_NOT_C_GAMMA as UNEXPECTED_ERROR.
		/// </summary>
		C_GAMMA = 0,
		B_BETA = 1
		};


	/// <summary>
	/// enumeration of fields for which invalid data was entered.
	/// </summary>
	public enum EInvalidField 
	{
		/// <summary>
		/// Numbered by position with None = 0 as the default, then one marker per input field in
		/// declared order, up to TiltAtMeasurement = 15.
		/// </summary>
		None,
			LampFlux,
			NrOfLamps,
			MeasurementSystem,
			LumenBasis,
			SymmetryCodeCones,
			SymmetryCodePlanes,
			NrOfPlaneAngles,
			PlaneAngles,
			NrOfConeAngles,
			ConeAngles,
			IntensityValues,
			BAngle,
			CorrectionFactor,
			SecurityLevel,
			TiltAtMeasurement
		} ;
}
