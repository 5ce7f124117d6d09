/*
 * Tests the luminaire library through its factory: turning XPHL text into an ILuminaire object
 * model, reporting validation errors, building display names, copying luminaires, and sending them
 * to, reading them back from and removing them from a PdtRepository. Parse passes any XPHL text
 * and data origin to CreateLuminaire, and Parsed asserts that the shared sample is accepted. Most
 * tests start from that one sample and change a single field. The repository tests depend on the
 * order send, fill, remove and on -1 marking an id or value as unset.
 */
using System;
using luminaire;
using PDT_COMLib;
using Xunit;

namespace LuminaireTests
{
    public class LuminaireTests
    {
        /// <summary>
        /// A complete sample that parses cleanly. It has 3 cone angles and 2 planes, so ITABLE
        /// holds 6 values. The error theory searches this text, so each search string must occur in
        /// it, or the replace changes nothing.
        /// </summary>
        const string Xphl = @"<XPHL version=""1.0"">
<LuminaireInfo><LUMINAIRENAME>Test Pendant</LUMINAIRENAME><FAMCOD>F1</FAMCOD></LuminaireInfo>
<Housing><HOUSINGNAME>H1</HOUSINGNAME><GEOTYPE>2</GEOTYPE><GEOL1>0.1</GEOL1><GEOL2>0.3</GEOL2></Housing>
<HousingOptics><OPTTYPE>0</OPTTYPE></HousingOptics>
<PhotometricProduct><LAMP>L1</LAMP><LAFLUX>1000</LAFLUX><NLPS>1</NLPS></PhotometricProduct>
<Measurement><LUBA>1000</LUBA><PTYP>C</PTYP><SYMCON>3</SYMCON><SYMPLANE>1</SYMPLANE><BANGLE>10</BANGLE><DATE>2020-1-5</DATE><STATUS>p</STATUS></Measurement>
<IntensityTable><NCON>3</NCON><NPLA>2</NPLA><CONA>0 45 90</CONA><PLANA>0 180</PLANA><ITABLE>100 80 10 90 70 5</ITABLE></IntensityTable>
<PhotometricPerformance><CIECODE>40 70 90 100 65</CIECODE><VBA0>30</VBA0></PhotometricPerformance>
</XPHL>";

        static readonly ILuminaireFactory Factory = new CLuminaireFactory();

        /// <summary>
        /// The out value is cleared first because CreateLuminaire takes it by ref. The origin
        /// defaults to FILE, which the data below shows requires the name fields.
        /// </summary>
        static ELumErrors Parse(string aXphl, object aPdt, out ILuminaire aLum, EDataOrigin aOrigin = EDataOrigin.FILE)
        {
            aLum = null;
            return Factory.CreateLuminaire(aPdt, ELuminaireInputType.XPHL, aOrigin, aXphl, ref aLum);
        }

        /// <summary>
        /// Fails the test at once if the sample stops parsing, so later assertions never run on a
        /// half-filled luminaire.
        /// </summary>
        static ILuminaire Parsed(object aPdt)
        {
            ILuminaire lLum;
            Assert.Equal(ELumErrors.CORRECT, Parse(Xphl, aPdt, out lLum));
            return lLum;
        }

        [Fact]
        public void CreateLuminaire_GivesEmptyLuminaireWithDefaults()
        {
            ILuminaire lLum = null;
            // The overload without XPHL gives an unfilled luminaire: -1 marks the id and the flux
            // as unset, and the intensity table starts with one cone angle.
            Assert.Equal(ELumErrors.CORRECT, Factory.CreateLuminaire(null, ref lLum));
            Assert.Equal(-1, lLum.GeneralInfo.PdtLumId);
            Assert.Equal(ELumShape.POINT, lLum.Housing.GeometricalShape.LumShape);
            Assert.Equal(1, lLum.IntensityTable.NrOfConeAngles);
            Assert.False(lLum.PhotometricPerformance.CIECode.Defined());
            Assert.Equal(-1, lLum.PhotometricProduct.Flux);
        }

        [Fact]
        public void CreateLuminaire_Xphl_FillsObjectModel()
        {
            ILuminaire lLum = Parsed(null);
            Assert.Equal("Test Pendant", lLum.GeneralInfo.ReferenceName);
            // GEOTYPE 2 gives a cylinder whose diameter is GEOL2 (0.3), and OPTTYPE 0 gives an
            // unknown optical shape.
            Assert.Equal(ELumShape.CYLINDER, lLum.Housing.GeometricalShape.LumShape);
            Assert.Equal(0.3, lLum.Housing.GeometricalShape.Diameter, 5);
            Assert.Equal(ELumShape.UNKNOWN_SHAPE, lLum.HousingOptic.OpticalShape.LumShape);
            // angles in radians, intensities given plane by plane, CIE code in percent
            Assert.Equal(Math.PI / 2, lLum.IntensityTable.ListConeAngles[2], 10);
            Assert.Equal(Math.PI, lLum.IntensityTable.ListPlaneAngles[1], 10);
            // ListIntensityValues is indexed [cone, plane]. ITABLE 100 80 10 90 70 5 fills plane 0
            // with 100 80 10 and plane 1 with 90 70 5, so [2,1] is 5 and [0,1] is 90.
            Assert.Equal(5, lLum.IntensityTable.ListIntensityValues[2, 1]);
            Assert.Equal(90, lLum.IntensityTable.ListIntensityValues[0, 1]);
            // The fifth CIE value, 65, reads back as 0.65, and BANGLE 10 degrees becomes 10·π/180
            // radians.
            Assert.Equal(0.65, lLum.PhotometricPerformance.CIECode[4], 5);
            Assert.Equal(10 * Math.PI / 180, lLum.Measurement.BAngle, 10);
            Assert.Equal("2020-01-05", lLum.Measurement.Date);
            // STATUS p maps to the preliminary status.
            Assert.Equal(ELumStatus.LUMSTAT_PRELIMINARY, lLum.Measurement.Status);
        }

        /// <summary>
        /// Each row breaks the sample in one place and expects one exact code. A blank HOUSINGNAME
        /// counts as missing, OPTTYPE 3 requires optical lengths, cone angles must rise, and plane
        /// angles must not repeat. Non-integer NLPS text and malformed XML without &lt;/XPHL&gt;
        /// give UNKNOWN_ERROR rather than a specific code.
        /// </summary>
        [Theory]
        [InlineData(@"version=""1.0""", @"version=""2.0""", ELumErrors.VERSION_NOT_ACCEPTED)]
        [InlineData("<LUMINAIRENAME>Test Pendant</LUMINAIRENAME>", "", ELumErrors.LUMINAIRENAME_NOT_PRESENT)]
        [InlineData("<FAMCOD>F1</FAMCOD>", "", ELumErrors.FAMCOD_NOT_PRESENT)]
        [InlineData("<HOUSINGNAME>H1</HOUSINGNAME>", "<HOUSINGNAME> </HOUSINGNAME>", ELumErrors.HOUSINGNAME_NOT_PRESENT)]
        [InlineData("<GEOTYPE>2", "<GEOTYPE>4", ELumErrors.GEOTYPE_WRONG)]
        [InlineData("<GEOL2>0.3</GEOL2>", "", ELumErrors.GEOL_NOT_PRESENT)]
        [InlineData("<GEOL1>0.1", "<GEOL1>-0.1", ELumErrors.GEOL_WRONG)]
        [InlineData("<OPTTYPE>0</OPTTYPE>", "", ELumErrors.OPTTYPE_NOT_PRESENT)]
        [InlineData("<OPTTYPE>0", "<OPTTYPE>3", ELumErrors.OPTL_NOT_PRESENT)]
        [InlineData("<LAFLUX>1000</LAFLUX>", "", ELumErrors.LAFLUX_NOT_PRESENT)]
        [InlineData("<NLPS>1", "<NLPS>0", ELumErrors.NLPS_WRONG)]
        [InlineData("<PTYP>C", "<PTYP>A", ELumErrors.PTYP_WRONG)]
        [InlineData("<SYMCON>3", "<SYMCON>6", ELumErrors.SYMCON_WRONG)]
        [InlineData("<SYMPLANE>1", "<SYMPLANE>0", ELumErrors.SYMPLANE_WRONG)]
        [InlineData("<BANGLE>10", "<BANGLE>181", ELumErrors.BANGLE_WRONG)]
        [InlineData("<NCON>3", "<NCON>362", ELumErrors.NCON_WRONG)]
        [InlineData("<CONA>0 45 90", "<CONA>0 45", ELumErrors.CONA_NOT_EQUAL_TO_NCON)]
        [InlineData("<CONA>0 45 90", "<CONA>0 90 45", ELumErrors.CONA_WRONG)]
        [InlineData("<PLANA>0 180", "<PLANA>0 0", ELumErrors.PLANA_WRONG)]
        [InlineData("70 5</ITABLE>", "70</ITABLE>", ELumErrors.NO_ELEMENTS_ITABLE_INCORRECT)]
        [InlineData("70 5</ITABLE>", "70 -5</ITABLE>", ELumErrors.ITABLE_WRONG)]
        [InlineData("40 70 90 100 65", "40 70 90 100", ELumErrors.CIECODE_NO_WRONG)]
        [InlineData("40 70 90 100 65", "40 -70 90 100 65", ELumErrors.CIECODE_WRONG)]
        [InlineData("<VBA0>30", "<VBA0>91", ELumErrors.VBA0_WRONG)]
        [InlineData("<NLPS>1", "<NLPS>1.0", ELumErrors.UNKNOWN_ERROR)]
        [InlineData("</XPHL>", "", ELumErrors.UNKNOWN_ERROR)]
        public void CreateLuminaire_Xphl_ReportsFirstError(string aFind, string aReplace, ELumErrors aExpected)
        {
            ILuminaire lLum;
            Assert.Equal(aExpected, Parse(Xphl.Replace(aFind, aReplace), null, out lLum));
            // A luminaire object is handed back even when parsing fails.
            Assert.NotNull(lLum);
        }

        /// <summary>
        /// The origin decides whether the name fields are required. Each removed name is refused
        /// for the FILE or PDT_COM origin given in its row and accepted for direct measured data.
        /// </summary>
        [Theory]
        [InlineData("<FAMCOD>F1</FAMCOD>", EDataOrigin.FILE, ELumErrors.FAMCOD_NOT_PRESENT)]
        [InlineData("<FAMCOD>F1</FAMCOD>", EDataOrigin.ORIGIN_DIRECT_MEASURED_DATA, ELumErrors.CORRECT)]
        [InlineData("<HOUSINGNAME>H1</HOUSINGNAME>", EDataOrigin.PDT_COM, ELumErrors.HOUSINGNAME_NOT_PRESENT)]
        [InlineData("<HOUSINGNAME>H1</HOUSINGNAME>", EDataOrigin.ORIGIN_DIRECT_MEASURED_DATA, ELumErrors.CORRECT)]
        [InlineData("<LAMP>L1</LAMP>", EDataOrigin.FILE, ELumErrors.LAMP_NOT_PRESENT)]
        [InlineData("<LAMP>L1</LAMP>", EDataOrigin.ORIGIN_DIRECT_MEASURED_DATA, ELumErrors.CORRECT)]
        public void CreateLuminaire_Xphl_NamesOptionalForDirectMeasuredData(string aRemove, EDataOrigin aOrigin, ELumErrors aExpected)
        {
            ILuminaire lLum;
            Assert.Equal(aExpected, Parse(Xphl.Replace(aRemove, ""), null, out lLum, aOrigin));
        }

        /// <summary>
        /// The housing name loses its /A2 part, and the lamp part is built as count x lamp/colour
        /// (2xTL5-24W/840), followed by gear and optic. Row three shows the family left out when
        /// the housing name already begins with it written without the space.
        /// </summary>
        [Theory]
        [InlineData("Demo Pendant", "DMP120/A2 Wide", true, "Demo Pendant DMP120 Wide 2xTL5-24W/840 HFP Opal")]
        [InlineData("Demo Pendant", "DMP120/A2 Wide", false, "DMP120 Wide 2xTL5-24W/840 HFP Opal")]
        [InlineData("Demo Pendant", "DemoPendant 120", true, "DemoPendant 120 2xTL5-24W/840 HFP Opal")]
        public void CreateLuminaireReferenceName_BuildsDisplayName(string aFamily, string aHousing, bool aWithFamily, string aExpected)
        {
            Assert.Equal(aExpected, Factory.CreateLuminaireReferenceName(aFamily, aHousing, 2, "TL5-24W", "840", "HFP", "Opal", aWithFamily));
        }

        [Fact]
        public void CreateLuminaireReferenceName_CutsAt60Characters()
        {
            // The N/A colour is dropped together with its slash, and empty gear and optic add
            // nothing. With the family the name would be 61 characters, one over the limit, and
            // the expected result has no family.
            string lName = Factory.CreateLuminaireReferenceName("Family", "A very long housing name for a wide corridor", 4, "TL5-54W", "N/A", "", "", true);
            Assert.Equal("A very long housing name for a wide corridor 4xTL5-54W", lName);
            // A 70-character housing name is only checked to come out at 60 characters or fewer.
            Assert.True(Factory.CreateLuminaireReferenceName("", new string('H', 70), 1, "L", "", "", "", true).Length <= 60);
        }

        [Fact]
        public void Copy_IsDeepAndNotRegistered()
        {
            PdtRepository lPdt = new PdtRepository();
            ILuminaire lSource = Parsed(lPdt);
            // The source is sent first so that it holds a repository id. The copy must not inherit
            // that id, must share no arrays or shapes with the source, and keeps the repository
            // link.
            Assert.Equal(0, lSource.SendLuminaireToPdtCom(false));
            ILuminaire lCopy = null;
            Factory.CreateLuminaire(null, ref lCopy);
            lCopy.Copy(lSource);

            Assert.Equal(-1, lCopy.GeneralInfo.PdtLumId);
            Assert.Equal(lSource.GeneralInfo.ReferenceName, lCopy.GeneralInfo.ReferenceName);
            Assert.Equal(5, lCopy.IntensityTable.ListIntensityValues[2, 1]);
            lCopy.IntensityTable.ListIntensityValues[2, 1] = 7;
            lCopy.IntensityTable.ListConeAngles[0] = 0.5;
            lCopy.Housing.GeometricalShape.Diameter = 9;
            lCopy.PhotometricPerformance.CIECode[4] = 0.1;
            Assert.Equal(5, lSource.IntensityTable.ListIntensityValues[2, 1]);
            // The sample's first cone angle is 0 radians, so 0 here shows the copy's 0.5 did not
            // reach the source.
            Assert.Equal(0, lSource.IntensityTable.ListConeAngles[0]);
            Assert.Equal(0.3, lSource.Housing.GeometricalShape.Diameter, 5);
            Assert.Equal(0.65, lSource.PhotometricPerformance.CIECode[4], 5);
            // the copy shares the repository and can be sent itself
            Assert.Equal(0, lCopy.SendLuminaireToPdtCom(false));
            Assert.Equal(2, lPdt.Count);
        }

        [Fact]
        public void SendFillRemove_RoundTripThroughRepository()
        {
            PdtRepository lPdt = new PdtRepository();
            ILuminaire lLum = Parsed(lPdt);

            Assert.Equal(0, lLum.SendLuminaireToPdtCom(false));
            // A sent luminaire gets a non-negative id; removing it resets the id to -1 and empties
            // the repository.
            Assert.True(lLum.GeneralInfo.PdtLumId >= 0);
            Assert.Equal(1, lPdt.Count);
            Assert.Equal(0, lLum.RemoveLuminaireFromPdtCom());
            Assert.Equal(-1, lLum.GeneralInfo.PdtLumId);
            Assert.Equal(0, lPdt.Count);

            // FillLORs sends, reads the repository's values back and removes the entry again
            Assert.Equal(0, lLum.FillLORsPdtCom());
            Assert.Equal(-1, lLum.GeneralInfo.PdtLumId);
            Assert.Equal(0, lPdt.Count);
            Assert.Equal(3, lLum.IntensityTable.NrOfConeAngles);
            Assert.Equal(Math.PI / 2, lLum.IntensityTable.ListConeAngles[2], 10);
            Assert.Equal(Math.PI, lLum.IntensityTable.ListPlaneAngles[1], 10);
            Assert.Equal(5, lLum.IntensityTable.ListIntensityValues[2, 1]);
            Assert.Equal(90, lLum.IntensityTable.ListIntensityValues[0, 1]);
            Assert.Equal(0.65, lLum.PhotometricPerformance.CIECode[4], 5);
            // VBA0 30 degrees comes back as 30·π/180 radians and LUBA as the lumen basis, even
            // though the luminaire had been removed before FillLORs ran.
            Assert.Equal(30 * Math.PI / 180, lLum.PhotometricPerformance.VisualBeamAngle0, 5);
            Assert.Equal(1000, lLum.Measurement.LumenBasis);
            // values never sent come back undefined
            Assert.Equal(-1, lLum.PhotometricPerformance.KFactor);
            Assert.Equal(-1, lLum.PhotometricPerformance.SpacingHeightRatioCross);
        }

        [Fact]
        public void FillLORs_UndefinedPartStaysUndefined()
        {
            ILuminaire lLum = Parsed(new PdtRepository());
            lLum.PhotometricPerformance.CIECode[0] = 0;   // not sent, so the repository has no value
            Assert.Equal(0, lLum.FillLORsPdtCom());
            Assert.Equal(-1, lLum.PhotometricPerformance.CIECode[0]);
            // The other parts keep their values: CIECODE 70 comes back as 0.7.
            Assert.Equal(0.7, lLum.PhotometricPerformance.CIECode[1], 5);
        }

        [Fact]
        public void FillLORs_UndefinedConeListStillReadsTheRest()
        {
            PdtRepository lPdt = new PdtRepository();
            ILuminaire lLum = Parsed(lPdt);
            Assert.Equal(0, lLum.SendLuminaireToPdtCom(false));
            lPdt.SetListConeAngles(lLum.GeneralInfo.PdtLumId, null);   // the repository now reports no cone list
            // FillLORs still returns 0 and fills the plane angles and CIE code.
            Assert.Equal(0, lLum.FillLORsPdtCom());
            Assert.Equal(Math.PI, lLum.IntensityTable.ListPlaneAngles[1], 10);
            Assert.Equal(0.65, lLum.PhotometricPerformance.CIECode[4], 5);
        }

        [Fact]
        public void RemoveLuminaire_UnknownIdKeepsIdAndReportsError()
        {
            ILuminaire lLum = Parsed(new PdtRepository());
            // The repository is empty, so 42 is unknown to it. The failed removal returns the
            // repository's error code as an int and leaves the id unchanged.
            lLum.GeneralInfo.PdtLumId = 42;
            Assert.Equal((int)EPdtErrors.COM_ERR_UNKNOWN_ID, lLum.RemoveLuminaireFromPdtCom());
            Assert.Equal(42, lLum.GeneralInfo.PdtLumId);
        }

        [Fact]
        public void SendLuminaire_WithoutRepositoryDoesNothing()
        {
            ILuminaire lLum = Parsed(null);
            // With no repository, sending and FillLORs both return 0 without assigning an id or
            // changing values.
            Assert.Equal(0, lLum.SendLuminaireToPdtCom(true));
            Assert.Equal(-1, lLum.GeneralInfo.PdtLumId);
            Assert.Equal(0, lLum.FillLORsPdtCom());
            Assert.Equal(0.65, lLum.PhotometricPerformance.CIECode[4], 5);
        }
    }
}
