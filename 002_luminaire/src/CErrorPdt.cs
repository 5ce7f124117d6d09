/*
 * Sorts a raw numeric error code into one of four broad outcomes. GetErrorType casts the integer
 * to EPdtErrors and switches on it. 0 gives NO_ERROR, and codes mostly about data values such as
 * flux, angles, symmetry codes, intensities and dimensions give SET_UNDEFINED. Codes about
 * references, templates, drawing, export, colours and DIALux give UNEXPECTED_ERROR. Every named
 * EPdtErrors member appears in exactly one case group, so UNKNOWN is returned only for integers
 * outside 0 to 94.
 */
namespace luminaire
{
	/// <summary>
	/// Summary description for CErrorPdt.
	/// </summary>
	internal class CErrorPdt
	{
		/// <summary>
		/// This method maps the PDT error to one of the possible definitions in
		/// enumerator EPdtErrorTypes
		/// </summary>
		/// <param name="aPdtError">error number in PDT error numbers</param>
		/// <returns>the EPdtErrorTypes mapped PDT error  </returns>
		public static EPdtErrorTypes GetErrorType (int aPdtError)
		{
			// Every path through the switch, default included, assigns this variable, so the
			// initial value is always replaced.
			EPdtErrorTypes lErrorType = EPdtErrorTypes.NO_ERROR;                //assuming no error
			// Casting an int to an enum never fails in C#, even for a value with no named member,
			// so out-of-range input causes no exception here and lands in default. EPdtErrors is
			// numbered by position, so the meaning of each integer depends on declaration order.
			// For example, 1 is COM_ERR_UNKNOWN_ID and maps to UNEXPECTED_ERROR, while 2 is
			// COM_ERR_LAMP_FLUX_NOT_POSITIVE and maps to SET_UNDEFINED.
			switch ( (EPdtErrors) aPdtError)
			{                                                                   //classify the PDT error
				case EPdtErrors.COM_ERR_OK:
					lErrorType = EPdtErrorTypes.NO_ERROR;
					break;
                // illegal data reference errors
                case EPdtErrors.COM_ERR_UNKNOWN_ID:
                // This group mixes bad references, template and drawing parameters, export
                // options, picture data and external-application failures. C# rejects a case label
                // that is used twice, so a code can belong to only one group, and moving a code
                // into this group changes its result.
                case EPdtErrors.COM_ERR_ILLEGAL_TEMPLATE_ID:
                case EPdtErrors.COM_ERR_TEMPLATE_NOT_YET_IMPLEMENTED:
                case EPdtErrors.COM_ERR_OUTPUT_OUT_OF_RANGE:
                case EPdtErrors.COM_ERR_ILLEGAL_PATH:
                case EPdtErrors.COM_ERR_ILLEGAL_WIDTH:
                case EPdtErrors.COM_ERR_ILLEGAL_HEIGHT:
                case EPdtErrors.COM_ERR_DRAW_FAILED:
                case EPdtErrors.COM_ERR_ILLEGAL_LANG:
                case EPdtErrors.COM_ERR_DRAW_BMP_NO_WIDTH:
                case EPdtErrors.COM_ERR_DRAW_BMP_NO_HEIGHT:
                case EPdtErrors.COM_ERR_DRAW_BMP_NO_FILENAME:
                case EPdtErrors.COM_ERR_DRAW_SCR_NO_DC:
                case EPdtErrors.COM_ERR_TEMPLATE_ILLEGAL_PARAMETER:
                case EPdtErrors.COM_ERR_TEMPLATE_PARAMETER_NOT_SUPPORTED:
                case EPdtErrors.COM_ERR_TEMPLATE_PARAMETER_TYPE_NOT_CORRECT:
                case EPdtErrors.COM_ERR_TEMPLATE_PARAMETER_NOT_SET:
                case EPdtErrors.COM_ERR_TEMPLATE_ILLEGAL_PARAMETER_VALUE:
                case EPdtErrors.COM_ERR_CIE_CODE_INDEX_OUT_OF_RANGE:
                case EPdtErrors.COM_ERR_ILLEGAL_PICTURE_TYPE:
                case EPdtErrors.COM_ERR_PICTURE_DATA_NOT_RECOGNISED:
                case EPdtErrors.COM_ERR_MEASUREMENTSYSTEM_NOT_C_GAMMA:
                case EPdtErrors.COM_ERR_UNKNOWN_EXPORT_FILE_TYPE:
                case EPdtErrors.COM_ERR_UNKNOWN_IES_VERSION:
                case EPdtErrors.COM_ERR_LUMINAIRE_EXPORT_ILLEGAL_PARAMETER_OPTION:
                case EPdtErrors.COM_ERR_LUMINAIRE_EXPORT_ILLEGAL_PARAMETER_VALUE:
                case EPdtErrors.COM_ERR_LUMINAIRE_EXPORT_TYPE_NOT_CORRECT:
                case EPdtErrors.COM_ERR_LUMINAIRE_EXPORT_PARAMETER_NOT_SET:
                case EPdtErrors.COM_ERR_ROTATION_NOT_POSSIBLE:
                case EPdtErrors.COM_ERR_ULD_CREATION_NOT_POSSIBLE:
                case EPdtErrors.COM_ERR_ADD_DUPLICATE_COLOUR:
                case EPdtErrors.COM_ERR_LAMPCOLOURTEMPERATURE_LIST_FULL:
                case EPdtErrors.COM_ERR_DIALUX_NOT_INSTALLED:
                case EPdtErrors.COM_ERR_SENDING_DATA_TO_DIALUX_FAILED:
                case EPdtErrors.COM_ERR_RETRIEVING_DATA_FROM_DIALUX_FAILED:
                case EPdtErrors.COM_ERR_QUADRANT_OUT_OF_RANGE:
                case EPdtErrors.COM_ERR_NOT_ALLOWED:
                case EPdtErrors.COM_ERR_TARGETCODE_OUT_OF_RANGE:
                case EPdtErrors.COM_ERR_LUMINAIRE_VOLTAGE_NOT_POSITIVE:
				// Some value checks sit in this group, such as
				// COM_ERR_LUMINAIRE_VOLTAGE_NOT_POSITIVE, COM_ERR_ILLEGAL_RGB_VALUE and
				// COM_ERR_CIE_CODE_INDEX_OUT_OF_RANGE. The similar wattage and CIE code value
				// errors yield SET_UNDEFINED instead.
				case EPdtErrors.COM_ERR_ILLEGAL_RGB_VALUE:
					lErrorType = EPdtErrorTypes.UNEXPECTED_ERROR;
					break;

					//set undefined errors
				case EPdtErrors.COM_ERR_LAMP_FLUX_NOT_POSITIVE:
				// Photometric, symmetry, angle, intensity, geometry and performance-value errors
				// all fall through to SET_UNDEFINED. So do COM_ERR_VALUES_OUT_OF_RANGE,
				// COM_ERR_NOT_DEFINED, and the MAX_ULR and MAX_ULOR range checks at the end.
				case EPdtErrors.COM_ERR_OPTICAL_TYPE_OUT_OF_RANGE:
				case EPdtErrors.COM_ERR_NR_OF_LAMPS_NOT_POSITIVE:
					case EPdtErrors.COM_ERR_POINT_HAS_NO_DIMENSIONS:
					case EPdtErrors.COM_ERR_SPHERE_HAS_ONE_DIMENSION:
					case EPdtErrors.COM_ERR_CYLINDER_HAS_TWO_DIMENSIONS:
					case EPdtErrors.COM_ERR_OPTICAL_DIMENSION_NEGATIVE:
					case EPdtErrors.COM_ERR_CORRECTION_FACTOR_NOT_POSITIVE:
				case EPdtErrors.COM_ERR_UNKNOWN_MEASURING_SYSTEM:
					case EPdtErrors.COM_ERR_ILLEGAL_REDEFINITION_OF_MEASURING_SYSTEM:
					case EPdtErrors.COM_ERR_B_ANGLE_OUT_OF_RANGE:
					case EPdtErrors.COM_ERR_TILT_OUT_OF_RANGE:
					case EPdtErrors.COM_ERR_LUMENBASIS_NOT_POSITIVE:
				case EPdtErrors.COM_ERR_UNKNOWN_SYMMETRYCODE_CONES:
					case EPdtErrors.COM_ERR_ILLEGAL_REDEFINITION_OF_SYMM_CODE_CONES:
				case EPdtErrors.COM_ERR_UNKNOWN_SYMMETRYCODE_PLANES:
					case EPdtErrors.COM_ERR_ILLEGAL_REDEFINITION_OF_SYMM_CODE_PLANES:
					case EPdtErrors.COM_ERR_ILLEGAL_NR_OF_CONE_ANGLES:
					case EPdtErrors.COM_ERR_ILLEGAL_NR_OF_PLANE_ANGLES:
					case EPdtErrors.COM_ERR_NR_OF_CONE_ANGLES_ALREADY_DEFINED:
					case EPdtErrors.COM_ERR_NR_OF_PLANE_ANGLES_ALREADY_DEFINED:
					case EPdtErrors.COM_ERR_TOO_MUCH_CONE_ANGLES:
					case EPdtErrors.COM_ERR_NON_INCREASING_CONE_ANGLE:
					case EPdtErrors.COM_ERR_TOO_MUCH_PLANE_ANGLES:
					case EPdtErrors.COM_ERR_NON_INCREASING_PLANE_ANGLE:
					case EPdtErrors.COM_ERR_CONE_ANGLE_INDEX_OUT_OF_RANGE:
					case EPdtErrors.COM_ERR_PLANE_ANGLE_INDEX_OUT_OF_RANGE:
					case EPdtErrors.COM_ERR_INTENSITY_VALUE_NEGATIVE:
					case EPdtErrors.COM_ERR_UNDEFINED_SYMMETRY_CODE_CONES:
					case EPdtErrors.COM_ERR_CONE_ANGLE_INCONSISTENT_WITH_SYMMETRY_CODE:
					case EPdtErrors.COM_ERR_UNDEFINED_SYMMETRY_CODE_PLANES:
					case EPdtErrors.COM_ERR_PLANE_ANGLE_INCONSISTENT_WITH_SYMMETRY_CODE:
					case EPdtErrors.COM_ERR_INTENSITY_TABLE_NOT_DEFINED:
					case EPdtErrors.COM_ERR_INTENSITY_STRING_NOT_COMPLETE:
					case EPdtErrors.COM_ERR_CONE_ANGLES_STRING_NOT_COMPLETE:
					case EPdtErrors.COM_ERR_CONE_ANGLES_TABLE_NOT_DEFINED:
					case EPdtErrors.COM_ERR_PLANE_ANGLES_STRING_NOT_COMPLETE:
					case EPdtErrors.COM_ERR_PLANE_ANGLES_TABLE_NOT_DEFINED:
				case EPdtErrors.COM_ERR_OPTICAL_TYPE_NOT_DEFINED:
					case EPdtErrors.COM_ERR_KFACTOR_OUT_OF_RANGE:
					case EPdtErrors.COM_ERR_SURFACE76_IS_NEGATIVE:
					case EPdtErrors.COM_ERR_SURFACE85_IS_NEGATIVE:
					case EPdtErrors.COM_ERR_CIE_CODE_VALUE_OUT_OF_RANGE:
					case EPdtErrors.COM_ERR_SPACING_HEIGHT_RATIO_IS_NEGATIVE:
					case EPdtErrors.COM_ERR_VISUAL_BEAM_ANGLE_OUT_OF_RANGE:
				case EPdtErrors.COM_ERR_GEOMETRICAL_TYPE_OUT_OF_RANGE:
				case EPdtErrors.COM_ERR_GEOMETRICAL_TYPE_NOT_DEFINED:
					case EPdtErrors.COM_ERR_GEOMETRICAL_DIMENSION_NEGATIVE:
					case EPdtErrors.COM_ERR_LUMINAIRE_WATTAGE_NOT_POSITIVE:
				case EPdtErrors.COM_ERR_VALUES_OUT_OF_RANGE:
				case EPdtErrors.COM_ERR_LAMPCOLOURTEMPERATURE_NR_NOT_SET:
				case EPdtErrors.COM_ERR_NOT_DEFINED:
				case EPdtErrors.COM_ERR_MAX_ULR_OUT_OF_RANGE:
                case EPdtErrors.COM_ERR_MAX_ULOR_OUT_OF_RANGE:
					lErrorType = EPdtErrorTypes.SET_UNDEFINED;
					break;

				// Reached for integers with no named member, for example -1 or 95. It is also
				// reached for any member later added to EPdtErrors without a matching case.
				default:                                                        //no matching pdt error code
					lErrorType = EPdtErrorTypes.UNKNOWN;						//This should never be reached since all error types should have been assigned above
					break;
			}                                                                   //classify the PDT error

			// Callers get only the classification; the specific EPdtErrors code is not returned.
			return lErrorType;                                                  //return the Pdt error type
		}                                                                       //GetErrorType
	}
}
