/*
 * Defines the remaining luminaire parts and their helpers. CMeasurement, CLamp, CAngles,
 * CPhotometricProduct and CGeneralInfo are value holders whose constructors mark data as undefined
 * with -1 or empty strings, and each has a Copy that takes over another instance's values. CLamp
 * and CAngles build new inner collections in Copy instead of sharing them, and CGeneralInfo
 * deliberately does not copy the repository id. CLuminaireFactory creates a CLuminaire around a
 * COM instance and, for XPHL input, fills it with a parser.
 * CLuminaireFactory.CreateLuminaireReferenceName delegates to CLuminaireTools, which builds a
 * reference name capped at CLuminaire.REFERENCE_NAME_LENGTH characters.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace luminaire
{
    //***********************************************************************
    // CMeasurement
    //***********************************************************************
    internal class CMeasurement : IMeasurement
    {
        private ELumStatus ivStatus;
        private EMeasurementSystem ivSystem;
        private string ivCode;
        private string ivDate;
        /// <summary>
        /// Tilt and BAngle are held in radians. CLuminaire converts them to degrees before its
        /// -180..180 checks, so the 0.0 defaults pass those checks.
        /// </summary>
        private double ivTiltAtMeasurement;
        private double ivBAngle;
        private double ivLumenBasis;
        private int ivSymmetryCodeCones;
        private int ivSymmetryCodePlanes;
        //*************************************************************************
        //*************************************************************************
        public CMeasurement()
        {
            ivStatus = ELumStatus.LUMSTAT_UNKNOWN;
            // C_GAMMA is the default system; SendLuminaireToPdtCom sends it as measuring system
            // 99, and EqualizeGammaIs0Or180Values acts only on it.
            ivSystem = EMeasurementSystem.C_GAMMA;
            ivCode = "";
            ivDate = "";
            ivTiltAtMeasurement = 0.0;
            ivBAngle = 0.0;
            // The lumen basis and both symmetry codes start at -1, which IsValid rejects: the
            // lumen basis must be positive, cone codes 3..5 and plane codes 1..5. They must
            // therefore be set before a luminaire counts as valid.
            ivLumenBasis = CConsts.UNDEFINED_DOUBLE;
            ivSymmetryCodeCones = CConsts.UNDEFINED_INT;
            ivSymmetryCodePlanes = CConsts.UNDEFINED_INT;
        }
        //*************************************************************************
        // Copy
        // Take over the properties of the instance it was copied from
        //*************************************************************************
        public void Copy(IMeasurement aMeasurement)
        {
            // All nine fields are plain values or strings, so this is a full copy with nothing
            // shared except string references.
            ivStatus = aMeasurement.Status;
            ivSystem = aMeasurement.System;
            ivCode = aMeasurement.Code;
            ivDate = aMeasurement.Date;
            ivTiltAtMeasurement = aMeasurement.TiltAtMeasurement;
            ivBAngle = aMeasurement.BAngle;
            ivLumenBasis = aMeasurement.LumenBasis;
            ivSymmetryCodeCones = aMeasurement.SymmetryCodeCones;
            ivSymmetryCodePlanes = aMeasurement.SymmetryCodePlanes;
        }

        /// <remarks>
        /// Accessor properties
        /// </remarks>

        public ELumStatus Status
        {
            get { return ivStatus; }
            set { ivStatus = value; }
        }
        public EMeasurementSystem System
        {
            get { return ivSystem; }
            set { ivSystem = value; }
        }
        public string Code
        {
            get { return ivCode; }
            set { ivCode = value; }
        }
        public string Date
        {
            get { return ivDate; }
            set { ivDate = value; }
        }
        public double TiltAtMeasurement
        {
            get { return ivTiltAtMeasurement; }
            set { ivTiltAtMeasurement = value; }
        }
        public double BAngle
        {
            get { return ivBAngle; }
            set { ivBAngle = value; }
        }
        public double LumenBasis
        {
            set { ivLumenBasis = value; }
            get { return ivLumenBasis; }
        }
        //*************************************************************************
        //*************************************************************************
        public int SymmetryCodeCones
        {
            set { ivSymmetryCodeCones = value; }
            get { return ivSymmetryCodeCones; }
        }
        //*************************************************************************
        //*************************************************************************
        public int SymmetryCodePlanes
        {
            get { return ivSymmetryCodePlanes; }
            set { ivSymmetryCodePlanes = value; }
        }
    }
    //***********************************************************************
    // CLamp
    //***********************************************************************
    internal class CLamp : ILamp
    {
        private string ivName;
        private string ivLampFamilyCode;
        private string ivCategoryCode;
        private string ivCategoryName;
        /// <summary>
        /// The colour-temperature entries; SendLuminaireToPdtCom sends them in list order after
        /// their count.
        /// </summary>
        private List<ILampColourTemperature> ivColourTemperatureTable;
        private string ivColourCode;
        //*************************************************************************
        //*************************************************************************
        public CLamp()
        {
            ivName = "";
            ivLampFamilyCode = "";
            ivCategoryCode = "";
            ivCategoryName = "";
            ivColourTemperatureTable = new List<ILampColourTemperature>();
            ivColourCode = "";
        }
        //*************************************************************************
        // Copy
        // Take over the properties of the instance it was copied from
        //*************************************************************************
        public void Copy(ILamp aLamp)
        {
            ivName = aLamp.Name;
            ivLampFamilyCode = aLamp.LampFamilyCode;
            ivCategoryCode = aLamp.CategoryCode;
            ivCategoryName = aLamp.CategoryName;
            // A new list with new entry objects, so the two lamps share no entries. The foreach
            // casts each entry to CLampColourTemperature, so a list holding another
            // ILampColourTemperature implementation throws InvalidCastException.
            ivColourTemperatureTable = new List<ILampColourTemperature>();
            foreach (CLampColourTemperature lLampColourTemperature in aLamp.ColourTemperatureTable)
            {
                CLampColourTemperature lNewLampColourTemperature = new CLampColourTemperature();
                lNewLampColourTemperature.Copy(lLampColourTemperature);
                ivColourTemperatureTable.Add(lNewLampColourTemperature);
            }
            ivColourCode = aLamp.ColourCode;
        }

        /// <remarks>
        /// Accessor properties
        /// </remarks>

        public string Name
        {
            get { return ivName; }
            set { ivName = value; }
        }
        public string LampFamilyCode
        {
            get { return ivLampFamilyCode; }
            set { ivLampFamilyCode = value; }
        }
        public string CategoryCode
        {
            get { return ivCategoryCode; }
            set { ivCategoryCode = value; }
        }
        public string CategoryName
        {
            get { return ivCategoryName; }
            set { ivCategoryName = value; }
        }
        public List<ILampColourTemperature> ColourTemperatureTable
        {
            // The setter stores the given list itself, so later changes made through the caller's
            // reference show up here.
            get { return ivColourTemperatureTable; }
            set { ivColourTemperatureTable = value; }
        }
        public string ColourCode
        {
            get { return ivColourCode; }
            set { ivColourCode = value; }
        }
    }
    //****************************************************
    // CAngles
    // Class encapsulating a list of cone angles or plane angles
    // The user can manipulate this list as an array lThisCAngles[1],
    //****************************************************
    internal class CAngles : IAngles
    {
        //
        // Variabelen
        //
        private double[] ivListAngles;    // List of angles, indexed per angles

        //****************************************************
        // Constructor
        // Create a list of the passed size
        //****************************************************
        public CAngles(int aSize)
        {
            // A new double array has every slot at 0.0. A size of 0 gives an empty list, whose
            // Length() returns 0.
            ivListAngles = new double[aSize];
        }
        //****************************************************
        // Copy
        // Copy angles from an existing instance
        //****************************************************
        public void Copy(IAngles aAngles)
        {
            // Reallocates to the source length, so the list takes the source's size as well as its
            // values; CLuminaire's RemoveConeAngle and RemovePlaneAngle rely on this to shrink a
            // list.
            ivListAngles = new double[aAngles.Length()];
            for (int i = 0; i < aAngles.Length(); i++)
            {
                ivListAngles[i] = aAngles[i];
            }
        }
        //****************************************************
        // Length()
        // Return length of angle-array
        //****************************************************
        public int Length() { return (ivListAngles.Length); }

        //****************************************************
        //
        // Public properties
        //
        //****************************************************
        public double this[int aIndex]
        {
            //
            // Get property
            //
            get { return (ivListAngles[aIndex]); }
            //
            // Set property
            //
            set { ivListAngles[aIndex] = value;}
        }
    }
    //***********************************************************************
    // Class encapsulating the user view of a Photometric Product
    //***********************************************************************
    internal class CPhotometricProduct : IPhotometricProduct
    {
        private int ivNrOfLamps;
        private double ivCorrectionFactor;
        private ELumStatus ivReleaseStatus;
        private string ivName;
        private double ivFlux;
        private double ivPowerConsumption;
        private double ivVoltage;
        private string ivGearCode;
        private string ivGearName;
        private int ivID;
        //*************************************************************************
        //*************************************************************************
        public CPhotometricProduct()
        {
            // Constructor. Prepare instance variables for this class

            // Create an undefined photometric product
            ivNrOfLamps = CConsts.UNDEFINED_INT;
            // The numbers start at -1. SendLuminaireToPdtCom's CheckDouble and CheckInt then skip
            // them, and IsValid rejects Flux, NrOfLamps and CorrectionFactor until they are set.
            ivCorrectionFactor = CConsts.UNDEFINED_DOUBLE;
            ivReleaseStatus = ELumStatus.LUMSTAT_UNKNOWN;
            ivName = "";
            ivFlux = CConsts.UNDEFINED_DOUBLE;
            ivPowerConsumption = CConsts.UNDEFINED_DOUBLE;
            ivVoltage = CConsts.UNDEFINED_DOUBLE;
            ivGearCode = "";
            ivGearName = "";
            ivID = CConsts.UNDEFINED_INT;
        }
        //*************************************************************************
        // Copy
        // Take over the properties of the instance it was copied from
        //*************************************************************************
        public void Copy(IPhotometricProduct aPhotometricProduct)
        {
            ivNrOfLamps = aPhotometricProduct.NrOfLamps;
            ivCorrectionFactor = aPhotometricProduct.CorrectionFactor;
            ivReleaseStatus = aPhotometricProduct.ReleaseStatus;
            ivName = aPhotometricProduct.Name;
            ivFlux = aPhotometricProduct.Flux;
            ivPowerConsumption = aPhotometricProduct.PowerConsumption;
            ivVoltage = aPhotometricProduct.Voltage;
            ivGearCode = aPhotometricProduct.GearCode;
            ivGearName = aPhotometricProduct.GearName;
            ivID = aPhotometricProduct.ID;
        }

        /// <remarks>
        /// Accessor properties
        /// </remarks>
        //*************************************************************************
        //*************************************************************************
        public int NrOfLamps
        {
            get { return ivNrOfLamps; }
            set { ivNrOfLamps = value; }
        }
        public double CorrectionFactor
        {
            get { return ivCorrectionFactor; }
            set { ivCorrectionFactor = value; }
        }
        public ELumStatus ReleaseStatus
        {
            get { return ivReleaseStatus; }
            set { ivReleaseStatus = value; }
        }
        public string Name
        {
            get { return ivName; }
            set { ivName = value; }
        }
        public double Flux
        {
            get { return ivFlux; }
            set { ivFlux = value; }
        }
        public double PowerConsumption
        {
            get { return ivPowerConsumption; }
            set { ivPowerConsumption = value; }
        }
        //*************************************************************************
        //*************************************************************************
        public bool PowerConsumptionDefined()
        {
            // Requires a strictly positive value, so both the -1 default and 0 count as undefined.
            if (ivPowerConsumption > 0.0)
                return true;
            return false;
        }
        //*************************************************************************
        //*************************************************************************
        public double Voltage
        {
            get { return ivVoltage; }
            set { ivVoltage = value; }
        }
        public string GearCode
        {
            get { return ivGearCode; }
            set { ivGearCode = value; }
        }
        public string GearName
        {
            get { return ivGearName; }
            set { ivGearName = value; }
        }
        public int ID
        {
            get { return ivID; }
            set { ivID = value; }
        }
    }
    //*************************************************************************
    // CLuminaireFactory
    //*************************************************************************
    public class CLuminaireFactory : ILuminaireFactory
    {
        public ELumErrors CreateLuminaire(object aPdtComInstance, ref ILuminaire aLuminaire)
        {
            // Always reports CORRECT. The new luminaire has every part undefined and holds no
            // repository id.
            aLuminaire = new CLuminaire(aPdtComInstance);
            return ELumErrors.CORRECT;
        }
        //*************************************************************************
        // Create a luminaire from a input source
        //*************************************************************************
        public ELumErrors CreateLuminaire(object aPdtComInstance, ELuminaireInputType aLuminaireInputType, EDataOrigin aDataOrigin, string aInputBuffer, ref ILuminaire aLuminaire)
        {
            // lResult stays CORRECT when no parser matches, so an input type other than XPHL
            // yields an empty luminaire that is still reported as correct.
            ELumErrors lResult = ELumErrors.CORRECT;

            // Create 'empty' luminaire
            aLuminaire = new CLuminaire(aPdtComInstance);

            // Create a parser, based on the input type
            luminaire.LumParser.CParser lParser = null;
            switch (aLuminaireInputType)
            {
                case ELuminaireInputType.XPHL:  // XPHL input format
                    // The data origin goes to the parser; the input buffer goes to Parse below,
                    // which fills the luminaire created above.
                    lParser = new luminaire.LumParser.CParserXPHL(aDataOrigin);
                    break;
            }

            if (lParser != null)
            {
                // Parse the input file, using the correct parser
                lResult = lParser.Parse(aLuminaire, aInputBuffer);
            }

            return lResult;
        }
        //*************************************************************************
        // Create a reference name, based on the later created luminaire, send to PDT
        //*************************************************************************
        public string CreateLuminaireReferenceName(string aFamilyName, 
                                                   string aHousingName, 
                                                   int aNrOfLamps, 
                                                   string aLampName,
                                                   string aColour, 
                                                   string aGearCode,
                                                   string aOpticName,
                                                   bool aWithFamilyName)
        {
            // Delegation method for CLuminaireTools

            return CLuminaireTools.CreateReferenceName( aFamilyName,
                                                        aHousingName, 
                                                        aNrOfLamps, 
                                                        aLampName,
                                                        aColour, 
                                                        aGearCode,
                                                        aOpticName,
                                                        aWithFamilyName);
        }
    }
    //***********************************************************************
    // CGeneralInfo
    //***********************************************************************
    internal class CGeneralInfo : IGeneralInfo
    {
        private string ivReferenceName;
        private ESourceType ivSourceType;
        private string ivSourcePath;
        private bool ivSendModel3D;
        /// <summary>
        /// -1 means not registered. CLuminaire's methods send the luminaire when they find a
        /// negative id and set it back to -1 after a successful removal.
        /// </summary>
        private int ivPdtLumId;
        private string ivShortDescription;
        private bool ivOverruled;
        //*************************************************************************
        //*************************************************************************
        public CGeneralInfo()
        {
            // Constructor. Prepare instance variables for this class.

            // Create a 'default' general Info:
            ivReferenceName = "";
            ivSourceType = ESourceType.SOURCE_UNKNOWN;
            ivSourcePath = "";
            ivSendModel3D = false;
            ivPdtLumId = CConsts.UNDEFINED_INT;
            ivShortDescription = "";
            ivOverruled = false;
        }
        //*************************************************************************
        // Copy
        // Take over the properties of the instance it was copied from
        //*************************************************************************
        public void Copy(IGeneralInfo aGeneralInfo)
        {
            ivReferenceName = aGeneralInfo.ReferenceName;
            ivSourceType = aGeneralInfo.SourceType;
            ivSourcePath = aGeneralInfo.SourcePath;
            ivSendModel3D = aGeneralInfo.SendModel3D;
            // The id is never copied. A copy starts unregistered, so Copy never leaves two
            // luminaires holding the same repository id.
            ivPdtLumId = CConsts.UNDEFINED_INT;
            ivShortDescription = aGeneralInfo.ShortDescription;
            ivOverruled = aGeneralInfo.Overruled;
        }

        /// <remarks>
        /// Accessor properties
        /// </remarks>

        public string ReferenceName
        {
            get { return ivReferenceName; }
            set { ivReferenceName = value; }
        }
        public ESourceType SourceType
        {
            get { return ivSourceType; }
            set { ivSourceType = value; }
        }
        public string SourcePath
        {
            get { return ivSourcePath; }
            set { ivSourcePath = value; }
        }
        public bool SendModel3D
        {
            get { return ivSendModel3D; }
            set { ivSendModel3D = value; }
        }
        public int PdtLumId
        {
            get { return ivPdtLumId; }
            set { ivPdtLumId = value; }
        }
        public string ShortDescription
        {
            get { return ivShortDescription; }
            set { ivShortDescription = value; }
        }
        public bool Overruled
        {
            get { return ivOverruled; }
            set { ivOverruled = value; }
        }
    }
    //*************************************************************************
    // CLuminaireTools
    // Tool-set, based on an luminaire file
    //*************************************************************************
    class CLuminaireTools
    {
        internal static string CreateReferenceName(string aFamilyName, 
                                                   string aHousingName, 
                                                   int aNrOfLamps, 
                                                   string aLampName,
                                                   string aColour, 
                                                   string aGearCode,
                                                   string aOpticName,
                                                   bool aWithFamilyName)
        {
            // Create a luminaire referencename from the inputparameters
            // Try to create a name shorter than 60 characters

            string lReferenceName = "";
            StringBuilder lStringBuilder = null;

            //
            // Remove the familyname if requested
            //
            if (aWithFamilyName == false)
            {
                aFamilyName = "";
            }

            //
            // Check whether the familyname occures also in the productname
            //
            string lUpperFamilyName = aFamilyName.ToUpper();
            // Spaces are removed only from the family name; the housing name keeps its spaces.
            // Family "Alpha Beam" and housing "ALPHABEAM 2" compare "ALPHABEAM" with "ALPHABEAM"
            // and match, so the family is not prepended. An empty family always matches.
            lUpperFamilyName = lUpperFamilyName.Replace(" ", "");
            string lUpperHousingName = aHousingName.ToUpper();

            // Math.Min keeps Substring within the housing name when the family name is the longer
            // of the two; in that case the comparison simply fails.
            bool isFamilyPartOfProductName = (lUpperFamilyName == lUpperHousingName.Substring(0, Math.Min(lUpperFamilyName.Length, lUpperHousingName.Length)));

            lStringBuilder = new StringBuilder();

            if ((aFamilyName != "") && (isFamilyPartOfProductName == false))
            {
                lStringBuilder.Append(aFamilyName);
                lStringBuilder.Append(" ");
            }

            if (aHousingName != "")
            {
                // The text from the first slash up to the next blank is cut out, keeping the
                // blank. "HX200/3 W" gives "HX200 W", and "HX200/3" with no blank after it gives
                // "HX200".
                int pos_slash = aHousingName.IndexOf('/');
                if (pos_slash != -1)
                {
                    int pos_blank = aHousingName.IndexOf(' ', pos_slash);
                    if (pos_blank == -1)
                    {
                        aHousingName = aHousingName.Remove(pos_slash);
                    }
                    else
                    {
                        aHousingName = aHousingName.Remove(pos_slash, pos_blank - pos_slash);
                    }
                }
                lStringBuilder.Append(aHousingName);
                lStringBuilder.Append(" ");
            }
            // The lamp count and lamp name are joined with x: 2 and "T5" give "2xT5".
            lStringBuilder.AppendFormat("{0}x{1}", aNrOfLamps, aLampName);
            // The colour and gear code are added only when they are neither empty nor exactly
            // "N/A". A colour of "840" makes "2xT5/840".
            if (aColour != "" && aColour != "N/A")
            {
                lStringBuilder.AppendFormat("/");
                lStringBuilder.AppendFormat("{0}", aColour);
            }
            if (aGearCode != "" && aGearCode != "N/A")
            {
                lStringBuilder.Append(" ");
                lStringBuilder.AppendFormat("{0}", aGearCode);
            }
            if (aOpticName != "")
            {
                lStringBuilder.Append(" ");
                lStringBuilder.Append(aOpticName);
            }
            // Over 60 characters, every case-sensitive occurrence of the family name is removed,
            // anywhere in the text, including inside the housing name. The text is then cut to 60
            // characters.
            if (lStringBuilder.Length > CLuminaire.REFERENCE_NAME_LENGTH)
            {
                if (aFamilyName != "")
                {
                    lStringBuilder.Replace(aFamilyName, "");
                }
                if (lStringBuilder.Length > CLuminaire.REFERENCE_NAME_LENGTH)
                {
                    lStringBuilder.Remove(CLuminaire.REFERENCE_NAME_LENGTH, lStringBuilder.Length - CLuminaire.REFERENCE_NAME_LENGTH);
                }
            }
            // Trim runs after the cut, so a trailing blank at position 60, or the leading blank
            // left by removing the family name, is dropped, and the result can be shorter than 60.
            lReferenceName = lStringBuilder.ToString().Trim();
            return lReferenceName;
        }
    }
}
