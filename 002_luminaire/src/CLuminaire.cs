/*
 * Wraps one luminaire's data model and moves it to and from a PDT COM instance. That instance is
 * held as a plain object and cast with as to IData5, IData7, IData8, IExport4 or IOutput3 for each
 * operation. SendLuminaireToPdtCom registers the luminaire, pushes every field and stores the
 * returned id in GeneralInfo.PdtLumId. Exports, diagrams, rotation and the LOR read-back then work
 * through that id, sending first whenever the id is negative. RemoveLuminaireFromPdtCom deletes
 * the entry and resets the id to CConsts.UNDEFINED_INT, so the repository entry is normally only
 * temporary. Every COM call returns an int code in which 0 means success, and each later step runs
 * only while the code is still 0. Local helpers check the model and reshape its angle and
 * intensity tables.
 */
using System;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;
using System.Globalization;
using PDT_COMLib;

namespace luminaire
{
    #region CLuminaire

    internal class CLuminaire : luminaire.ILuminaire
    {
        //constants
        public const int MEASUREMENT_CODE_LENGTH = 10;
        public const int BRAND_NAME_LENGTH = 20;
        public const int HOUSING_NAME_LENGTH = 30;
        public const int LAMP_NAME_LENGTH = 30;
        public const int LAMP_TYPE_LENGTH = 16;
        public const int BALLAST_NAME_LENGTH = 35;
        public const int SHORT_DESCRIPTION_LENGTH = 80;
        public const int OPTIC_NAME_LENGTH = 30;
        public const int LAMP_COLOR_CODE_LENGTH = 12;
        /// <summary>
        /// Used by CLuminaireTools.CreateReferenceName. A built name longer than 60 characters
        /// first loses its family name and is then cut to 60 characters.
        /// </summary>
        public const int REFERENCE_NAME_LENGTH = 60;

        //attributes
        private Object ivPdtComInstance = null;
        /// <summary>
        /// Each part is created once in the constructor. Copy copies values into these same objects
        /// and the accessors are get-only, so the references the accessors hand out stay valid for
        /// the luminaire's whole life.
        /// </summary>
        private ICommercialInfo ivCommercialInfo = null;
        private IHousing ivHousing = null;
        private IHousingOptic ivHousingOptic = null;
        private IPhotometricProduct ivPhotometricProduct = null;
        private IMeasurement ivMeasurement = null;
        private IIntensityTable ivIntensityTable = null;
        private IPhotometricPerformance ivPhotometricPerformance = null;
        private ILamp ivLamp = null;
        private IGeneralInfo ivGeneralInfo = null;

        //constructor
        public CLuminaire(Object aPdtComInstance)
        {
            //aPdtComInstance
            ivPdtComInstance = aPdtComInstance;

            //create lower structure
            ivCommercialInfo = new CCommercialInfo();
            // Every part starts undefined: numbers at -1, empty strings and a 1x1 intensity table.
            // IsValid therefore reports LampFlux for a fresh luminaire, because its flux is -1.
            ivHousing = new CHousing();
            ivHousingOptic = new CHousingOptic();
            ivPhotometricProduct = new CPhotometricProduct();
            ivMeasurement = new CMeasurement();
            ivIntensityTable = new CIntensityTable();
            ivPhotometricPerformance = new CPhotometricPerformance();
            ivLamp = new CLamp();
            // GeneralInfo starts with PdtLumId at -1. Every export method reads that as "not yet
            // sent" and calls SendLuminaireToPdtCom first.
            ivGeneralInfo = new CGeneralInfo();
        }

        //copy
        public void Copy(ILuminaire aLuminaire)
        {
            // Copy requires a CLuminaire; any other ILuminaire implementation throws
            // InvalidCastException here. Both luminaires then share the same COM instance.
            ivPdtComInstance = ((CLuminaire)aLuminaire).PdtComInstance;
            ivCommercialInfo.Copy(aLuminaire.CommercialInfo);
            ivHousing.Copy(aLuminaire.Housing);
            ivHousingOptic.Copy(aLuminaire.HousingOptic);
            ivPhotometricProduct.Copy(aLuminaire.PhotometricProduct);
            ivMeasurement.Copy(aLuminaire.Measurement);
            ivIntensityTable.Copy(aLuminaire.IntensityTable);
            ivPhotometricPerformance.Copy(aLuminaire.PhotometricPerformance);
            ivLamp.Copy(aLuminaire.Lamp);
            // CGeneralInfo.Copy resets PdtLumId to -1. A copy therefore holds no repository id,
            // even when the source was registered, and is sent afresh on its next export.
            ivGeneralInfo.Copy(aLuminaire.GeneralInfo);
        }

        //attribute access
        public Object PdtComInstance
        {
            get { return ivPdtComInstance; }
        }
        public ICommercialInfo CommercialInfo
        {
            get { return ivCommercialInfo; }
        }
        public IHousing Housing
        {
            get { return ivHousing; }
        }
        public IHousingOptic HousingOptic
        {
            get { return ivHousingOptic; }
        }
        public IPhotometricProduct PhotometricProduct
        {
            get { return ivPhotometricProduct; }
        }
        public IMeasurement Measurement
        {
            get { return ivMeasurement; }
        }
        public IIntensityTable IntensityTable
        {
            get { return ivIntensityTable; }
        }
        public IPhotometricPerformance PhotometricPerformance
        {
            get { return ivPhotometricPerformance; }
        }
        public ILamp Lamp
        {
            get { return ivLamp; }
        }
        public IGeneralInfo GeneralInfo
        {
            get { return ivGeneralInfo; }
        }

        //function copies this to the PDT.com luminaire repository
        //returns 0 if no error
        public int SendLuminaireToPdtCom(bool aSetPicture)
        {
            // Returns 0 and does nothing when no COM instance is set. When the instance does not
            // offer IData8, it returns only the result of removing the old entry.
            int lErrorCode = 0;

            //parameter check
            if (ivPdtComInstance != null)
            {
                //remove old (if exists)
                lErrorCode = RemoveLuminaireFromPdtCom();

                //try to cast to IData8 interface
                IData8 lIData8Instance = ivPdtComInstance as IData8;
                // The previous entry is removed first, so a resend replaces it. If that removal
                // fails, its code skips the add and every setter, and that code is returned.
                if (lIData8Instance != null)
                {
                    //add new
                    object lPdtComId = null;
                    // The new id comes back through an object out parameter and is unboxed as int
                    // below.
                    if (lErrorCode == 0) { lErrorCode = lIData8Instance.AddLuminaire(out lPdtComId); }
                    if (lErrorCode == 0)
                    {
                        // The id is stored at once so that the cleanup at the end can find and
                        // remove the entry if a later setter fails.
                        ivGeneralInfo.PdtLumId = (int)lPdtComId;
                        System.Console.WriteLine("This luminaire is send to pdtcom: " + GeneralInfo.ReferenceName + " (Pdt-Com ID: " + ivGeneralInfo.PdtLumId + ")");
                    }
                    // This snapshot of the id is used by every setter and by the final cleanup
                    // check. If removal succeeded but the add failed, it is -1: all setters are
                    // skipped and no cleanup runs.
                    int lPdtComID = ivGeneralInfo.PdtLumId;

                    //set all parameter to pdt.com
                    if (lErrorCode == 0) { lErrorCode = lIData8Instance.SetBallastName(lPdtComID, PhotometricProduct.GearName); }
                    // BAngle is held in radians and checked in degrees. A value outside -180..180
                    // (widened by the float tolerance) is not sent, and this is not treated as an
                    // error.
                    if (lErrorCode == 0 && this.CheckAngle_min180_plus180(ivMeasurement.BAngle * Dralevel.CMath.RAD_TO_DEG))
                    { lErrorCode = lIData8Instance.SetBAngle(lPdtComID, ivMeasurement.BAngle * Dralevel.CMath.RAD_TO_DEG); }
                    if (lErrorCode == 0) { lErrorCode = lIData8Instance.SetBrandCode(lPdtComID, CommercialInfo.BrandCode); }
                    // The five CIE values are sent only when the set is Defined(). Each goes out
                    // under index 1 to 5, which is the array index plus one, and only when it is
                    // positive, so an undefined -1 entry is skipped.
                    if (PhotometricPerformance.CIECode.Defined())
                    {
                        if (lErrorCode == 0 && this.CheckDouble(PhotometricPerformance.CIECode[0], false))
                        { lErrorCode = lIData8Instance.SetCIECode(lPdtComID, 1, (float)PhotometricPerformance.CIECode[0]); }
                        if (lErrorCode == 0 && this.CheckDouble(PhotometricPerformance.CIECode[1], false))
                        { lErrorCode = lIData8Instance.SetCIECode(lPdtComID, 2, (float)PhotometricPerformance.CIECode[1]); }
                        if (lErrorCode == 0 && this.CheckDouble(PhotometricPerformance.CIECode[2], false))
                        { lErrorCode = lIData8Instance.SetCIECode(lPdtComID, 3, (float)PhotometricPerformance.CIECode[2]); }
                        if (lErrorCode == 0 && this.CheckDouble(PhotometricPerformance.CIECode[3], false))
                        { lErrorCode = lIData8Instance.SetCIECode(lPdtComID, 4, (float)PhotometricPerformance.CIECode[3]); }
                        if (lErrorCode == 0 && this.CheckDouble(PhotometricPerformance.CIECode[4], false))
                        { lErrorCode = lIData8Instance.SetCIECode(lPdtComID, 5, (float)PhotometricPerformance.CIECode[4]); }
                    }
                    // CheckDouble with false requires a strictly positive value, so the -1 default
                    // of CorrectionFactor is never sent.
                    if (lErrorCode == 0 && this.CheckDouble(PhotometricProduct.CorrectionFactor, false)) { lErrorCode = lIData8Instance.SetCorrectionFactor(lPdtComID, (float)PhotometricProduct.CorrectionFactor); }
                    if (lErrorCode == 0) { lErrorCode = lIData8Instance.SetFamilyCode(lPdtComID, CommercialInfo.CatalogFamilyCode); }
                    // The shape kind is sent as its ELumShape integer value. The switch below then
                    // fills the three dimension slots that belong to that kind.
                    if (lErrorCode == 0) { lErrorCode = lIData8Instance.SetGeometricalType(lPdtComID, (int)ivHousing.GeometricalShape.LumShape); }
                    if (lErrorCode == 0)
                    {
                        // Slot mapping by kind: POINT sends 0,0,0; SPHERE sends diameter,0,0;
                        // CYLINDER sends height,diameter,0; RECTANGLE sends height,width,length. A
                        // kind not listed sends no dimensions.
                        switch (Housing.GeometricalShape.LumShape)
                        {
                            case ELumShape.POINT:
                                if (lErrorCode == 0) { lErrorCode = lIData8Instance.SetGeol1(lPdtComID, (float)0.0); }
                                if (lErrorCode == 0) { lErrorCode = lIData8Instance.SetGeol2(lPdtComID, (float)0.0); }
                                if (lErrorCode == 0) { lErrorCode = lIData8Instance.SetGeol3(lPdtComID, (float)0.0); }
                                break;
                            case ELumShape.SPHERE:
                                // Here a dimension may be 0 but not negative. A negative size is
                                // skipped silently and leaves its slot unset.
                                if (lErrorCode == 0 && this.CheckDouble(Housing.GeometricalShape.Diameter, true))
                                { lErrorCode = lIData8Instance.SetGeol1(lPdtComID, (float)Housing.GeometricalShape.Diameter); }
                                if (lErrorCode == 0) { lErrorCode = lIData8Instance.SetGeol2(lPdtComID, (float)0.0); }
                                if (lErrorCode == 0) { lErrorCode = lIData8Instance.SetGeol3(lPdtComID, (float)0.0); }
                                break;

                            case ELumShape.CYLINDER:
                                if (lErrorCode == 0 && this.CheckDouble(Housing.GeometricalShape.Height, true))
                                { lErrorCode = lIData8Instance.SetGeol1(lPdtComID, (float)Housing.GeometricalShape.Height); }
                                if (lErrorCode == 0 && this.CheckDouble(Housing.GeometricalShape.Diameter, true))
                                { lErrorCode = lIData8Instance.SetGeol2(lPdtComID, (float)Housing.GeometricalShape.Diameter); }
                                if (lErrorCode == 0) { lErrorCode = lIData8Instance.SetGeol3(lPdtComID, (float)0.0); }
                                break;

                            case ELumShape.RECTANGLE:
                                if (lErrorCode == 0 && this.CheckDouble(Housing.GeometricalShape.Height, true))
                                { lErrorCode = lIData8Instance.SetGeol1(lPdtComID, (float)Housing.GeometricalShape.Height); }
                                if (lErrorCode == 0 && this.CheckDouble(Housing.GeometricalShape.Width, true))
                                { lErrorCode = lIData8Instance.SetGeol2(lPdtComID, (float)Housing.GeometricalShape.Width); }
                                if (lErrorCode == 0 && this.CheckDouble(Housing.GeometricalShape.Length, true))
                                { lErrorCode = lIData8Instance.SetGeol3(lPdtComID, (float)Housing.GeometricalShape.Length); }
                                break;
                        }
                    }
                    if (lErrorCode == 0) { lErrorCode = lIData8Instance.SetHousingName(lPdtComID, Housing.Name); }
                    // KFactor is sent only within 0..5 inclusive. The -1 that FillLORsPdtCom
                    // stores for an undefined K factor is therefore not sent back.
                    if (lErrorCode == 0 && this.PhotometricPerformance.KFactor >= 0 && this.PhotometricPerformance.KFactor <= 5)
                    { lErrorCode = lIData8Instance.SetKFactor(lPdtComID, PhotometricPerformance.KFactor); }
                    if (lErrorCode == 0) { lErrorCode = lIData8Instance.SetLampColorCode(lPdtComID, Lamp.ColourCode); }
                    // Flux, lumen basis, wattage and voltage must be strictly positive to be sent;
                    // their -1 defaults are left out.
                    if (lErrorCode == 0 && this.CheckDouble(PhotometricProduct.Flux, false)) 
                    { lErrorCode = lIData8Instance.SetLampFlux(lPdtComID, (float)PhotometricProduct.Flux); }
                    if (lErrorCode == 0) { lErrorCode = lIData8Instance.SetLampName(lPdtComID, Lamp.Name); }
                    if (lErrorCode == 0 && this.CheckDouble(Measurement.LumenBasis, false)) 
                    { lErrorCode = lIData8Instance.SetLumenBasis(lPdtComID, (float)Measurement.LumenBasis); }
                    if (lErrorCode == 0) { lErrorCode = lIData8Instance.SetLuminaireCategoryName(lPdtComID, CommercialInfo.ProductSubCategoryName); }
                    if (lErrorCode == 0) { lErrorCode = lIData8Instance.SetLuminaireName(lPdtComID, GeneralInfo.ReferenceName); }
                    if (lErrorCode == 0 && this.CheckDouble(PhotometricProduct.PowerConsumption, false))
                    { lErrorCode = lIData8Instance.SetLuminaireWattage(lPdtComID, (float)PhotometricProduct.PowerConsumption); }
                    if (lErrorCode == 0) { lErrorCode = lIData8Instance.SetMeasurementCode(lPdtComID, Measurement.Code); }
                    if (lErrorCode == 0) { lErrorCode = lIData8Instance.SetMeasurementDate(lPdtComID, Measurement.Date); }
                    if (lErrorCode == 0)
                    {
                        // The status goes out as a single letter, the reverse of CreateLumStatus.
                        // LUMSTAT_UNKNOWN is sent as a blank, and a status that is not listed
                        // sends nothing.
                        switch (Measurement.Status)
                        {
                            case ELumStatus.LUMSTAT_COMPETITIVE: //competitive
                                lErrorCode = lIData8Instance.SetMeasurementStatus(lPdtComID, "C");
                                break;
                            case ELumStatus.LUMSTAT_DEVELOPMENT: //development
                                lErrorCode = lIData8Instance.SetMeasurementStatus(lPdtComID, "D");
                                break;
                            case ELumStatus.LUMSTAT_FADE_OUT: //fade out
                                lErrorCode = lIData8Instance.SetMeasurementStatus(lPdtComID, "F");
                                break;
                            case ELumStatus.LUMSTAT_PRELIMINARY: //preliminary
                                lErrorCode = lIData8Instance.SetMeasurementStatus(lPdtComID, "P");
                                break;
                            case ELumStatus.LUMSTAT_QUALITY_CONTROL: //Qualiaty control
                                lErrorCode = lIData8Instance.SetMeasurementStatus(lPdtComID, "Q");
                                break;
                            case ELumStatus.LUMSTAT_RELEASED: //Released
                                lErrorCode = lIData8Instance.SetMeasurementStatus(lPdtComID, "R");
                                break;
                            case ELumStatus.LUMSTAT_SPECIAL: //Special
                                lErrorCode = lIData8Instance.SetMeasurementStatus(lPdtComID, "S");
                                break;
                            case ELumStatus.LUMSTAT_TEMPORARY: //Temporary
                                lErrorCode = lIData8Instance.SetMeasurementStatus(lPdtComID, "T");
                                break;
                            case ELumStatus.LUMSTAT_UNKNOWN: //Unknown
                                lErrorCode = lIData8Instance.SetMeasurementStatus(lPdtComID, " ");
                                break;
                        }
                    }
                    if (lErrorCode == 0)
                    {
                        byte lGammaType = 0;
                        // Only the two known systems are sent: C_GAMMA as 99 and B_BETA as 98. Any
                        // other system leaves lGammaType at 0, so no call is made.
                        if (Measurement.System == EMeasurementSystem.C_GAMMA) { lGammaType = 99; }
                        else if (Measurement.System == EMeasurementSystem.B_BETA) { lGammaType = 98; }

                        if (lGammaType != 0) { lErrorCode = lIData8Instance.SetMeasuringSystem(lPdtComID, lGammaType); }
                    }
                    // The lamp count must be at least 1 to be sent; its -1 default is skipped
                    // without error.
                    if (lErrorCode == 0 && CheckInt(PhotometricProduct.NrOfLamps, false)) { lErrorCode = lIData8Instance.SetNrOfLamps(lPdtComID, PhotometricProduct.NrOfLamps); }
                    if (lErrorCode == 0) { lErrorCode = lIData8Instance.SetOpticalType(lPdtComID, (int)HousingOptic.OpticalShape.LumShape); }
                    if (lErrorCode == 0) { lErrorCode = lIData8Instance.SetOpticName(lPdtComID, HousingOptic.Name); }
                    if (lErrorCode == 0)
                    {
                        // The optic dimensions follow the same kind-to-slot mapping as the
                        // housing: for example, RECTANGLE sends height, width and length into
                        // Optl1 to Optl3.
                        switch (HousingOptic.OpticalShape.LumShape)
                        {
                            case ELumShape.POINT:
                                if (lErrorCode == 0) { lErrorCode = lIData8Instance.SetOptl1(lPdtComID, (float)0.0); }
                                if (lErrorCode == 0) { lErrorCode = lIData8Instance.SetOptl2(lPdtComID, (float)0.0); }
                                if (lErrorCode == 0) { lErrorCode = lIData8Instance.SetOptl3(lPdtComID, (float)0.0); }
                                break;
                            case ELumShape.SPHERE:
                                if (lErrorCode == 0 && this.CheckDouble(HousingOptic.OpticalShape.Diameter, true))
                                { lErrorCode = lIData8Instance.SetOptl1(lPdtComID, (float)HousingOptic.OpticalShape.Diameter); }
                                if (lErrorCode == 0) { lErrorCode = lIData8Instance.SetOptl2(lPdtComID, (float)0.0); }
                                if (lErrorCode == 0) { lErrorCode = lIData8Instance.SetOptl3(lPdtComID, (float)0.0); }
                                break;

                            case ELumShape.CYLINDER:
                                if (lErrorCode == 0 && this.CheckDouble(HousingOptic.OpticalShape.Height, true))
                                { lErrorCode = lIData8Instance.SetOptl1(lPdtComID, (float)HousingOptic.OpticalShape.Height); }
                                if (lErrorCode == 0 && this.CheckDouble(HousingOptic.OpticalShape.Diameter, true))
                                { lErrorCode = lIData8Instance.SetOptl2(lPdtComID, (float)HousingOptic.OpticalShape.Diameter); }
                                if (lErrorCode == 0) { lErrorCode = lIData8Instance.SetOptl3(lPdtComID, (float)0.0); }
                                break;

                            case ELumShape.RECTANGLE:
                                if (lErrorCode == 0 && this.CheckDouble(HousingOptic.OpticalShape.Height, true))
                                { lErrorCode = lIData8Instance.SetOptl1(lPdtComID, (float)HousingOptic.OpticalShape.Height); }
                                if (lErrorCode == 0 && this.CheckDouble(HousingOptic.OpticalShape.Width, true))
                                { lErrorCode = lIData8Instance.SetOptl2(lPdtComID, (float)HousingOptic.OpticalShape.Width); }
                                if (lErrorCode == 0 && this.CheckDouble(HousingOptic.OpticalShape.Length, true))
                                { lErrorCode = lIData8Instance.SetOptl3(lPdtComID, (float)HousingOptic.OpticalShape.Length); }
                                break;
                        }
                    }
                    // The optic picture is sent only when aSetPicture is true and a picture
                    // exists. It is encoded as JPEG in memory and handed over as a byte array.
                    if (aSetPicture && lErrorCode == 0 && HousingOptic.Picture != null)
                    {
                        //convert to byte array
                        MemoryStream lStm = new MemoryStream();
                        HousingOptic.Picture.Save(lStm, ImageFormat.Jpeg);

                        //send to pdt com
                        object lPictureData = lStm.ToArray();
                        // The byte array is boxed into an object because SetPicture takes it by
                        // ref.
                        lErrorCode = lIData8Instance.SetPicture(lPdtComID, ref lPictureData, (int)EPictureTypes.PICTUEW_TYPE_JPEG); 
                    }
                    // Sent without a range check, so the -1 default recessed depth goes out as -1.
                    if (lErrorCode == 0) { lErrorCode = lIData8Instance.SetRecessedDepth(lPdtComID, (float)Housing.RecessedDepth); }
                    // Spacing ratios may be 0. The -1 that FillLORsPdtCom stores for an undefined
                    // ratio is skipped.
                    if (lErrorCode == 0 && this.CheckDouble(PhotometricPerformance.SpacingHeightRatioCross, true))
                    { lErrorCode = lIData8Instance.SetSpacingHeightRatioC(lPdtComID, (float)PhotometricPerformance.SpacingHeightRatioCross); }
                    if (lErrorCode == 0 && this.CheckDouble(PhotometricPerformance.SpacingHeightRatioLength, true))
                    { lErrorCode = lIData8Instance.SetSpacingHeightRatioL(lPdtComID, (float)PhotometricPerformance.SpacingHeightRatioLength); }
                    // Surfaces may be 0; the -1 default is not sent.
                    if (lErrorCode == 0 && this.CheckDouble(HousingOptic.Surface76, true)) { lErrorCode = lIData8Instance.SetSurface76(lPdtComID, (float)HousingOptic.Surface76); }
                    if (lErrorCode == 0 && this.CheckDouble(HousingOptic.Surface85, true)) { lErrorCode = lIData8Instance.SetSurface85(lPdtComID, (float)HousingOptic.Surface85); }
                    if (lErrorCode == 0) { lErrorCode = lIData8Instance.SetTemplateCode(lPdtComID, CommercialInfo.TemplateCode); }
                    // The tilt is checked and sent in degrees like BAngle; out-of-range values are
                    // skipped, not reported.
                    if (lErrorCode == 0 && this.CheckAngle_min180_plus180(Measurement.TiltAtMeasurement * Dralevel.CMath.RAD_TO_DEG))
                    { lErrorCode = lIData8Instance.SetTiltAtMeasurement(lPdtComID, (Measurement.TiltAtMeasurement * Dralevel.CMath.RAD_TO_DEG)); }
                    if (lErrorCode == 0) { lErrorCode = lIData8Instance.SetUteClassification(lPdtComID, PhotometricPerformance.UTEClassification); }
                    // Beam angles are held in radians and sent in degrees only when they lie
                    // between 0 and 90 degrees. The negative value that FillLORsPdtCom leaves for
                    // an undefined angle is therefore skipped. The float multiplication rounds the
                    // result to float precision.
                    if (lErrorCode == 0 && PhotometricPerformance.VisualBeamAngle0 >= 0 && PhotometricPerformance.VisualBeamAngle0 * Dralevel.CMath.RAD_TO_DEG <= 90)
                    { lErrorCode = lIData8Instance.SetVisualBeamAngle0(lPdtComID, (float)PhotometricPerformance.VisualBeamAngle0 * (float)Dralevel.CMath.RAD_TO_DEG); }
                    if (lErrorCode == 0 && PhotometricPerformance.VisualBeamAngle180 >= 0 && PhotometricPerformance.VisualBeamAngle180 * Dralevel.CMath.RAD_TO_DEG <= 90)
                    { lErrorCode = lIData8Instance.SetVisualBeamAngle180(lPdtComID, (float)PhotometricPerformance.VisualBeamAngle180 * (float)Dralevel.CMath.RAD_TO_DEG); }
                    // The counts and symmetry codes go out before the three lists below, which are
                    // flat strings that carry no count of their own.
                    if (lErrorCode == 0) { lErrorCode = lIData8Instance.SetNumberOfConeAngles(lPdtComID, IntensityTable.NrOfConeAngles); }
                    if (lErrorCode == 0) { lErrorCode = lIData8Instance.SetNumberOfPlaneAngles(lPdtComID, IntensityTable.NrOfPlaneAngles); }
                    if (lErrorCode == 0) { lErrorCode = lIData8Instance.SetSymmetryCodeCones(lPdtComID, Measurement.SymmetryCodeCones); }
                    if (lErrorCode == 0) { lErrorCode = lIData8Instance.SetSymmetryCodePlanes(lPdtComID, Measurement.SymmetryCodePlanes); }

                    //insert angle and values tables
                    string angles;
                    int i;
                    // Angles are converted to degrees and written with en-US formatting, two
                    // decimals and a trailing space, so the separator is a point whatever the
                    // machine culture. Cones of 0 and 90 degrees become "0.00 90.00 ". The string
                    // starts as null, so an empty list sends null.
                    if (lErrorCode == 0)
                    {
                        angles = null;
                        for (i = 0; i < IntensityTable.NrOfConeAngles; ++i)
                        {
                            angles += string.Format(new CultureInfo("en-US"), "{0:F} ",
                                                    IntensityTable.ListConeAngles[i] * Dralevel.CMath.RAD_TO_DEG);
                        }
                        lErrorCode = lIData8Instance.SetListConeAngles(lPdtComID, angles);
                    }
                    if (lErrorCode == 0)
                    {
                        angles = null;
                        for (i = 0; i < IntensityTable.NrOfPlaneAngles; ++i)
                        {
                            angles += string.Format(new CultureInfo("en-US"), "{0:F} ",
                                                    IntensityTable.ListPlaneAngles[i] * Dralevel.CMath.RAD_TO_DEG);
                        }
                        lErrorCode = lIData8Instance.SetListPlaneAngles(lPdtComID, angles);
                    }
                    // Intensities are written plane by plane, with cones inner. For 2 cones and 2
                    // planes the order is [0,0] [1,0] [0,1] [1,1]. The values are formatted with
                    // two decimals and are not converted.
                    if (lErrorCode == 0)
                    {
                        angles = null;
                        for (int j = 0; j < IntensityTable.ListIntensityValues.SizePlane; ++j)
                        {
                            for (i = 0; i < IntensityTable.ListIntensityValues.SizeCone; ++i)
                            {
                                angles += string.Format(new CultureInfo("en-US"), "{0:F} ",
                                                        IntensityTable.ListIntensityValues[i, j]);
                            }
                        }
                        lErrorCode = lIData8Instance.SetListIntensityValues(lPdtComID, angles);
                    }

                    //missing
                    if (lErrorCode == 0) { lErrorCode = lIData8Instance.SetBallastCode(lPdtComID, PhotometricProduct.GearCode); }
                    if (lErrorCode == 0) { lErrorCode = lIData8Instance.SetFamilyName(lPdtComID, CommercialInfo.CatalogFamilyName); }
                    if (lErrorCode == 0) { lErrorCode = lIData8Instance.SetBrandName(lPdtComID, CommercialInfo.BrandName); }
                    if (lErrorCode == 0) { lErrorCode = lIData8Instance.SetPhotometricProductID(lPdtComID, PhotometricProduct.ID); }
                    if (lErrorCode == 0)
                    {
                        // The colour table goes out as a count followed by one add per entry, in
                        // list order, with the power correction before the phi correction. The
                        // loop stops at the first failing add, and an empty table sends nothing.
                        int lNrOfLampColorTemperatureLists = Lamp.ColourTemperatureTable.Count;
                        if (lNrOfLampColorTemperatureLists != 0)
                        {
                            lErrorCode = lIData8Instance.SetNrOfColourTemperature(lPdtComID, lNrOfLampColorTemperatureLists);
                            if (lErrorCode == 0)
                            {
                                for (int lLoop = 0; lLoop < lNrOfLampColorTemperatureLists && lErrorCode == 0; lLoop++)
                                {
                                    lErrorCode = lIData8Instance.AddLampColourTemperature(lPdtComID, Lamp.ColourTemperatureTable[lLoop].ColourTemperature,
                                        (float)Lamp.ColourTemperatureTable[lLoop].CorrectionPower, (float)Lamp.ColourTemperatureTable[lLoop].CorrectionPhi);
                                }
                            }
                        }
                    }
                    if (lErrorCode == 0 && this.CheckDouble(PhotometricProduct.Voltage, false)) 
                    { lErrorCode = lIData8Instance.SetLuminaireVoltage(lPdtComID, (float)PhotometricProduct.Voltage); }
                    if (lErrorCode == 0) { lErrorCode = lIData8Instance.SetOriginCountry(lPdtComID, CommercialInfo.OriginCountry); }
                    if (lErrorCode == 0) { lErrorCode = lIData8Instance.SetMainApplAreaName(lPdtComID, CommercialInfo.CatalogGroupName); }
                    if (lErrorCode == 0) { lErrorCode = lIData8Instance.SetFullDescription(lPdtComID, CommercialInfo.CatalogFamilyText); }
                    if (lErrorCode == 0) { lErrorCode = lIData8Instance.SetMarketGroup(lPdtComID, CommercialInfo.ProductCategoryName); }
                    if (lErrorCode == 0) { lErrorCode = lIData8Instance.SetLuminaireCategoryCode(lPdtComID, CommercialInfo.ProductSubCategoryCode); }
                    if (lErrorCode == 0) { lErrorCode = lIData8Instance.SetMainApplAreaCode(lPdtComID, CommercialInfo.CatalogGroupCode); }
                    if (lErrorCode == 0) { lErrorCode = lIData8Instance.SetPFC(lPdtComID, Housing.PFC); }
                    if (lErrorCode == 0) { lErrorCode = lIData8Instance.SetShortDescription(lPdtComID, GeneralInfo.ShortDescription); }
                    if (lErrorCode == 0) { lErrorCode = lIData8Instance.SetLampCategoryCode(lPdtComID, Lamp.CategoryCode); }
                    if (lErrorCode == 0) { lErrorCode = lIData8Instance.SetLampCategoryName(lPdtComID, Lamp.CategoryName); }
                    if (lErrorCode == 0) { lErrorCode = lIData8Instance.SetLampType(lPdtComID, Lamp.LampFamilyCode); }
                    // Only the trimmed, upper-cased codes IND and OUT are mapped, to 1 and 2; for
                    // example, " ind " sends 1. Any other code sends no market group code and
                    // raises no error.
                    if (lErrorCode == 0)
                    {
                        //convert Market group code from Text to short
                        string lCode = CommercialInfo.ProductCategoryCode.Trim().ToUpper();
                        if (lCode == "IND")
                        {
                            lErrorCode = lIData8Instance.SetMarketGroupCode(lPdtComID, 1);
                        }
                        else if (lCode == "OUT")
                        {
                            lErrorCode = lIData8Instance.SetMarketGroupCode(lPdtComID, 2);
                        }
                    }

                    //remove if failed
                    if (lErrorCode != 0 && lPdtComID >= 0)
                    {
                        // After a failure, the partial entry is removed. The removal's own result
                        // is dropped, so the caller sees the first error.
                        RemoveLuminaireFromPdtCom();
                    }
                }
            }

            //return
            return lErrorCode;
        }

        //function removes this luminaire from the PDT.com luminaire repository
        //returns 0 if no error
        public int RemoveLuminaireFromPdtCom()
        {
            // Returns 0 and does nothing when the id is negative or no instance is set. A second
            // call after a successful removal therefore sees -1 and does nothing.
            int lErrorCode = 0;

            //only if lumId>=0
            if (GeneralInfo.PdtLumId >= 0 && ivPdtComInstance != null)
            {
                // as yields null rather than throwing when the cast fails. An instance without
                // IData7 makes the method return 0 with the id left unchanged.
                IData7 lIData7Instance = null;
                try
                {
                    lIData7Instance = ivPdtComInstance as IData7;
                }
                catch (Exception)
                {
                }
                if (lIData7Instance != null)
                {
                    lErrorCode = lIData7Instance.RemoveLuminaire(GeneralInfo.PdtLumId);
                    // The message is written whether the removal succeeded or not.
                    System.Console.WriteLine("This luminaire is removed from pdtcom: " + GeneralInfo.ReferenceName + " (Pdt-Com ID: " + GeneralInfo.PdtLumId + ")");
                    // Only a successful removal resets the id. After a failure the id still points
                    // at the entry, so a later call can try again.
                    if (lErrorCode == 0)
                    { GeneralInfo.PdtLumId = CConsts.UNDEFINED_INT; }
                }
            }

            //return
            return lErrorCode;
        }

        //function fills LOR members from PDT-Com values
        public int FillLORsPdtCom()
        {
            // Reads values held by the repository back into Measurement, IntensityTable and
            // PhotometricPerformance. A luminaire not yet sent is sent first, without its picture.
            // The entry is removed at the end only when no error occurred, and this happens even
            // if the luminaire had been sent before the call.
            int lErrorCode = 0;

            //send if not done
            if (GeneralInfo.PdtLumId < 0) { lErrorCode = SendLuminaireToPdtCom(false); }

            //only if lumId>=0
            if (GeneralInfo.PdtLumId >= 0 && ivPdtComInstance != null)
            {
                //try to cast to IExport4 interface
                IExport4 lIExport4Instance = ivPdtComInstance as IExport4;
                // Without IExport4 nothing is read, and the method goes straight on to the
                // removal.
                if (lIExport4Instance != null)
                {
                    // variablenliste
                    int lSymmetryCodeCones = -1; int lSymmetryCodePlanes = -1;
                    // Every local starts at -1 (or empty), the marker the parts use for undefined.
                    // A value the repository never delivers therefore ends up as -1 in the model.
                    float lLumenBasis = -1; int lNrOfConeAngles = -1; double[] lConeAngles = null;
                    int lNrOfPlaneAngles = -1; double[] lPlaneAngles = null; double[,] lIntensityValues = null; float lSpacingHeightRatioC = -1; float lSpacingHeightRatioL = -1;
                    float[] lCIECode = new float[5];
                    for (int l = 0; l < lCIECode.Length; l++) { lCIECode[l] = -1; }
                    float lVisualBeamAngle0 = -1; float lVisualBeamAngle180 = -1; int lKFactor = -1; string lUTEClassification = "";

                    //symmetry code planes
                    if (lErrorCode == 0) { lErrorCode = lIExport4Instance.SymmetryCodePlanes(GeneralInfo.PdtLumId, out lSymmetryCodePlanes); if (CErrorPdt.GetErrorType(lErrorCode) == EPdtErrorTypes.SET_UNDEFINED) { lSymmetryCodePlanes = -1; lErrorCode = 0; } }
                    // The read above turns a SET_UNDEFINED error into the value -1 and the code 0,
                    // so later reads still run. Any other error skips this assignment and every
                    // later read.
                    if (lErrorCode == 0) { Measurement.SymmetryCodePlanes = lSymmetryCodePlanes; }
                    //symmetry code cones
                    if (lErrorCode == 0) { lErrorCode = lIExport4Instance.SymmetryCodeCones(GeneralInfo.PdtLumId, out lSymmetryCodeCones); if (CErrorPdt.GetErrorType(lErrorCode) == EPdtErrorTypes.SET_UNDEFINED) { lSymmetryCodeCones = -1; lErrorCode = 0; } }
                    if (lErrorCode == 0) { Measurement.SymmetryCodeCones = lSymmetryCodeCones; }
                    //lumen basis
                    if (lErrorCode == 0) { lErrorCode = lIExport4Instance.LumenBasis(GeneralInfo.PdtLumId, out lLumenBasis); if (CErrorPdt.GetErrorType(lErrorCode) == EPdtErrorTypes.SET_UNDEFINED) { lLumenBasis = -1; lErrorCode = 0; } }
                    if (lErrorCode == 0) { Measurement.LumenBasis = lLumenBasis; }
                    //number of cone and plane angles
                    if (lErrorCode == 0) { lErrorCode = lIExport4Instance.NumberOfConeAngles(GeneralInfo.PdtLumId, out lNrOfConeAngles); if (CErrorPdt.GetErrorType(lErrorCode) == EPdtErrorTypes.SET_UNDEFINED) { lNrOfConeAngles = -1; lErrorCode = 0; } }
                    // The table is rebuilt only when both counts are positive. Otherwise it is
                    // reset to a 1x1 table, and this includes the case where an earlier read
                    // failed and both counts stayed at -1.
                    if (lErrorCode == 0) { lErrorCode = lIExport4Instance.NumberOfPlaneAngles(GeneralInfo.PdtLumId, out lNrOfPlaneAngles); if (CErrorPdt.GetErrorType(lErrorCode) == EPdtErrorTypes.SET_UNDEFINED) { lNrOfPlaneAngles = -1; lErrorCode = 0; } }
                    //set angle tables
                    if (lNrOfConeAngles != -1 && lNrOfPlaneAngles != -1 && lNrOfConeAngles > 0 && lNrOfPlaneAngles > 0)
                    {
                        //initialize tables
                        IntensityTable.ListConeAngles = new CAngles(lNrOfConeAngles);
                        // Fresh objects replace the old table, so any angle or intensity not
                        // delivered below stays 0.0.
                        IntensityTable.ListPlaneAngles = new CAngles(lNrOfPlaneAngles);
                        IntensityTable.ListIntensityValues = new CIntensityValues(lNrOfConeAngles, lNrOfPlaneAngles);

                        //cone angles
                        if (lErrorCode == 0)
                        {
                            object lConeArray = null;
                            lErrorCode = lIExport4Instance.ListConeAngles(GeneralInfo.PdtLumId, out lConeArray);
                            if (CErrorPdt.GetErrorType(lErrorCode) == EPdtErrorTypes.SET_UNDEFINED) { lConeArray = null; lErrorCode = 0; }
                            if (lConeArray != null)
                            {
                                // Angles arrive in degrees and are stored in radians by dividing
                                // by RAD_TO_DEG, the reverse of what SendLuminaireToPdtCom does.
                                lConeAngles = (double[])lConeArray;
                                for (int lLoop = 0; lLoop < lConeAngles.Length; lLoop++)
                                {
                                    IntensityTable.ListConeAngles[lLoop] = lConeAngles[lLoop] / Dralevel.CMath.RAD_TO_DEG;
                                }
                            }
                        }
                        //plane angles
                        if (lErrorCode == 0)
                        {
                            object lPlaneArray = null;
                            lErrorCode = lIExport4Instance.ListPlaneAngles(GeneralInfo.PdtLumId, out lPlaneArray);
                            if (CErrorPdt.GetErrorType(lErrorCode) == EPdtErrorTypes.SET_UNDEFINED) { lPlaneArray = null; lErrorCode = 0; }
                            if (lPlaneArray != null)
                            {
                                lPlaneAngles = (double[])lPlaneArray;
                                for (int lLoop = 0; lLoop < lPlaneAngles.Length; lLoop++)
                                {
                                    IntensityTable.ListPlaneAngles[lLoop] = lPlaneAngles[lLoop] / Dralevel.CMath.RAD_TO_DEG;
                                }
                            }
                        }
                        //intensity values
                        if (lErrorCode == 0 && lConeAngles != null && lPlaneAngles != null && lConeAngles.Length > 0 && lPlaneAngles.Length > 0)
                        {
                            // Intensities are read only when both angle arrays arrived, and the
                            // copy loops use the lengths of those arrays.
                            object lArray = null;
                            lErrorCode = lIExport4Instance.ListIntensityValues(GeneralInfo.PdtLumId, out lArray);
                            if (CErrorPdt.GetErrorType(lErrorCode) == EPdtErrorTypes.SET_UNDEFINED) { lArray = null; lErrorCode = 0; }
                            if (lArray != null)
                            {
                                lIntensityValues = (double[,])lArray;
                                for (int i = 0; i < lConeAngles.Length; ++i)
                                {
                                    for (int j = 0; j < lPlaneAngles.Length; ++j)
                                    {
                                        // Each value is narrowed to float before it is stored as
                                        // double, so it keeps only float precision.
                                        IntensityTable.ListIntensityValues[i, j] = (float)lIntensityValues[i, j];
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // A 1x1 table matches what the constructor of CIntensityTable creates, so
                        // the model stays consistent when the repository has no angles.
                        IntensityTable.ListConeAngles = new CAngles(1);
                        IntensityTable.ListPlaneAngles = new CAngles(1);
                        IntensityTable.ListIntensityValues = new CIntensityValues(1, 1);
                    }
                    //SpacingHeightRatioC
                    if (lErrorCode == 0) { lErrorCode = lIExport4Instance.SpacingHeightRatioC(GeneralInfo.PdtLumId, out lSpacingHeightRatioC, (int)DirectionFlag.eSourceDir); if (CErrorPdt.GetErrorType(lErrorCode) == EPdtErrorTypes.SET_UNDEFINED) { lSpacingHeightRatioC = -1; lErrorCode = 0; } }
                    // The spacing ratios, beam angles, K factor and UTE class are all requested
                    // with DirectionFlag.eSourceDir.
                    if (lErrorCode == 0) { PhotometricPerformance.SpacingHeightRatioCross = lSpacingHeightRatioC; }
                    //SpacingHeightRatioL
                    if (lErrorCode == 0) { lErrorCode = lIExport4Instance.SpacingHeightRatioL(GeneralInfo.PdtLumId, out lSpacingHeightRatioL, (int)DirectionFlag.eSourceDir); if (CErrorPdt.GetErrorType(lErrorCode) == EPdtErrorTypes.SET_UNDEFINED) { lSpacingHeightRatioL = -1; lErrorCode = 0; } }
                    if (lErrorCode == 0) { PhotometricPerformance.SpacingHeightRatioLength = lSpacingHeightRatioL; }
                    //CieCode
                    for (int l = 0; l < lCIECode.Length; l++)
                    {
                        // CIE values are read under indices 1..5 and stored at 0..4, which matches
                        // how SendLuminaireToPdtCom numbers them.
                        if (lErrorCode == 0) { lErrorCode = lIExport4Instance.CIECode(GeneralInfo.PdtLumId, l + 1, out lCIECode[l]); if (CErrorPdt.GetErrorType(lErrorCode) == EPdtErrorTypes.SET_UNDEFINED) { lCIECode[l] = -1; lErrorCode = 0; } }
                        if (lErrorCode == 0) { PhotometricPerformance.CIECode[l] = lCIECode[l]; }
                    }
                    //VisualBeamAngle0
                    if (lErrorCode == 0) { lErrorCode = lIExport4Instance.VisualBeamAngle0(GeneralInfo.PdtLumId, out lVisualBeamAngle0, (int)DirectionFlag.eSourceDir); if (CErrorPdt.GetErrorType(lErrorCode) == EPdtErrorTypes.SET_UNDEFINED) { lVisualBeamAngle0 = -1; lErrorCode = 0; } }
                    // An undefined beam angle (-1) becomes a negative radian value, which
                    // SendLuminaireToPdtCom's 0..90 degree check later skips.
                    if (lErrorCode == 0) { PhotometricPerformance.VisualBeamAngle0 = lVisualBeamAngle0 / Dralevel.CMath.RAD_TO_DEG; }
                    //VisualBeamAngle180
                    if (lErrorCode == 0) { lErrorCode = lIExport4Instance.VisualBeamAngle180(GeneralInfo.PdtLumId, out lVisualBeamAngle180, (int)DirectionFlag.eSourceDir); if (CErrorPdt.GetErrorType(lErrorCode) == EPdtErrorTypes.SET_UNDEFINED) { lVisualBeamAngle180 = -1; lErrorCode = 0; } }
                    if (lErrorCode == 0) { PhotometricPerformance.VisualBeamAngle180 = lVisualBeamAngle180 / Dralevel.CMath.RAD_TO_DEG; }
                    //KFactor
                    if (lErrorCode == 0) { lErrorCode = lIExport4Instance.KFactor(GeneralInfo.PdtLumId, out lKFactor, (int)DirectionFlag.eSourceDir); if (CErrorPdt.GetErrorType(lErrorCode) == EPdtErrorTypes.SET_UNDEFINED) { lKFactor = -1; lErrorCode = 0; } }
                    if (lErrorCode == 0) { PhotometricPerformance.KFactor = lKFactor; }
                    //UTEClassification
                    if (lErrorCode == 0) { lErrorCode = lIExport4Instance.UTE71121Distribution(GeneralInfo.PdtLumId, out lUTEClassification, (int)DirectionFlag.eSourceDir); if (CErrorPdt.GetErrorType(lErrorCode) == EPdtErrorTypes.SET_UNDEFINED) { lUTEClassification = ""; lErrorCode = 0; } }
                    if (lErrorCode == 0) { PhotometricPerformance.UTEClassification = lUTEClassification; }
                }
            }
            //remove temporary luminaire
            if (lErrorCode == 0) { lErrorCode = RemoveLuminaireFromPdtCom(); }

            //return
            return (lErrorCode);
        }

        //function corrects all intensity lists for luminaires with 0/180 gamma values by replacing all intensity values for cone angles 0 and 180 by their mean value
        public void EqualizeGammaIs0Or180Values()
        {
            //only for C-System
            if (ivMeasurement.System == EMeasurementSystem.C_GAMMA)
            {
                //for each cone angle at 0 or 180 deg: average the intensity over all planes
                int i = 0;
                // A cone angle counts as a pole when it lies within
                // MAX_LIMIT_FLOAT_MATH_INACCURACY of 0 or 180 degrees. The intensities of other
                // cones are left as they are.
                for (i = 0; i < IntensityTable.NrOfConeAngles; ++i)
                {
                    if ((IntensityTable.ListConeAngles[i] * Dralevel.CMath.RAD_TO_DEG >
                         (0.0 - Dralevel.CMath.MAX_LIMIT_FLOAT_MATH_INACCURACY) && IntensityTable.ListConeAngles[i] * Dralevel.CMath.RAD_TO_DEG <
                        (0.0 + Dralevel.CMath.MAX_LIMIT_FLOAT_MATH_INACCURACY)) ||
                        (IntensityTable.ListConeAngles[i] * Dralevel.CMath.RAD_TO_DEG > (180.0 - Dralevel.CMath.MAX_LIMIT_FLOAT_MATH_INACCURACY) &&
                         IntensityTable.ListConeAngles[i] * Dralevel.CMath.RAD_TO_DEG < (180.0 +
                                                                                         Dralevel.CMath.MAX_LIMIT_FLOAT_MATH_INACCURACY)))
                    {
                        // The sum is taken in float. For example, values 100, 110 and 120 over
                        // three planes sum to 330, and all three become 110.
                        float lIntensity = 0.0f;
                        int j = 0;
                        for (j = 0; j < IntensityTable.NrOfPlaneAngles; ++j)
                        { lIntensity += (float)IntensityTable.ListIntensityValues[i, j]; }
                        //replace all intensities by mean intensity
                        float lMeanIntensity = lIntensity / IntensityTable.NrOfPlaneAngles;
                        for (j = 0; j < IntensityTable.NrOfPlaneAngles; ++j)
                        { IntensityTable.ListIntensityValues[i, j] = lMeanIntensity; }
                    }
                }
            }
        }

        //creates IES or LDT string with current settings (EIESVersion will be ignored for LDT)
        //returns 0 if no error
        public int CreateLuminaireFileString(EIESVersion aIESVersion, int aRotationIndex, PDTOutputFormat aPdtOutputFormat,
                                             out string aFileString)
        {
            // Sends without a picture when needed. The IES version is set only for IES output, and
            // every other format ignores aIESVersion.
            int lErrorCode = 0;

            //parameter
            string lFileString = "";

            //send if not done
            if (GeneralInfo.PdtLumId < 0) { lErrorCode = SendLuminaireToPdtCom(false); }

            //only if lumId>=0
            if (GeneralInfo.PdtLumId >= 0 && ivPdtComInstance != null)
            {
                //try to cast to IExport4 interface
                IExport4 lIExport4Instance = ivPdtComInstance as IExport4;

                //set IES version (If applicable)
                if (aPdtOutputFormat == PDTOutputFormat.IES)
                {
                    if (lErrorCode == 0) { lErrorCode = lIExport4Instance.SetIESVersion(GeneralInfo.PdtLumId, (int)aIESVersion); }
                }

                //set rotation
                Int16 lShortValue = (Int16)aRotationIndex;
                // The rotation index travels as a 16-bit value. The unchecked cast wraps larger
                // numbers, so 70000 becomes 4464.
                if (lErrorCode == 0) { lErrorCode = lIExport4Instance.SetLuminaireFileParameter(GeneralInfo.PdtLumId, (int)eLuminaireFileParameter.ROTATION_EXPORT_INDEX, lShortValue); }

                if (lErrorCode == 0)
                {
                    lErrorCode = lIExport4Instance.GetLuminaireFileData(GeneralInfo.PdtLumId, (int)aPdtOutputFormat, out lFileString);
                }
            }

            //remove temporary luminaire, also after an error (the first error is returned)
            int lRemoveErrorCode = RemoveLuminaireFromPdtCom();
            // Removal runs here even after an error, unlike the ROLF and ULD exports. Its code is
            // returned only when the export itself succeeded.
            if (lErrorCode == 0)
            {
                lErrorCode = lRemoveErrorCode;
            }

            //return parameter
            aFileString = lFileString;

            //return
            return lErrorCode;
        }

        //creates ROLF string with current settings
        //returns 0 if no error
        public int CreateLuminaireRolfString(EIESVersion aIESVersion, int aRotationIndex, PDTOutputFormat aPdtOutputFormat, string aModelM3DPath,
                                             out string aFileString)
        {
            // Sends with the picture when needed. It attaches the 3D model bytes only when both a
            // model code and a path are given; a missing file, or an exception while reading or
            // setting it, yields -1.
            int lErrorCode = 0;

            //parameter
            string lFileString = "";

            //send if not done
            if (GeneralInfo.PdtLumId < 0) { lErrorCode = SendLuminaireToPdtCom(true); }

            //only if lumId>=0
            if (GeneralInfo.PdtLumId >= 0 && ivPdtComInstance != null)
            {
                //try to cast to IData7 interface
                IData7 lIData7Instance = ivPdtComInstance as IData7;

                //set 3d model
                if (lErrorCode == 0 && !string.IsNullOrEmpty(HousingOptic.Model3DCode) && !string.IsNullOrEmpty(aModelM3DPath))
                {
                    if (File.Exists(aModelM3DPath))
                    {
                        try
                        {
                            // The whole file is read into memory and passed by ref as an object,
                            // which is how SetModel3D takes it.
                            object lValue = File.ReadAllBytes(aModelM3DPath);
                            lErrorCode = lIData7Instance.SetModel3D(GeneralInfo.PdtLumId, ref lValue);
                        }
                        catch
                        {
                            lErrorCode = -1;
                        }
                    }
                    else
                    {
                        lErrorCode = -1;
                    }
                }
            }

            //only if lumId>=0
            if (GeneralInfo.PdtLumId >= 0 && ivPdtComInstance != null)
            {
                //try to cast to IExport4 interface
                IExport4 lIExport4Instance = ivPdtComInstance as IExport4;

                //set rotation
                Int16 lShortValue = (Int16)aRotationIndex;
                // Same 16-bit rotation as in CreateLuminaireFileString; a failed model step skips
                // both the rotation and the export.
                if (lErrorCode == 0) { lErrorCode = lIExport4Instance.SetLuminaireFileParameter(GeneralInfo.PdtLumId, (int)eLuminaireFileParameter.ROTATION_EXPORT_INDEX, lShortValue); }

                if (lErrorCode == 0)
                {
                    lErrorCode = lIExport4Instance.GetLuminaireFileData(GeneralInfo.PdtLumId, (int)aPdtOutputFormat, out lFileString);
                }
            }

            //remove temporary luminaire
            if (lErrorCode == 0)
            {
                // Only a successful export removes the entry. After an error the luminaire stays
                // registered with its id, and the next call that finds a non-negative id reuses it
                // without sending again.
                lErrorCode = RemoveLuminaireFromPdtCom();
            }

            //return parameter
            aFileString = lFileString;

            //return
            return lErrorCode;
        }

        //creates ULD string with current settings
        //returns 0 if no error
        public int CreateLuminaireULDString(EIESVersion aIESVersion, int aRotationIndex, string aPath, string aModelM3DPath,
                                            out object aFileString)
        {
            // The ULD data comes back as an object rather than a string. The luminaire is sent
            // with its picture when needed.
            int lErrorCode = 0;

            //parameter
            object lFileString = null;

            //send if not done
            if (GeneralInfo.PdtLumId < 0) { lErrorCode = SendLuminaireToPdtCom(true); }

            //only if lumId>=0
            if (GeneralInfo.PdtLumId >= 0 && ivPdtComInstance != null)
            {
                //try to cast to IExport4/IData5 interface
                IExport4 lIExport4Instance = ivPdtComInstance as IExport4;
                IData5 lIData5Instance = ivPdtComInstance as IData5;

                //picture code (not always)
                if (lErrorCode == 0 && !string.IsNullOrEmpty(HousingOptic.PictureCode) && !string.IsNullOrEmpty(aPath) && HousingOptic.Picture != null)
                {
                    // The picture file path is aPath + PictureCode + ".jpg" by plain
                    // concatenation, so aPath needs its trailing separator: "out/" and code "A1"
                    // give "out/A1.jpg". A missing directory returns -2, and a failed save or set
                    // returns -1.
                    if (Directory.Exists(aPath))
                    {
                        try
                        {
                            string lPictureFile = HousingOptic.PictureCode + ".jpg";
                            HousingOptic.Picture.Save(aPath + lPictureFile, ImageFormat.Jpeg);
                            lErrorCode = lIData5Instance.SetPicturePath(GeneralInfo.PdtLumId, aPath + lPictureFile);
                        }
                        catch
                        {
                            lErrorCode = -1;
                        }
                    }
                    else
                    {
                        lErrorCode = -2;
                    }
                }

                //model 3d code (not always)
                if (lErrorCode == 0 && !string.IsNullOrEmpty(HousingOptic.Model3DCode) && !string.IsNullOrEmpty(aModelM3DPath))
                {
                    if (File.Exists(aModelM3DPath))
                    {
                        // Only the model path is handed over, not the file bytes as in the ROLF
                        // export, so the file must still exist when the repository reads it.
                        lErrorCode = lIData5Instance.SetModelM3DPath(GeneralInfo.PdtLumId, aModelM3DPath);
                    }
                    else
                    {
                        lErrorCode = -1;
                    }
                }

                //set rotation
                Int16 lShortValue = (Int16)aRotationIndex;
                if (lErrorCode == 0) { lErrorCode = lIExport4Instance.SetLuminaireFileParameter(GeneralInfo.PdtLumId, (int)eLuminaireFileParameter.ROTATION_EXPORT_INDEX, lShortValue); }

                //get uld string
                if (lErrorCode == 0)
                {
                    // Reached only when the picture, model and rotation steps all returned 0.
                    lErrorCode = lIExport4Instance.GetLuminaireULDData(GeneralInfo.PdtLumId, out lFileString);
                }
            }

            //remove temporary luminaire
            if (lErrorCode == 0)
            {
                lErrorCode = RemoveLuminaireFromPdtCom();
            }

            //return parameter
            aFileString = lFileString;

            //return
            return lErrorCode;
        }

        //creates lum-file string with current settings
        //returns 0 if no error
        public int CreateLumListString(bool aWithHeader,
                                       out string aLuminaireString)
        {
            // Fills the LOR values from the repository first, but builds the row even when that
            // fails. The error code is returned alongside the row.
            string lSeperator = "\t";
            int lErrorCode = 0;

            //parameter
            string lLuminaireString = "";

            //fill LOR members
            lErrorCode = FillLORsPdtCom();

            //create string
            if (aWithHeader)
            {
                // Twenty tab-separated column names, ending in CR LF, in the same order as the
                // data fields below.
                lLuminaireString = lLuminaireString + "Measurement" + lSeperator;
                lLuminaireString = lLuminaireString + "Product ID" + lSeperator;
                lLuminaireString = lLuminaireString + "Housing ID" + lSeperator;
                lLuminaireString = lLuminaireString + "Optic ID" + lSeperator;
                lLuminaireString = lLuminaireString + "Nr. of Lamps" + lSeperator;
                lLuminaireString = lLuminaireString + "Lamp" + lSeperator;
                lLuminaireString = lLuminaireString + "LOR" + lSeperator;
                lLuminaireString = lLuminaireString + "Correction Factor" + lSeperator;
                lLuminaireString = lLuminaireString + "Housing Geo. Type" + lSeperator;
                lLuminaireString = lLuminaireString + "Housing Length" + lSeperator;
                lLuminaireString = lLuminaireString + "Housing Width" + lSeperator;
                lLuminaireString = lLuminaireString + "Housing Height" + lSeperator;
                lLuminaireString = lLuminaireString + "Housing Diameter" + lSeperator;
                lLuminaireString = lLuminaireString + "Optic Geo. Type" + lSeperator;
                lLuminaireString = lLuminaireString + "Optic Geo. Length" + lSeperator;
                lLuminaireString = lLuminaireString + "Optic Geo. Width" + lSeperator;
                lLuminaireString = lLuminaireString + "Optic Geo. Height" + lSeperator;
                lLuminaireString = lLuminaireString + "Optic Geo. Diameter" + lSeperator;
                lLuminaireString = lLuminaireString + "Surf76" + lSeperator;
                lLuminaireString = lLuminaireString + "Surf85" + "\r\n";
            }
            // The data row has no line terminator, so a caller that joins several rows must add
            // its own.
            lLuminaireString = lLuminaireString + Measurement.Code + lSeperator;
            lLuminaireString = lLuminaireString + GeneralInfo.ReferenceName + lSeperator;
            lLuminaireString = lLuminaireString + Housing.Name + lSeperator;
            lLuminaireString = lLuminaireString + HousingOptic.Name + lSeperator;
            lLuminaireString = lLuminaireString + PhotometricProduct.NrOfLamps + lSeperator;
            lLuminaireString = lLuminaireString + Lamp.Name + lSeperator;
            // The LOR column is the CIE value at index ECieCode.eLORLamp with five decimals. It
            // uses the current culture, unlike the en-US lists sent to the repository.
            lLuminaireString = lLuminaireString + PhotometricPerformance.CIECode[(int)ECieCode.eLORLamp].ToString("F5") + lSeperator;
            lLuminaireString = lLuminaireString + PhotometricProduct.CorrectionFactor.ToString("F5") + lSeperator;
            lLuminaireString = lLuminaireString + (int)Housing.GeometricalShape.LumShape + lSeperator;
            // A dimension prints with three decimals only when it is positive. Otherwise the field
            // stays empty but its tab is still written, so later columns stay aligned; a point
            // housing with zero sizes gives four empty fields.
            if (Housing.GeometricalShape.Length > 0) { lLuminaireString = lLuminaireString + Housing.GeometricalShape.Length.ToString("F3") + lSeperator; } else
            { lLuminaireString = lLuminaireString + lSeperator; }
            if (Housing.GeometricalShape.Width > 0) { lLuminaireString = lLuminaireString + Housing.GeometricalShape.Width.ToString("F3") + lSeperator; } else
            { lLuminaireString = lLuminaireString + lSeperator; }
            if (Housing.GeometricalShape.Height > 0) { lLuminaireString = lLuminaireString + Housing.GeometricalShape.Height.ToString("F3") + lSeperator; } else
            { lLuminaireString = lLuminaireString + lSeperator; }
            if (Housing.GeometricalShape.Diameter > 0) { lLuminaireString = lLuminaireString + Housing.GeometricalShape.Diameter.ToString("F3") + lSeperator; } else
            { lLuminaireString = lLuminaireString + lSeperator; }
            lLuminaireString = lLuminaireString + (int)HousingOptic.OpticalShape.LumShape + lSeperator;
            if (HousingOptic.OpticalShape.Length > 0) { lLuminaireString = lLuminaireString + HousingOptic.OpticalShape.Length.ToString("F3") + lSeperator; } else
            { lLuminaireString = lLuminaireString + lSeperator; }
            if (HousingOptic.OpticalShape.Width > 0) { lLuminaireString = lLuminaireString + HousingOptic.OpticalShape.Width.ToString("F3") + lSeperator; } else
            { lLuminaireString = lLuminaireString + lSeperator; }
            if (HousingOptic.OpticalShape.Height > 0) { lLuminaireString = lLuminaireString + HousingOptic.OpticalShape.Height.ToString("F3") + lSeperator; } else
            { lLuminaireString = lLuminaireString + lSeperator; }
            if (HousingOptic.OpticalShape.Diameter > 0) { lLuminaireString = lLuminaireString + HousingOptic.OpticalShape.Diameter.ToString("F3") + lSeperator; } else
            { lLuminaireString = lLuminaireString + lSeperator; }
            // Surfaces use > -1, so the -1 default leaves the field empty while 0 prints as 0.00.
            if (HousingOptic.Surface76 > -1) { lLuminaireString = lLuminaireString + HousingOptic.Surface76.ToString("F2") + lSeperator; } else
            { lLuminaireString = lLuminaireString + lSeperator; }
            if (HousingOptic.Surface85 > -1) { lLuminaireString = lLuminaireString + HousingOptic.Surface85.ToString("F2");  } else
            { lLuminaireString = lLuminaireString + lSeperator; }

            //return parameter
            aLuminaireString = lLuminaireString;

            //return
            return lErrorCode;
        }

        //function returns a diegram for a luminaire
        public int GetLuminaireDiagram(int aTemplateId, int aWidth, int aHeight,
                                       out Bitmap aPicture)
        {
            // Sends without a picture when needed, then sets transformed values, the size limits,
            // frame on, title off and metafile output for the template. It then turns the returned
            // bytes into a Bitmap. aPicture stays null when any step fails or no data comes back.
            int lErrorCode = 0;
            aPicture = null;

            //send if not done
            if (GeneralInfo.PdtLumId < 0) { lErrorCode = SendLuminaireToPdtCom(false); }

            //only if lumId>=0
            if (GeneralInfo.PdtLumId >= 0 && ivPdtComInstance != null)
            {
                //try to cast to IData7/IOutput3 interface
                IData7 lIData7Instance = ivPdtComInstance as IData7;
                IOutput3 lIOutput3Instance = ivPdtComInstance as IOutput3;
                // Both interfaces are required. If either is missing, nothing is drawn and the
                // method returns the code from the send step.
                if (lIData7Instance != null && lIOutput3Instance != null)
                {
                    if (lErrorCode == 0) { lErrorCode = lIData7Instance.SetCorrectedValues(GeneralInfo.PdtLumId, aTemplateId, (int)OutputCorrection.eTransformedValues); }
                    if (lErrorCode == 0) { lErrorCode = lIOutput3Instance.SetMaxOutputWidth(aWidth); }
                    if (lErrorCode == 0) { lErrorCode = lIOutput3Instance.SetMaxOutputHeight(aHeight); }
                    if (lErrorCode == 0) { lErrorCode = lIOutput3Instance.SetShowFrame(GeneralInfo.PdtLumId, aTemplateId, 1); }
                    if (lErrorCode == 0) { lErrorCode = lIOutput3Instance.SetShowTitle(GeneralInfo.PdtLumId, aTemplateId, 0); }
                    if (lErrorCode == 0) { lErrorCode = lIOutput3Instance.SetOutputType((int)GraphicTargetTypes.GRAPHIC_TARGET_TYPE_METAFILE); }

                    //get bitmap
                    object lPictureData = null;
                    if (lErrorCode == 0) { lErrorCode = lIOutput3Instance.BitmapData(GeneralInfo.PdtLumId, aTemplateId, out lPictureData); }

                    //convert
                    if (lErrorCode == 0 && lPictureData != null)
                    {
                        byte[] lPicture = (byte[])lPictureData;
                        // The stream is not disposed, because a Bitmap built from a stream needs
                        // that stream for its whole lifetime.
                        Stream stm = new MemoryStream();
                        stm.Write(lPicture, 0, lPicture.Length);
                        // Write leaves the position at the end; rewinding lets the Bitmap
                        // constructor read from the first byte.
                        stm.Position = 0;

                        //convert
                        aPicture = new Bitmap(stm);
                    }
                }
            }

            //remove temporary luminaire
            if (lErrorCode == 0)
            {
                // Removal happens only on success. After an error the entry and its id stay, and
                // the next call reuses them.
                lErrorCode = RemoveLuminaireFromPdtCom();
            }

            //return
            return (lErrorCode);
        }

        /// <summary>
        /// Same as the overload above, except that aShowPicture decides whether the optic picture
        /// is sent when the luminaire is registered here.
        /// </summary>
        public int GetLuminaireDiagram(int aTemplateId, int aWidth, int aHeight, bool aShowPicture,
                                       out Bitmap aPicture)
        {
            int lErrorCode = 0;
            aPicture = null;

            //send if not done
            if (GeneralInfo.PdtLumId < 0) { lErrorCode = SendLuminaireToPdtCom(aShowPicture); }

            //only if lumId>=0
            if (GeneralInfo.PdtLumId >= 0 && ivPdtComInstance != null)
            {
                //try to cast to IData7/IOutput3 interface
                IData7 lIData7Instance = ivPdtComInstance as IData7;
                IOutput3 lIOutput3Instance = ivPdtComInstance as IOutput3;
                if (lIData7Instance != null && lIOutput3Instance != null)
                {
                    if (lErrorCode == 0) { lErrorCode = lIData7Instance.SetCorrectedValues(GeneralInfo.PdtLumId, aTemplateId, (int)OutputCorrection.eTransformedValues); }
                    if (lErrorCode == 0) { lErrorCode = lIOutput3Instance.SetMaxOutputWidth(aWidth); }
                    if (lErrorCode == 0) { lErrorCode = lIOutput3Instance.SetMaxOutputHeight(aHeight); }
                    if (lErrorCode == 0) { lErrorCode = lIOutput3Instance.SetShowFrame(GeneralInfo.PdtLumId, aTemplateId, 1); }
                    if (lErrorCode == 0) { lErrorCode = lIOutput3Instance.SetShowTitle(GeneralInfo.PdtLumId, aTemplateId, 0); }
                    if (lErrorCode == 0) { lErrorCode = lIOutput3Instance.SetOutputType((int)GraphicTargetTypes.GRAPHIC_TARGET_TYPE_METAFILE); }

                    //get bitmap
                    object lPictureData = null;
                    if (lErrorCode == 0) { lErrorCode = lIOutput3Instance.BitmapData(GeneralInfo.PdtLumId, aTemplateId, out lPictureData); }

                    //convert
                    if (lErrorCode == 0 && lPictureData != null)
                    {
                        byte[] lPicture = (byte[])lPictureData;
                        Stream stm = new MemoryStream();
                        stm.Write(lPicture, 0, lPicture.Length);
                        stm.Position = 0;

                        //convert
                        aPicture = new Bitmap(stm);
                    }
                }
            }

            //remove temporary luminaire
            if (lErrorCode == 0)
            {
                lErrorCode = RemoveLuminaireFromPdtCom();
            }

            //return
            return (lErrorCode);
        }

        /// <summary>
        /// Like the previous overload, but aShowTitle is passed to SetShowTitle instead of a fixed
        /// 0.
        /// </summary>
        public int GetLuminaireDiagram(int aTemplateId, int aWidth, int aHeight, bool aShowPicture, int aShowTitle,
                                       out Bitmap aPicture)
        {
            int lErrorCode = 0;
            aPicture = null;

            //send if not done
            if (GeneralInfo.PdtLumId < 0) { lErrorCode = SendLuminaireToPdtCom(aShowPicture); }

            //only if lumId>=0
            if (GeneralInfo.PdtLumId >= 0 && ivPdtComInstance != null)
            {
                //try to cast to IData7/IOutput3 interface
                IData7 lIData7Instance = ivPdtComInstance as IData7;
                IOutput3 lIOutput3Instance = ivPdtComInstance as IOutput3;
                if (lIData7Instance != null && lIOutput3Instance != null)
                {
                    if (lErrorCode == 0) { lErrorCode = lIData7Instance.SetCorrectedValues(GeneralInfo.PdtLumId, aTemplateId, (int)OutputCorrection.eTransformedValues); }
                    if (lErrorCode == 0) { lErrorCode = lIOutput3Instance.SetMaxOutputWidth(aWidth); }
                    if (lErrorCode == 0) { lErrorCode = lIOutput3Instance.SetMaxOutputHeight(aHeight); }
                    if (lErrorCode == 0) { lErrorCode = lIOutput3Instance.SetShowFrame(GeneralInfo.PdtLumId, aTemplateId, 1); }
                    // aShowTitle goes through unchanged; the other overloads pass 0 here.
                    if (lErrorCode == 0) { lErrorCode = lIOutput3Instance.SetShowTitle(GeneralInfo.PdtLumId, aTemplateId, aShowTitle); }
                    if (lErrorCode == 0) { lErrorCode = lIOutput3Instance.SetOutputType((int)GraphicTargetTypes.GRAPHIC_TARGET_TYPE_METAFILE); }

                    //get bitmap
                    object lPictureData = null;
                    if (lErrorCode == 0) { lErrorCode = lIOutput3Instance.BitmapData(GeneralInfo.PdtLumId, aTemplateId, out lPictureData); }

                    //convert
                    if (lErrorCode == 0 && lPictureData != null)
                    {
                        byte[] lPicture = (byte[])lPictureData;
                        Stream stm = new MemoryStream();
                        stm.Write(lPicture, 0, lPicture.Length);
                        stm.Position = 0;

                        //convert
                        aPicture = new Bitmap(stm);
                    }
                }
            }

            //remove temporary luminaire
            if (lErrorCode == 0)
            {
                lErrorCode = RemoveLuminaireFromPdtCom();
            }

            //return
            return (lErrorCode);
        }

        /// <summary>
        /// Rotation by 0 quadrants is always allowed and needs no repository. Any other value is
        /// put to IData7 on a temporarily sent luminaire, and a failed send or query simply answers
        /// false.
        /// </summary>
        public bool RotateDistributionAllowed(short aN_quadrant)
        {
            bool lAllowed = false;

            //possibe for 2 qadrants?
            if (aN_quadrant == 0)
            {
                lAllowed = true;
            }
            else
            {
                //retrieve luminaire
                int lErrorCode = 0;
                if (GeneralInfo.PdtLumId < 0)
                {
                    lErrorCode = SendLuminaireToPdtCom(false);
                }

                if (GeneralInfo.PdtLumId >= 0 && ivPdtComInstance != null)
                {
                    IData7 lIData7Instance = ivPdtComInstance as IData7;
                    if (lIData7Instance != null)
                    {
                        int lRotatePossible = 0;

                        lErrorCode = lIData7Instance.RotateDistributionAllowed(GeneralInfo.PdtLumId, aN_quadrant, out lRotatePossible);
                        if (lErrorCode == 0 && lRotatePossible > 0)
                        {
                            lAllowed = true;
                        }
                    }
                }
                // The entry is removed only when no error occurred. It is removed even if the
                // luminaire had been sent before this call.
                if (lErrorCode == 0) { lErrorCode = RemoveLuminaireFromPdtCom(); }
            }

            return (lAllowed);
        }

        /// <summary>
        /// Returns false, with the model untouched, when rotation is not allowed. Zero quadrants,
        /// and a model whose plane symmetry is S_VERTICAL, report success without rotating
        /// anything.
        /// </summary>
        public bool RotateDistribution(short aN_quadrant, out int aErrorCode)
        {
            aErrorCode = 0;
            if (!RotateDistributionAllowed(aN_quadrant)) { return (false); }
            if (aN_quadrant == 0) { return (true); }
            // RotateDistributionAllowed has already sent and removed the luminaire, so the id is
            // normally -1 again and the luminaire is sent once more below.
            if (Measurement.SymmetryCodePlanes == (int)ESymmetry.S_VERTICAL) { return (true); }

            bool lRotated = false;

            //retrieve luminaire
            if (GeneralInfo.PdtLumId < 0)
            {
                aErrorCode = SendLuminaireToPdtCom(false);
            }

            if (GeneralInfo.PdtLumId >= 0 && ivPdtComInstance != null)
            {
                IData7 lIData7Instance = ivPdtComInstance as IData7;
                if (lIData7Instance != null)
                {
                    // The repository rotates its own copy. FillLORsPdtCom then reads the rotated
                    // angles, intensities and derived values back into this model.
                    aErrorCode = lIData7Instance.RotateDistribution(GeneralInfo.PdtLumId, aN_quadrant);

                    if (aErrorCode == 0)
                    {
                        //re-fill luminaire
                        aErrorCode = FillLORsPdtCom();

                        // FillLORsPdtCom removes the entry itself on success, so the final removal
                        // below finds id -1 and returns 0.
                        if (aErrorCode == 0)
                        {
                            lRotated = true;
                        }
                    }
                }
            }
            // delete luminaire
            if (aErrorCode == 0) { aErrorCode = RemoveLuminaireFromPdtCom(); }

            return (lRotated);
        }

        public void ForcePreconditionForCLuminaire()
        {
            // Makes both angle lists strictly increasing by removing entries. Each pass scans the
            // whole list and remembers the last index i whose angle is not below angle i+1 minus
            // MAX_LIMIT_FLOAT_MATH_INACCURACY. It then removes angle i together with its intensity
            // row or column. Passes repeat until a scan finds nothing, so at most one entry goes
            // per pass.
            bool lSortedConeAngles = false;
            bool lSortedPlaneAngles = false;
            int i;
            int lAngleIndex = 0;

            int lSizePlaneAngles;
            while (!lSortedConeAngles)
            {
                // The size is read again on every pass because each removal shortens the list by
                // one.
                int lSizeConeAngles = IntensityTable.NrOfConeAngles;
                lSortedConeAngles = true;
                // For example, [0, 30, 20, 40] degrees fails at i=1, so 30 is removed and the next
                // pass sees [0, 20, 40] and stops. An equal pair such as 10, 10 also fails, and
                // the first of the two goes.
                for (i = 0; i < lSizeConeAngles - 1; i++)
                {
                    if (!(IntensityTable.ListConeAngles[i] < IntensityTable.ListConeAngles[i + 1] - Dralevel.CMath.MAX_LIMIT_FLOAT_MATH_INACCURACY))
                    {
                        lSortedConeAngles = false;
                        lAngleIndex = i;
                    }
                }
                if (!lSortedConeAngles)
                {
                    // Removes the cone angle together with its intensity row, so the table keeps
                    // matching the angle count.
                    RemoveConeAngle(lAngleIndex);
                }
            }
            while (!lSortedPlaneAngles)
            {
                lSortedPlaneAngles = true;
                lSizePlaneAngles = IntensityTable.NrOfPlaneAngles;
                for (i = 0; i < lSizePlaneAngles - 1; i++)
                {
                    if (!(IntensityTable.ListPlaneAngles[i] < IntensityTable.ListPlaneAngles[i + 1] - Dralevel.CMath.MAX_LIMIT_FLOAT_MATH_INACCURACY))
                    {
                        lSortedPlaneAngles = false;
                        lAngleIndex = i;
                    }
                }
                if (!lSortedPlaneAngles)
                {
                    // Removes the plane angle together with its intensity column.
                    RemovePlaneAngle(lAngleIndex);
                }
            }
            lSizePlaneAngles = IntensityTable.NrOfPlaneAngles;
            for (i = 0; i < lSizePlaneAngles - 1; i++)
            {
                if (!CheckPlaneAngle(IntensityTable.ListPlaneAngles[i]))
                {
                    lAngleIndex = i;
                }
            } 
        }

        /// <summary>
        /// Rebuilds the cone list and the intensity table one cone shorter, with the row at aAngleIndex
        /// left out. The caller's plane count is unchanged.
        /// </summary>
        private void RemoveConeAngle(int aAngleIndex)
        {
            //copy angles into temporary array
            CAngles lTempAngles = new CAngles(IntensityTable.NrOfConeAngles - 1);
            CIntensityValues lTempValues = new CIntensityValues(IntensityTable.NrOfConeAngles - 1, IntensityTable.NrOfPlaneAngles);

            //copy
            int i, j, k;
            int lSizePlaneAngles = IntensityTable.NrOfPlaneAngles;
            // The sizes are captured before the Copy calls below, because those calls shrink the
            // lists and so change NrOfConeAngles partway through the method.
            int lSizeConeAngles = IntensityTable.NrOfConeAngles;
            k = 0;
            for (i = 0; i < lSizeConeAngles; ++i)
            {
                if (i != aAngleIndex)
                {
                    lTempAngles[k] = IntensityTable.ListConeAngles[i];
                    k++;
                }
            }
            // CAngles.Copy reallocates to the source length, so the existing list object shrinks
            // in place instead of being replaced.
            IntensityTable.ListConeAngles.Copy(lTempAngles);

            k = 0;
            for (i = 0; i < lSizeConeAngles; ++i)
            {
                if (i != aAngleIndex)
                {
                    for (j = 0; j < lSizePlaneAngles; j++)
                    {
                        // k advances only for kept rows, so rows after the removed index move up
                        // by one. Removing index 1 of 4 maps rows 0, 2 and 3 to 0, 1 and 2.
                        lTempValues[k, j] = IntensityTable.ListIntensityValues[i, j];
                    }
                    k++;
                }
            }
            IntensityTable.ListIntensityValues.Copy(lTempValues);
        }

        /// <summary>
        /// Plane counterpart of RemoveConeAngle. Intensities keep their [cone, plane] layout, and
        /// the column at aAngleIndex is left out.
        /// </summary>
        private void RemovePlaneAngle(int aAngleIndex)
        {
            //copy angles into temporary array
            CAngles lTempAngles = new CAngles(IntensityTable.NrOfPlaneAngles - 1);
            CIntensityValues lTempValues = new CIntensityValues(IntensityTable.NrOfConeAngles, IntensityTable.NrOfPlaneAngles - 1);

            //copy
            int i, j, k;
            // As in RemoveConeAngle, both sizes are taken before either Copy changes them.
            int lSizePlaneAngles = IntensityTable.NrOfPlaneAngles;
            int lSizeConeAngles = IntensityTable.NrOfConeAngles;
            k = 0;
            for (i = 0; i < lSizePlaneAngles; ++i)
            {
                if (i != aAngleIndex)
                {
                    lTempAngles[k] = IntensityTable.ListPlaneAngles[i];
                    k++;
                }
            }
            // The plane list shrinks in place through CAngles.Copy, so references to the list
            // object stay valid.
            IntensityTable.ListPlaneAngles.Copy(lTempAngles);

            k = 0;
            for (i = 0; i < lSizePlaneAngles; ++i)
            {
                if (i != aAngleIndex)
                {
                    for (j = 0; j < lSizeConeAngles; j++)
                    {
                        // k advances only for kept planes, so for each cone the columns after the
                        // removed plane move left by one.
                        lTempValues[j, k] = IntensityTable.ListIntensityValues[j, i];
                    }
                    k++;
                }
            }
            IntensityTable.ListIntensityValues.Copy(lTempValues);
        }

        /// <summary>
        /// Returns false when the angle lies outside the range allowed for the measurement system
        /// and plane symmetry. N_SYMM, unlisted symmetry codes and unlisted systems all pass. The
        /// angle is divided by RAD_TO_DEG before each comparison.
        /// </summary>
        private bool CheckPlaneAngle(double aPlaneAngle)
        {
            bool lSucceeded = true;
            switch (Measurement.System)
            {
                case EMeasurementSystem.C_GAMMA:
                    switch (Measurement.SymmetryCodePlanes)
                    {
                        case (int)ESymmetry.N_SYMM:
                            break;
                        case (int)ESymmetry.S_SYMM_0_180:
                            if (aPlaneAngle / Dralevel.CMath.RAD_TO_DEG < (0.0) || aPlaneAngle / Dralevel.CMath.RAD_TO_DEG > (Math.PI))
                            { lSucceeded = false; }
                            break;
                        case (int)ESymmetry.S_SYMM_90_270:
                            if (aPlaneAngle / Dralevel.CMath.RAD_TO_DEG < (Dralevel.CMath.HALF_PI) || aPlaneAngle / Dralevel.CMath.RAD_TO_DEG > (3.0 * Dralevel.CMath.HALF_PI))
                            { lSucceeded = false; }
                            break;
                        case (int)ESymmetry.S_VERTICAL:
                            if (aPlaneAngle / Dralevel.CMath.RAD_TO_DEG != (0.0))
                            { lSucceeded = false; }
                            break;
                        case (int)ESymmetry.S_QUADRANT:
                            if (aPlaneAngle / Dralevel.CMath.RAD_TO_DEG < (0.0) || aPlaneAngle / Dralevel.CMath.RAD_TO_DEG > (2.0 * Math.PI))
                            { lSucceeded = false; }
                            break;
                        case (int)ESymmetry.QN_SYMM:
                            if (aPlaneAngle / Dralevel.CMath.RAD_TO_DEG < (0.0) || aPlaneAngle / Dralevel.CMath.RAD_TO_DEG > (Dralevel.CMath.HALF_PI))
                            { lSucceeded = false; }
                            break;
                    }
                    break;
                case EMeasurementSystem.B_BETA:
                    switch (Measurement.SymmetryCodePlanes)
                    {
                        case (int)ESymmetry.N_SYMM:
                            break;
                        case (int)ESymmetry.S_VERTICAL:
                            if (aPlaneAngle / Dralevel.CMath.RAD_TO_DEG != (0.0))
                            { lSucceeded = false; }
                            break;
                        case (int)ESymmetry.S_SYMM_0_180:
                            if (aPlaneAngle / Dralevel.CMath.RAD_TO_DEG < (0.0) || aPlaneAngle / Dralevel.CMath.RAD_TO_DEG > (Math.PI))
                            { lSucceeded = false; }
                            break;
                        case (int)ESymmetry.S_SYMM_90_270:
                            if (aPlaneAngle / Dralevel.CMath.RAD_TO_DEG < (-Dralevel.CMath.HALF_PI) || aPlaneAngle / Dralevel.CMath.RAD_TO_DEG > (Dralevel.CMath.HALF_PI))
                            { lSucceeded = false; }
                            break;
                        case (int)ESymmetry.S_QUADRANT:
                            if (aPlaneAngle / Dralevel.CMath.RAD_TO_DEG < (-Math.PI) || aPlaneAngle / Dralevel.CMath.RAD_TO_DEG > (Math.PI))
                            { lSucceeded = false; }
                            break;
                        case (int)ESymmetry.QN_SYMM:
                            if (aPlaneAngle / Dralevel.CMath.RAD_TO_DEG < (0.0) || aPlaneAngle / Dralevel.CMath.RAD_TO_DEG > (Dralevel.CMath.HALF_PI))
                            { lSucceeded = false; }
                            break;
                    }
                    break;
            }
            return lSucceeded;
        }

        //check if all attributes are valid
        public EInvalidField IsValid()
        {
            EInvalidField lRetVal = EInvalidField.None;

            // Checks run in the order written, each guarded by lRetVal == 0, so the first check
            // that stores a field decides the result. A fresh luminaire stops here because its
            // flux is -1.
            if (lRetVal == 0 && PhotometricProduct.Flux <= 0) { lRetVal = EInvalidField.LampFlux; }
            if (lRetVal == 0 && PhotometricProduct.NrOfLamps < 1) { lRetVal = EInvalidField.NrOfLamps; }
            if (lRetVal == 0 && Measurement.System != EMeasurementSystem.B_BETA && Measurement.System != EMeasurementSystem.C_GAMMA)
            { lRetVal = EInvalidField.MeasurementSystem; }
            if (lRetVal == 0 && Measurement.LumenBasis <= 0) { lRetVal = EInvalidField.LumenBasis; }
            // Cone symmetry codes must be 3..5 and plane codes 1..5, so the -1 defaults fail.
            if (lRetVal == 0) { if (Measurement.SymmetryCodeCones < 3 || Measurement.SymmetryCodeCones > 5) { lRetVal = EInvalidField.SymmetryCodeCones; } }
            if (lRetVal == 0) { if (Measurement.SymmetryCodePlanes < 1 || Measurement.SymmetryCodePlanes > 5) { lRetVal = EInvalidField.SymmetryCodePlanes; } }
            // Both counts must lie in 1..361.
            if (lRetVal == 0) { if (IntensityTable.NrOfPlaneAngles <= 0 || IntensityTable.NrOfPlaneAngles > 361) { lRetVal = EInvalidField.NrOfPlaneAngles; } }
            if (lRetVal == 0)
            {
                // lX starts at -10, so the first angle only has to exceed -10. Each following
                // angle must be strictly greater than the one before, with no tolerance, so 0,
                // 0.5, 0.5 fails at the third entry.
                double lX = -10;
                for (int i = 0; i < IntensityTable.ListPlaneAngles.Length() && lRetVal == 0; i++)
                {
                    if (lX < IntensityTable.ListPlaneAngles[i])
                    {
                        lX = IntensityTable.ListPlaneAngles[i];
                    }
                    else
                    {
                        lRetVal = EInvalidField.PlaneAngles;
                    }
                }
            }
            if (lRetVal == 0) { if (IntensityTable.NrOfConeAngles <= 0 || IntensityTable.NrOfConeAngles > 361) { lRetVal = EInvalidField.NrOfConeAngles; } }
            if (lRetVal == 0)
            {
                double lX = -10;
                for (int i = 0; i < IntensityTable.ListConeAngles.Length() && lRetVal == 0; i++)
                {
                    if (lX < IntensityTable.ListConeAngles[i])
                    {
                        lX = IntensityTable.ListConeAngles[i];
                    }
                    else
                    {
                        lRetVal = EInvalidField.ConeAngles;
                    }
                }
            }
            // The intensity table must have exactly one row per cone and one column per plane.
            if (lRetVal == 0) { if (IntensityTable.ListIntensityValues.SizePlane != IntensityTable.NrOfPlaneAngles || IntensityTable.ListIntensityValues.SizeCone != IntensityTable.NrOfConeAngles) { lRetVal = EInvalidField.IntensityValues; } }
            if (lRetVal == 0 && !CheckAngle_min180_plus180(Measurement.BAngle * Dralevel.CMath.RAD_TO_DEG)) { lRetVal = EInvalidField.BAngle; }
            // The correction factor must be positive, and the security level must not be negative.
            if (lRetVal == 0 && PhotometricProduct.CorrectionFactor <= 0) { lRetVal = EInvalidField.CorrectionFactor; }
            if (lRetVal == 0 && CommercialInfo.SecurityLevel < 0) { lRetVal = EInvalidField.SecurityLevel; }
            if (lRetVal == 0 && !CheckAngle_min180_plus180(Measurement.TiltAtMeasurement * Dralevel.CMath.RAD_TO_DEG)) { lRetVal = EInvalidField.TiltAtMeasurement; }

            return lRetVal;
        }

        //check if no geo shape is available and optic geo shape is availabe --> fill geo shape from optic shape if possible
        public void SetGeoShapeToOptShapeIfUndef()
        {
            // The default CShape (POINT with all sizes 0 or less) counts as undefined. A shape of
            // another kind, or with any positive size, is kept.
            if ((ivHousing.GeometricalShape.LumShape == ELumShape.POINT)
            && (ivHousing.GeometricalShape.Diameter <= 0)
            && (ivHousing.GeometricalShape.Height   <= 0)
            && (ivHousing.GeometricalShape.Width    <= 0)
            && (ivHousing.GeometricalShape.Length   <= 0))  //housing geometrical shape not defined
            {
                // Values are copied into the housing's own shape, so later edits to the optic
                // shape do not reach the housing.
                ivHousing.GeometricalShape.Copy(ivHousingOptic.OpticalShape);
            }
        }

        //check if double is correct
        private bool CheckDouble(double aDouble, bool aAllowZero)
        {
            // With aAllowZero, 0 passes. In both modes the -1 undefined marker fails, which is how
            // unset values are kept out of the repository.
            if (aAllowZero) { return aDouble >= 0; }
            else { return aDouble > 0; }
        }

        //check if intl is correct
        private bool CheckInt(int aInt, bool aAllowZero)
        {
            // Same rule for integers: CheckInt(-1, true) is false and CheckInt(0, true) is true.
            if (aAllowZero) { return aInt >= 0; }
            else { return aInt > 0; }
        }

        //check if angle is correct
        private bool CheckAngle_min180_plus180(double aAngle)
        {
            // Both ends are included and widened by MAX_LIMIT_FLOAT_MATH_INACCURACY, so exactly
            // -180 and 180 pass.
            return aAngle >= -180 - Dralevel.CMath.MAX_LIMIT_FLOAT_MATH_INACCURACY && aAngle <= 180 + Dralevel.CMath.MAX_LIMIT_FLOAT_MATH_INACCURACY;
        }

        //create lumstatus of first letter
        public static ELumStatus CreateLumStatus(string aStrStatus)
        {
            // Only the first character counts, case-insensitively, so "Released" and "r" both give
            // LUMSTAT_RELEASED. The string must not be empty; an empty one throws
            // IndexOutOfRangeException.
            switch (char.ToLower(aStrStatus[0]))
            {
                case 'f': return ELumStatus.LUMSTAT_FADE_OUT;
                case 'p': return ELumStatus.LUMSTAT_PRELIMINARY;
                case 's': return ELumStatus.LUMSTAT_SPECIAL;
                case 'c': return ELumStatus.LUMSTAT_COMPETITIVE;
                case 'd': return ELumStatus.LUMSTAT_DEVELOPMENT;
                case 'q': return ELumStatus.LUMSTAT_QUALITY_CONTROL;
                case 'r': return ELumStatus.LUMSTAT_RELEASED;
                case 't': return ELumStatus.LUMSTAT_TEMPORARY;
                default: return ELumStatus.LUMSTAT_UNKNOWN;
            }
        }
    }

    #endregion //CLuminaire
}
