// Stands in for PDT_COMLib, the interop library of the external photometric repository (a COM
// component): only the interfaces, members and enums that 002_luminaire calls.
namespace PDT_COMLib
{
    public enum OutputCorrection { eTransformedValues }
    public enum GraphicTargetTypes { GRAPHIC_TARGET_TYPE_METAFILE }
    public enum EPictureTypes { PICTUEW_TYPE_JPEG }
    public enum DirectionFlag { eSourceDir }
    public enum eLuminaireFileParameter { ROTATION_EXPORT_INDEX }
    public enum ESymmetry { N_SYMM = 1, S_VERTICAL, S_SYMM_0_180, S_SYMM_90_270, S_QUADRANT, QN_SYMM }
    public enum ECieCode { eLORLamp = 4 }

    public interface IData5
    {
        int SetPicturePath(int id, string path);
        int SetModelM3DPath(int id, string path);
    }

    public interface IData7
    {
        int RemoveLuminaire(int id);
        int SetModel3D(int id, ref object data);
        int SetCorrectedValues(int id, int templateId, int correction);
        int RotateDistributionAllowed(int id, int nQuadrant, out int possible);
        int RotateDistribution(int id, int nQuadrant);
    }

    public interface IData8
    {
        int AddLuminaire(out object id);
        int SetBallastName(int id, string value);
        int SetBAngle(int id, double value);
        int SetBrandCode(int id, string value);
        int SetCIECode(int id, int index, float value);
        int SetCorrectionFactor(int id, float value);
        int SetFamilyCode(int id, string value);
        int SetGeometricalType(int id, int value);
        int SetGeol1(int id, float value);
        int SetGeol2(int id, float value);
        int SetGeol3(int id, float value);
        int SetHousingName(int id, string value);
        int SetKFactor(int id, int value);
        int SetLampColorCode(int id, string value);
        int SetLampFlux(int id, float value);
        int SetLampName(int id, string value);
        int SetLumenBasis(int id, float value);
        int SetLuminaireCategoryName(int id, string value);
        int SetLuminaireName(int id, string value);
        int SetLuminaireWattage(int id, float value);
        int SetMeasurementCode(int id, string value);
        int SetMeasurementDate(int id, string value);
        int SetMeasurementStatus(int id, string value);
        int SetMeasuringSystem(int id, byte value);
        int SetNrOfLamps(int id, int value);
        int SetOpticalType(int id, int value);
        int SetOpticName(int id, string value);
        int SetOptl1(int id, float value);
        int SetOptl2(int id, float value);
        int SetOptl3(int id, float value);
        int SetPicture(int id, ref object data, int type);
        int SetRecessedDepth(int id, float value);
        int SetSpacingHeightRatioC(int id, float value);
        int SetSpacingHeightRatioL(int id, float value);
        int SetSurface76(int id, float value);
        int SetSurface85(int id, float value);
        int SetTemplateCode(int id, string value);
        int SetTiltAtMeasurement(int id, double value);
        int SetUteClassification(int id, string value);
        int SetVisualBeamAngle0(int id, float value);
        int SetVisualBeamAngle180(int id, float value);
        int SetNumberOfConeAngles(int id, int value);
        int SetNumberOfPlaneAngles(int id, int value);
        int SetSymmetryCodeCones(int id, int value);
        int SetSymmetryCodePlanes(int id, int value);
        int SetListConeAngles(int id, string value);
        int SetListPlaneAngles(int id, string value);
        int SetListIntensityValues(int id, string value);
        int SetBallastCode(int id, string value);
        int SetFamilyName(int id, string value);
        int SetBrandName(int id, string value);
        int SetPhotometricProductID(int id, int value);
        int SetNrOfColourTemperature(int id, int value);
        int AddLampColourTemperature(int id, int temperature, float correctionPower, float correctionPhi);
        int SetLuminaireVoltage(int id, float value);
        int SetOriginCountry(int id, string value);
        int SetMainApplAreaName(int id, string value);
        int SetFullDescription(int id, string value);
        int SetMarketGroup(int id, string value);
        int SetLuminaireCategoryCode(int id, string value);
        int SetMainApplAreaCode(int id, string value);
        int SetPFC(int id, string value);
        int SetShortDescription(int id, string value);
        int SetLampCategoryCode(int id, string value);
        int SetLampCategoryName(int id, string value);
        int SetLampType(int id, string value);
        int SetMarketGroupCode(int id, short value);
    }

    public interface IExport4
    {
        int SymmetryCodePlanes(int id, out int value);
        int SymmetryCodeCones(int id, out int value);
        int LumenBasis(int id, out float value);
        int NumberOfConeAngles(int id, out int value);
        int NumberOfPlaneAngles(int id, out int value);
        int ListConeAngles(int id, out object value);
        int ListPlaneAngles(int id, out object value);
        int ListIntensityValues(int id, out object value);
        int SpacingHeightRatioC(int id, out float value, int direction);
        int SpacingHeightRatioL(int id, out float value, int direction);
        int CIECode(int id, int index, out float value);
        int VisualBeamAngle0(int id, out float value, int direction);
        int VisualBeamAngle180(int id, out float value, int direction);
        int KFactor(int id, out int value, int direction);
        int UTE71121Distribution(int id, out string value, int direction);
        int SetIESVersion(int id, int version);
        int SetLuminaireFileParameter(int id, int parameter, object value);
        int GetLuminaireFileData(int id, int format, out string data);
        int GetLuminaireULDData(int id, out object data);
    }

    public interface IOutput3
    {
        int SetMaxOutputWidth(int width);
        int SetMaxOutputHeight(int height);
        int SetShowFrame(int id, int templateId, int show);
        int SetShowTitle(int id, int templateId, int show);
        int SetOutputType(int type);
        int BitmapData(int id, int templateId, out object data);
    }
}
