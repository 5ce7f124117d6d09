// Stands in for the photometric repository COM component that PDT_COMLib reaches: a plain
// in-memory store. Each setter keeps its value under the luminaire id and the IExport4 getters
// hand back what was stored. It renders nothing, so files, diagrams and rotations answer with an
// error code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace PDT_COMLib
{
    public class PdtRepository : IData5, IData7, IData8, IExport4, IOutput3
    {
        //error numbers of the repository
        public const int COM_ERR_OK = 0;
        public const int COM_ERR_UNKNOWN_ID = 1;
        public const int COM_ERR_DRAW_FAILED = 40;
        public const int COM_ERR_ROTATION_NOT_POSSIBLE = 79;
        public const int COM_ERR_ULD_CREATION_NOT_POSSIBLE = 80;
        public const int COM_ERR_NOT_ALLOWED = 88;
        public const int COM_ERR_NOT_DEFINED = 92;

        private Dictionary<int, Dictionary<string, object>> ivLuminaires = new Dictionary<int, Dictionary<string, object>>();
        private int ivLastId = 0;

        //number of registered luminaires
        public int Count
        {
            get { return ivLuminaires.Count; }
        }

        private int Set(int aId, object aValue, [CallerMemberName] string aName = "")
        {
            Dictionary<string, object> lValues;
            if (!ivLuminaires.TryGetValue(aId, out lValues)) { return COM_ERR_UNKNOWN_ID; }
            lValues[aName] = aValue;
            return COM_ERR_OK;
        }

        private int Get<T>(int aId, string aName, out T aValue)
        {
            Dictionary<string, object> lValues;
            object lValue = null;
            aValue = default(T);
            if (!ivLuminaires.TryGetValue(aId, out lValues)) { return COM_ERR_UNKNOWN_ID; }
            if (!lValues.TryGetValue(aName, out lValue) || lValue == null) { return COM_ERR_NOT_DEFINED; }
            aValue = (T)lValue;
            return COM_ERR_OK;
        }

        //lists are stored as sent: values separated by blanks
        private int GetList(int aId, string aName, out object aValue)
        {
            string lText;
            int lErrorCode = Get(aId, aName, out lText);
            aValue = null;
            if (lErrorCode == COM_ERR_OK)
            {
                aValue = Array.ConvertAll(lText.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries),
                                          s => double.Parse(s, CultureInfo.InvariantCulture));
            }
            return lErrorCode;
        }

        //IData8
        public int AddLuminaire(out object id)
        {
            ivLuminaires[++ivLastId] = new Dictionary<string, object>();
            id = ivLastId;
            return COM_ERR_OK;
        }
        public int SetBallastName(int id, string value) { return Set(id, value); }
        public int SetBAngle(int id, double value) { return Set(id, value); }
        public int SetBrandCode(int id, string value) { return Set(id, value); }
        public int SetCIECode(int id, int index, float value) { return Set(id, value, "SetCIECode" + index); }
        public int SetCorrectionFactor(int id, float value) { return Set(id, value); }
        public int SetFamilyCode(int id, string value) { return Set(id, value); }
        public int SetGeometricalType(int id, int value) { return Set(id, value); }
        public int SetGeol1(int id, float value) { return Set(id, value); }
        public int SetGeol2(int id, float value) { return Set(id, value); }
        public int SetGeol3(int id, float value) { return Set(id, value); }
        public int SetHousingName(int id, string value) { return Set(id, value); }
        public int SetKFactor(int id, int value) { return Set(id, value); }
        public int SetLampColorCode(int id, string value) { return Set(id, value); }
        public int SetLampFlux(int id, float value) { return Set(id, value); }
        public int SetLampName(int id, string value) { return Set(id, value); }
        public int SetLumenBasis(int id, float value) { return Set(id, value); }
        public int SetLuminaireCategoryName(int id, string value) { return Set(id, value); }
        public int SetLuminaireName(int id, string value) { return Set(id, value); }
        public int SetLuminaireWattage(int id, float value) { return Set(id, value); }
        public int SetMeasurementCode(int id, string value) { return Set(id, value); }
        public int SetMeasurementDate(int id, string value) { return Set(id, value); }
        public int SetMeasurementStatus(int id, string value) { return Set(id, value); }
        public int SetMeasuringSystem(int id, byte value) { return Set(id, value); }
        public int SetNrOfLamps(int id, int value) { return Set(id, value); }
        public int SetOpticalType(int id, int value) { return Set(id, value); }
        public int SetOpticName(int id, string value) { return Set(id, value); }
        public int SetOptl1(int id, float value) { return Set(id, value); }
        public int SetOptl2(int id, float value) { return Set(id, value); }
        public int SetOptl3(int id, float value) { return Set(id, value); }
        public int SetPicture(int id, ref object data, int type) { return Set(id, data); }
        public int SetRecessedDepth(int id, float value) { return Set(id, value); }
        public int SetSpacingHeightRatioC(int id, float value) { return Set(id, value); }
        public int SetSpacingHeightRatioL(int id, float value) { return Set(id, value); }
        public int SetSurface76(int id, float value) { return Set(id, value); }
        public int SetSurface85(int id, float value) { return Set(id, value); }
        public int SetTemplateCode(int id, string value) { return Set(id, value); }
        public int SetTiltAtMeasurement(int id, double value) { return Set(id, value); }
        public int SetUteClassification(int id, string value) { return Set(id, value); }
        public int SetVisualBeamAngle0(int id, float value) { return Set(id, value); }
        public int SetVisualBeamAngle180(int id, float value) { return Set(id, value); }
        public int SetNumberOfConeAngles(int id, int value) { return Set(id, value); }
        public int SetNumberOfPlaneAngles(int id, int value) { return Set(id, value); }
        public int SetSymmetryCodeCones(int id, int value) { return Set(id, value); }
        public int SetSymmetryCodePlanes(int id, int value) { return Set(id, value); }
        public int SetListConeAngles(int id, string value) { return Set(id, value); }
        public int SetListPlaneAngles(int id, string value) { return Set(id, value); }
        public int SetListIntensityValues(int id, string value) { return Set(id, value); }
        public int SetBallastCode(int id, string value) { return Set(id, value); }
        public int SetFamilyName(int id, string value) { return Set(id, value); }
        public int SetBrandName(int id, string value) { return Set(id, value); }
        public int SetPhotometricProductID(int id, int value) { return Set(id, value); }
        public int SetNrOfColourTemperature(int id, int value) { return Set(id, value); }
        public int AddLampColourTemperature(int id, int temperature, float correctionPower, float correctionPhi)
        { return Set(id, new float[] { correctionPower, correctionPhi }, "AddLampColourTemperature" + temperature); }
        public int SetLuminaireVoltage(int id, float value) { return Set(id, value); }
        public int SetOriginCountry(int id, string value) { return Set(id, value); }
        public int SetMainApplAreaName(int id, string value) { return Set(id, value); }
        public int SetFullDescription(int id, string value) { return Set(id, value); }
        public int SetMarketGroup(int id, string value) { return Set(id, value); }
        public int SetLuminaireCategoryCode(int id, string value) { return Set(id, value); }
        public int SetMainApplAreaCode(int id, string value) { return Set(id, value); }
        public int SetPFC(int id, string value) { return Set(id, value); }
        public int SetShortDescription(int id, string value) { return Set(id, value); }
        public int SetLampCategoryCode(int id, string value) { return Set(id, value); }
        public int SetLampCategoryName(int id, string value) { return Set(id, value); }
        public int SetLampType(int id, string value) { return Set(id, value); }
        public int SetMarketGroupCode(int id, short value) { return Set(id, value); }

        //IData7
        public int RemoveLuminaire(int id) { return ivLuminaires.Remove(id) ? COM_ERR_OK : COM_ERR_UNKNOWN_ID; }
        public int SetModel3D(int id, ref object data) { return Set(id, data); }
        public int SetCorrectedValues(int id, int templateId, int correction) { return Set(id, correction); }
        public int RotateDistributionAllowed(int id, int nQuadrant, out int possible) { possible = 0; return COM_ERR_ROTATION_NOT_POSSIBLE; }
        public int RotateDistribution(int id, int nQuadrant) { return COM_ERR_ROTATION_NOT_POSSIBLE; }

        //IData5
        public int SetPicturePath(int id, string path) { return Set(id, path); }
        public int SetModelM3DPath(int id, string path) { return Set(id, path); }

        //IExport4
        public int SymmetryCodePlanes(int id, out int value) { return Get(id, "SetSymmetryCodePlanes", out value); }
        public int SymmetryCodeCones(int id, out int value) { return Get(id, "SetSymmetryCodeCones", out value); }
        public int LumenBasis(int id, out float value) { return Get(id, "SetLumenBasis", out value); }
        public int NumberOfConeAngles(int id, out int value) { return Get(id, "SetNumberOfConeAngles", out value); }
        public int NumberOfPlaneAngles(int id, out int value) { return Get(id, "SetNumberOfPlaneAngles", out value); }
        public int ListConeAngles(int id, out object value) { return GetList(id, "SetListConeAngles", out value); }
        public int ListPlaneAngles(int id, out object value) { return GetList(id, "SetListPlaneAngles", out value); }
        public int ListIntensityValues(int id, out object value)
        {
            //sent plane by plane, handed back as [cone, plane]
            int lNrOfCones = 0;
            int lErrorCode = Get(id, "SetNumberOfConeAngles", out lNrOfCones);
            if (lErrorCode == COM_ERR_OK) { lErrorCode = GetList(id, "SetListIntensityValues", out value); }
            else { value = null; }
            if (lErrorCode == COM_ERR_OK)
            {
                double[] lList = (double[])value;
                double[,] lTable = new double[lNrOfCones, lList.Length / lNrOfCones];
                for (int i = 0; i < lList.Length; i++) { lTable[i % lNrOfCones, i / lNrOfCones] = lList[i]; }
                value = lTable;
            }
            return lErrorCode;
        }
        public int SpacingHeightRatioC(int id, out float value, int direction) { return Get(id, "SetSpacingHeightRatioC", out value); }
        public int SpacingHeightRatioL(int id, out float value, int direction) { return Get(id, "SetSpacingHeightRatioL", out value); }
        public int CIECode(int id, int index, out float value) { return Get(id, "SetCIECode" + index, out value); }
        public int VisualBeamAngle0(int id, out float value, int direction) { return Get(id, "SetVisualBeamAngle0", out value); }
        public int VisualBeamAngle180(int id, out float value, int direction) { return Get(id, "SetVisualBeamAngle180", out value); }
        public int KFactor(int id, out int value, int direction) { return Get(id, "SetKFactor", out value); }
        public int UTE71121Distribution(int id, out string value, int direction) { return Get(id, "SetUteClassification", out value); }
        public int SetIESVersion(int id, int version) { return Set(id, version); }
        public int SetLuminaireFileParameter(int id, int parameter, object value) { return Set(id, value, "SetLuminaireFileParameter" + parameter); }
        public int GetLuminaireFileData(int id, int format, out string data) { data = null; return COM_ERR_NOT_ALLOWED; }
        public int GetLuminaireULDData(int id, out object data) { data = null; return COM_ERR_ULD_CREATION_NOT_POSSIBLE; }

        //IOutput3
        public int SetMaxOutputWidth(int width) { return COM_ERR_OK; }
        public int SetMaxOutputHeight(int height) { return COM_ERR_OK; }
        public int SetShowFrame(int id, int templateId, int show) { return Set(id, show); }
        public int SetShowTitle(int id, int templateId, int show) { return Set(id, show); }
        public int SetOutputType(int type) { return COM_ERR_OK; }
        public int BitmapData(int id, int templateId, out object data) { data = null; return COM_ERR_DRAW_FAILED; }
    }
}
