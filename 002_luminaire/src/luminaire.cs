/*
 * Declares the contracts of a luminaire photometric data model, plus a numbered list of output
 * formats, using enum types from PDT_COMLib. ILuminaire brings the parts together behind read-only
 * properties: housing, optic, lamp, measurement, intensity table and others. Each part interface
 * has a Copy method that takes another instance of the same interface. ILuminaireFactory builds an
 * ILuminaire from a COM instance passed as object, and the luminaire then exchanges its data with
 * that COM side.
 */
using System;
using System.Collections.Generic;
using PDT_COMLib;
using System.Drawing;

namespace luminaire
{
	#region enums 

	/// <summary>
	/// Each value is set explicitly, so a format keeps its number from 0 to 7 even if members are
	/// reordered.
	/// </summary>
	public enum PDTOutputFormat
	{
		Eulumdat = 0,
		IES = 1,
		Itable = 2,
		LTLI = 3,
		Phillum = 4,
		TM14 = 5,
		ROLF = 6,
		ULD = 7
	}

	#endregion

	#region interfaces

	public interface IHousingOptic
	{
		void Copy(IHousingOptic aHousingOptic);
		string Name { get; set; }
		IShape OpticalShape { get; set; }
		double Surface76 { get; set; }
		double Surface85 { get; set; }
		string Model3DCode { get; set; }
		string PictureCode { get; set; }
		Bitmap Picture { get; set; }
	}
	
	/// <summary>
	/// The intensity grid has one axis of cone angles and one of plane angles; the angle counts are
	/// read-only.
	/// </summary>
	public interface IIntensityTable
	{
		void Copy(IIntensityTable aIntensityTable);
		void NewIntensityTable(
			int aSizeConeAngles
			, int aSizePlaneAngles
		);
		IAngles ListConeAngles { get; set; }
		IAngles ListPlaneAngles { get; set; }
		int NrOfConeAngles { get; }
		int NrOfPlaneAngles { get; }
		IIntensityValues ListIntensityValues { get; set; }
	}
	
	public interface IIntensityValues
	{
		void Copy(IIntensityValues aIntensityValues);
		/// <summary>
		/// The indexer takes the cone index first and the plane index second; SizeCone and
		/// SizePlane give the two dimensions.
		/// </summary>
		double this[int aConeIndex, int aPlaneIndex] { get; set; }
		int SizeCone { get; }
		int SizePlane { get; }
	}

	public interface ILamp
	{
		void Copy(ILamp aLamp);
		string Name { get; set;}
		string LampFamilyCode { get; set;}
		string CategoryCode { get; set;}
		string CategoryName { get; set;}
		List<ILampColourTemperature> ColourTemperatureTable { get; set; }
		string ColourCode { get; set; }

	}
	
	/// <summary>
	/// Because it extends IComparable, a List of these entries, such as ColourTemperatureTable, can
	/// be sorted with List.Sort and no explicit comparer.
	/// </summary>
	public interface ILampColourTemperature : IComparable
	{
		void Copy(ILampColourTemperature aLampColourTemperature);
		int ColourTemperature { get; set; }
		double CorrectionPhi { get; set;}
		double CorrectionPower { get; set;}
	}

	public interface IMeasurement
	{
		void Copy(IMeasurement aMeasurement);
		ELumStatus Status { get; set; }
		EMeasurementSystem System { get; set; }
		string Code { get; set; }
		string Date { get; set; }
		double TiltAtMeasurement { get; set; }
		double BAngle { get; set; }
		double LumenBasis { get; set; }
		int SymmetryCodeCones { get; set; }
		int SymmetryCodePlanes { get; set; }
	}

	public interface ILuminaireFactory
	{
		/// <summary>
		/// Returns an ELumErrors status and hands back the built luminaire through the ref
		/// parameter.
		/// </summary>
		ELumErrors CreateLuminaire(
			object aPdtComInstance
			, ref ILuminaire aLuminaire
		);

		/// <summary>
		/// This overload also takes an input type, a data origin and a string input buffer.
		/// </summary>
		ELumErrors CreateLuminaire(
			object aPdtComInstance
			, ELuminaireInputType aLuminaireInputType
			, EDataOrigin aDataOrigin
			, string aInputBuffer
			, ref ILuminaire aLuminaire
		);

		string CreateLuminaireReferenceName(
			string aFamilyName
			, string aHousingName
			, int aNrOfLamps
			, string aLampName
			, string aColour
			, string aGearCode
			, string aOpticName
			, bool aWithFamilyName
		);
	}
	
	public interface ILuminaire
	{
		void Copy(ILuminaire aLuminaire);
		ICommercialInfo CommercialInfo { get; }
		IHousing Housing { get; }
		IHousingOptic HousingOptic { get; }
		IPhotometricProduct PhotometricProduct { get; }
		IMeasurement Measurement { get; }
		IIntensityTable IntensityTable { get; }
		IPhotometricPerformance PhotometricPerformance { get; }
		ILamp Lamp { get; }
		IGeneralInfo GeneralInfo { get; }
		/// <summary>
		/// These three return plain int codes, unlike the factory, which returns ELumErrors.
		/// </summary>
		int SendLuminaireToPdtCom(bool aSetPicture);
		int RemoveLuminaireFromPdtCom();
		int FillLORsPdtCom();
	}
	
	public interface IPhotometricProduct
	{
		void Copy(IPhotometricProduct aPhotometricProduct);
		int NrOfLamps { get; set; }
		double CorrectionFactor { get; set; }
		ELumStatus ReleaseStatus { get; set; }
		string Name { get; set; }
		double Flux { get; set; }
		double PowerConsumption { get; set; }
		bool PowerConsumptionDefined();
		double Voltage { get; set; }
		string GearCode { get; set; }
		string GearName { get; set; }
		int ID { get; set; }
	}

	public interface IShape
	{
		void Copy(IShape aShape);
		ELumShape LumShape { get; set;}
		double Length { get; set;}
		double Width { get; set;}
		double Height { get; set; }
		double Diameter { get; set; }
	}

	#endregion interfaces
}
