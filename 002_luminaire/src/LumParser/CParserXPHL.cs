/*
 * Reads an XPHL XML text into an ILuminaire, one section at a time, and checks each value as it
 * goes. Parse loads the text into an XPathDocument, checks the root version attribute, then calls
 * the section parsers in a fixed order. Each parser returns an ELumErrors code, and the chain
 * stops at the first code that is not CORRECT, so later sections are left unset. Values are read
 * through GetNodeValue and GetAttributeValue, which return an empty string for a missing node, so
 * an empty string means "absent" throughout. Numbers are parsed with the ivCulture field, which
 * Parse sets first, so the private parsers rely on Parse having run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using System.Drawing;
using System.Drawing.Imaging;


namespace luminaire.LumParser
{
	/// <summary>
	/// Fills an ILuminaire from XPHL XML. aLum is changed in place, so after a failure it keeps
	/// whatever the sections before the failing one wrote.
	/// </summary>
	class CParserXPHL : CParser
	{

		/// <summary>
		/// Culture for every numeric parse in this class, with '.' as the decimal separator. It is
		/// created in Parse, so the private parse methods must only run after Parse has set it.
		/// </summary>
		private CultureInfo ivCulture;

		/// <summary>
		/// The data origin relaxes some checks. With ORIGIN_DIRECT_MEASURED_DATA, an empty FAMCOD,
		/// HOUSINGNAME or LAMP is accepted and stored as an empty string instead of raising a
		/// *_NOT_PRESENT error.
		/// </summary>
		public CParserXPHL(EDataOrigin aDataOrigin)
		{
			ivDataOrigin = aDataOrigin;
		}


		/// <summary>
		/// Returns CORRECT only when every section parser returns CORRECT. ParseSource returns
		/// nothing, so it cannot change rc, but an exception thrown inside it still ends in the
		/// catch below.
		/// </summary>
		internal override ELumErrors Parse(ILuminaire aLum, String aXPHLBuffer)
		{
			ELumErrors rc = ELumErrors.CORRECT;

			// The culture is rebuilt on every call, so the parsers never depend on the culture of
			// the calling thread.
			ivCulture = new CultureInfo("en-US");
			ivCulture.NumberFormat.NumberDecimalSeparator = ".";

			try
			{
				StringReader sr = new StringReader(aXPHLBuffer);
				XmlReaderSettings settings = new XmlReaderSettings();
				// Ignoring the DTD and setting no resolver means DTDs and external entities are
				// neither fetched nor expanded while the document loads.
				settings.DtdProcessing = DtdProcessing.Ignore;
				settings.XmlResolver = null;
				XPathDocument doc = new XPathDocument(XmlReader.Create(sr, settings));

				// GetAttributeValue returns "" when the XPHL element or its version attribute is
				// missing, so such a file fails here too. The comparison is exact after trimming,
				// so a value such as "1.00" is rejected.
				String s = GetAttributeValue(doc, "//XPHL", "version");
				if (s.Trim().CompareTo("1.0") != 0)
				{
					rc = ELumErrors.VERSION_NOT_ACCEPTED;
				}

				//	Luminaire info
				if (rc == ELumErrors.CORRECT)
				{
					rc = ParseLuminaireInfo(doc, aLum);
				}
				//	Housing information
				if (rc == ELumErrors.CORRECT)
				{
					rc = ParseHousing(doc, aLum);
				}
				//	Housing optics information
				if (rc == ELumErrors.CORRECT)
				{
					rc = ParseHousingOptics(doc, aLum);
				}
				//	Photometric product
				if (rc == ELumErrors.CORRECT)
				{
					rc = ParsePhotometricProduct(doc, aLum);
				}
				//	Measurement
				if (rc == ELumErrors.CORRECT)
				{
					rc = ParseMeasurement(doc, aLum);
				}
				//	Intensity table
				if (rc == ELumErrors.CORRECT)
				{
					rc = ParseIntensityTable(doc, aLum);
				}
				//	Photometric performance
				if (rc == ELumErrors.CORRECT)
				{
					rc = ParsePhotometricPerformance(doc, aLum);
				}
				//	Picture
				if (rc == ELumErrors.CORRECT)
				{
					rc = ParsePicture(doc, aLum);
				}
				//	Source
				if (rc == ELumErrors.CORRECT)
				{
					// Runs only when every earlier section passed, so a file that fails earlier
					// never sets its source data.
					ParseSource(doc, aLum);
				}
			}
			catch (System.Exception exc)
			{
				rc = ELumErrors.UNKNOWN_ERROR;
			}

			return rc;
		}


		/// <summary>
		/// LUMINAIRENAME is always required. FAMCOD is required unless the data origin is direct
		/// measured data. Every other field is copied as read, so a missing element overwrites the
		/// target with "".
		/// </summary>
		private ELumErrors ParseLuminaireInfo(XPathDocument aDoc, ILuminaire aLum)
		{
			ELumErrors rc = ELumErrors.CORRECT;

			String s;

			//	LUMINAIRENAME
			s = GetNodeValue(aDoc, "//XPHL/LuminaireInfo/LUMINAIRENAME");
			// Only an empty value counts as absent. A name made only of whitespace is accepted and
			// stored unchanged.
			if (s == "")
			{
				rc = ELumErrors.LUMINAIRENAME_NOT_PRESENT;
			}
			else
			{
				aLum.GeneralInfo.ReferenceName = s;
			}


			//	FAMCOD
			if (rc == ELumErrors.CORRECT)
			{
				s = GetNodeValue(aDoc, "//XPHL/LuminaireInfo/FAMCOD");
				// For measured data an empty FAMCOD falls through to the else branch, which stores
				// the empty string.
				if (s == "" && ivDataOrigin != EDataOrigin.ORIGIN_DIRECT_MEASURED_DATA)
				{
					rc = ELumErrors.FAMCOD_NOT_PRESENT;
				}
				else
				{
					aLum.CommercialInfo.CatalogFamilyCode = s;
				}
			}


			//	Commercial data
			if (rc == ELumErrors.CORRECT)
			{
				// These fields are optional and are not validated. A missing element stores "" and
				// replaces any value the object held before.
				String valueBrandCode = GetNodeValue(aDoc, "//XPHL/LuminaireInfo/BRANDCODE");
				aLum.CommercialInfo.BrandCode = valueBrandCode;

				String valueBrandName = GetNodeValue(aDoc, "//XPHL/LuminaireInfo/BRANDNAME");
				aLum.CommercialInfo.BrandName = valueBrandName;

				String valueFamilyName = GetNodeValue(aDoc, "//XPHL/LuminaireInfo/FAMILY");
				aLum.CommercialInfo.CatalogFamilyName = valueFamilyName;

				String valueOriginCountry = GetNodeValue(aDoc, "//XPHL/LuminaireInfo/ORIG");
				aLum.CommercialInfo.OriginCountry = valueOriginCountry;

				String valueCatalogGroupCode = GetNodeValue(aDoc, "//XPHL/LuminaireInfo/CATGROUPCODE");
				aLum.CommercialInfo.CatalogGroupCode = valueCatalogGroupCode;

				String valueCatalogGroupName = GetNodeValue(aDoc, "//XPHL/LuminaireInfo/CATGROUPNAME");
				aLum.CommercialInfo.CatalogGroupName = valueCatalogGroupName;

				String valueProductCategoryCode = GetNodeValue(aDoc, "//XPHL/LuminaireInfo/PRODCATCODE");
				aLum.CommercialInfo.ProductCategoryCode = valueProductCategoryCode;

				String valueProductCategoryName = GetNodeValue(aDoc, "//XPHL/LuminaireInfo/PRODCATNAME");
				aLum.CommercialInfo.ProductCategoryName = valueProductCategoryName;

				String valueProductSubCategoryCode = GetNodeValue(aDoc, "//XPHL/LuminaireInfo/PRODSUBCATCODE");
				aLum.CommercialInfo.ProductSubCategoryCode = valueProductSubCategoryCode;

				String valueProductSubCategoryName = GetNodeValue(aDoc, "//XPHL/LuminaireInfo/PRODSUBCATNAME");
				aLum.CommercialInfo.ProductSubCategoryName = valueProductSubCategoryName;

				String valueTemplateCode = GetNodeValue(aDoc, "//XPHL/LuminaireInfo/TEMPLATECODE");
				aLum.CommercialInfo.TemplateCode = valueTemplateCode;

				String valueCatalogFamilyText = GetNodeValue(aDoc, "//XPHL/LuminaireInfo/TXTF");
				aLum.CommercialInfo.CatalogFamilyText = valueCatalogFamilyText;

				//	Short text
				String valueShortDescription = GetNodeValue(aDoc, "//XPHL/LuminaireInfo/TXTS");
				aLum.GeneralInfo.ShortDescription = valueShortDescription;
			}

			return rc;
		}


		/// <summary>
		/// Reads the housing name and the outer body shape. GEOTYPE is required, and its dimensions
		/// are required according to the shape. RECESSEDDEPTH is optional and, when given, must not
		/// be negative.
		/// </summary>
		private ELumErrors ParseHousing(XPathDocument aDoc, ILuminaire aLum)
		{
			ELumErrors rc = ELumErrors.CORRECT;

			//	Housing name
			String s = GetNodeValue(aDoc, "//XPHL/Housing/HOUSINGNAME");
			if (s == "" && ivDataOrigin != EDataOrigin.ORIGIN_DIRECT_MEASURED_DATA)
			{
				rc = ELumErrors.HOUSINGNAME_NOT_PRESENT;
			}
			else
			{
				aLum.Housing.Name = s;
			}


			// This read sits outside the rc guard, so PFC is stored even when the housing-name
			// check has already failed.
			String valuePFC = GetNodeValue(aDoc, "//XPHL/Housing/PFC");
			aLum.Housing.PFC = valuePFC;


			//	Geometrical shape
			if (rc == ELumErrors.CORRECT)
			{
				s = GetNodeValue(aDoc, "//XPHL/Housing/GEOTYPE");
				if (s == "")
				{
					rc = ELumErrors.GEOTYPE_NOT_PRESENT;
				}
				else
				{
					float h = 0;
					float w = 0;
					float l = 0;
					String sh = GetNodeValue(aDoc, "//XPHL/Housing/GEOL1");
					String sw = GetNodeValue(aDoc, "//XPHL/Housing/GEOL2");
					String sl = GetNodeValue(aDoc, "//XPHL/Housing/GEOL3");
					CShape sh1 = new CShape();

					// A value that is not an integer, such as "1.5", throws here. Parse then
					// reports it as UNKNOWN_ERROR rather than GEOTYPE_WRONG.
					int LumShape = Int32.Parse(s, ivCulture);
					if (LumShape < 0 || LumShape > 3)
					{
						rc = ELumErrors.GEOTYPE_WRONG;
					}
					else
					{
						// The code maps 1 to RECTANGLE, 2 to CYLINDER and 3 to SPHERE. 0 becomes
						// UNKNOWN_SHAPE, which no case below matches, so no dimension is read or
						// checked and a shape without dimensions is stored.
						sh1.LumShape = LumShape == 3 ? ELumShape.SPHERE : LumShape == 2 ? ELumShape.CYLINDER : LumShape == 1 ? ELumShape.RECTANGLE : ELumShape.UNKNOWN_SHAPE;

						switch (sh1.LumShape)
						{
							// A rectangle needs all three lengths, read in the order height,
							// width, length. For example GEOL1=0.1, GEOL2=0.3 and GEOL3=1.2 give
							// Height 0.1, Width 0.3 and Length 1.2. Zero is accepted, because only
							// negative values are rejected.
							case ELumShape.RECTANGLE:
								if (sh == "" || sw == "" || sl == "")
								{
									rc = ELumErrors.GEOL_NOT_PRESENT;
								}
								else
								{
									h = (float)Single.Parse(sh, ivCulture);
									w = (float)Single.Parse(sw, ivCulture);
									l = (float)Single.Parse(sl, ivCulture);
									if (h < 0 || w < 0 || l < 0)
									{
										rc = ELumErrors.GEOL_WRONG;
									}
									else
									{
										sh1.Height =  h;
										sh1.Width = w;
										sh1.Length = l;
									}
								}
								break;
							// A cylinder uses GEOL1 as its height and GEOL2 as its diameter. GEOL3
							// is read but not used.
							case ELumShape.CYLINDER:
								if (sh == "" || sw == "")
								{
									rc = ELumErrors.GEOL_NOT_PRESENT;
								}
								else
								{
									h = (float)Single.Parse(sh, ivCulture);
									w = (float)Single.Parse(sw, ivCulture);
									if (h < 0 || w < 0)
									{
										rc = ELumErrors.GEOL_WRONG;
									}
									else
									{
										sh1.Height = h;
										sh1.Diameter = w;
									}
								}
								break;
							// A sphere takes only GEOL1, and it is stored as the diameter.
							case ELumShape.SPHERE:
								if (sh == "")
								{
									rc = ELumErrors.GEOL_NOT_PRESENT;
								}
								else
								{
									h = (float)Single.Parse(sh, ivCulture);
									if (h < 0)
									{
										rc = ELumErrors.GEOL_WRONG;
									}
									else
									{
										sh1.Diameter = h;
									}
								}
								break;
						}
						// The shape is attached even when a GEOL check in the switch failed. In
						// that case this method sets none of its dimensions and rc carries the
						// error.
						aLum.Housing.GeometricalShape = sh1;
					}
				}

				//	Recessed depth
				if (rc == ELumErrors.CORRECT)
				{
					s = GetNodeValue(aDoc, "//XPHL/Housing/RECESSEDDEPTH");
					if (s != "")
					{
						double d = Double.Parse(s, ivCulture);
						if (d < 0)
						{
							rc = ELumErrors.RECESSEDDEPTH_WRONG;
						}
						else
						{
							aLum.Housing.RecessedDepth = d;
						}
					}
				}
			}

			return rc;
		}


		/// <summary>
		/// Reads the exit window of the optics using the same rules as the housing shape, but with
		/// the OPTTYPE and OPTL1 to OPTL3 elements and OPT* error codes. The OPTICS name is
		/// optional. SURF76 and SURF85 are optional but must not be negative.
		/// </summary>
		private ELumErrors ParseHousingOptics(XPathDocument aDoc, ILuminaire aLum)
		{
			ELumErrors rc = ELumErrors.CORRECT;

			String s = GetNodeValue(aDoc, "//XPHL/HousingOptics/OPTICS");
			aLum.HousingOptic.Name = s;
			//	Surface 76
			s = GetNodeValue(aDoc, "//XPHL/HousingOptics/SURF76");
			if (s != "")
			{
				double d = Double.Parse(s, ivCulture);
				if (d < 0)
				{
					rc = ELumErrors.SURF76_WRONG;
				}
				else
				{
					aLum.HousingOptic.Surface76 = d;
				}
			}
			//	Surface 85
			if (rc == ELumErrors.CORRECT)
			{
				s = GetNodeValue(aDoc, "//XPHL/HousingOptics/SURF85");
				if (s != "")
				{
					double d = Double.Parse(s, ivCulture);
					if (d < 0)
					{
						rc = ELumErrors.SURF85_WRONG;
					}
					else
					{
						aLum.HousingOptic.Surface85 = d;
					}
				}
			}

			//	Geometrical shape and dimensions of the exit window
			if (rc == ELumErrors.CORRECT)
			{
				s = GetNodeValue(aDoc, "//XPHL/HousingOptics/OPTTYPE");
				if (s == "")
				{
					rc = ELumErrors.OPTTYPE_NOT_PRESENT;
				}
				else
				{
					float h = 0;
					float w = 0;
					float l = 0;
					String sh = GetNodeValue(aDoc, "//XPHL/HousingOptics/OPTL1");
					String sW = GetNodeValue(aDoc, "//XPHL/HousingOptics/OPTL2");
					String sl = GetNodeValue(aDoc, "//XPHL/HousingOptics/OPTL3");
					CShape sh1 = new CShape();

					// As with GEOTYPE, text that is not an integer throws, and Parse reports
					// UNKNOWN_ERROR.
					int OptType = Int32.Parse(s, ivCulture);
					if (OptType < 0 || OptType > 3)
					{
						rc = ELumErrors.OPTTYPE_WRONG;
					}
					else
					{
						// Same mapping as the housing: 1 is rectangle, 2 is cylinder, 3 is sphere
						// and 0 is unknown. The switch handles the cylinder and sphere cases
						// exactly as the housing version does.
						sh1.LumShape = OptType == 3 ? ELumShape.SPHERE : OptType == 2 ? ELumShape.CYLINDER : OptType == 1 ? ELumShape.RECTANGLE : ELumShape.UNKNOWN_SHAPE;

						switch (sh1.LumShape)
						{
							case ELumShape.RECTANGLE:
								if (sh == "" || sW == "" || sl == "")
								{
									rc = ELumErrors.OPTL_NOT_PRESENT;
								}
								else
								{
									h = (float)Single.Parse(sh, ivCulture);
									w = (float)Single.Parse(sW, ivCulture);
									l = (float)Single.Parse(sl, ivCulture);
									if (h < 0 || w < 0 || l < 0)
									{
										rc = ELumErrors.OPTL_WRONG;
									}
									else
									{
										sh1.Height = h;
										sh1.Width = w;
										sh1.Length = l;
									}
								}
								break;
							case ELumShape.CYLINDER:
								if (sh == "" || sW == "")
								{
									rc = ELumErrors.OPTL_NOT_PRESENT;
								}
								else
								{
									h = (float)Single.Parse(sh, ivCulture);
									w = (float)Single.Parse(sW, ivCulture);
									if (h < 0 || w < 0)
									{
										rc = ELumErrors.OPTL_WRONG;
									}
									else
									{
										sh1.Height = h;
										sh1.Diameter = w;
									}
								}
								break;
							case ELumShape.SPHERE:
								if (sh == "")
								{
									rc = ELumErrors.OPTL_NOT_PRESENT;
								}
								else
								{
									h = (float)Single.Parse(sh, ivCulture);
									if (h < 0)
									{
										rc = ELumErrors.OPTL_WRONG;
									}
									else
									{
										sh1.Diameter = h;
									}
								}
								break;
						}
						// Attached even when an OPTL check failed; rc then holds the error.
						aLum.HousingOptic.OpticalShape = sh1;
					}
				}
			}

			return rc;
		}


		/// <summary>
		/// LAMP may only be empty for measured data. LAFLUX and NLPS are always required. The gear
		/// fields, CORR, INPW, INVO and LAMPCOL are optional, and the numeric ones are rejected
		/// only when negative.
		/// </summary>
		private ELumErrors ParsePhotometricProduct(XPathDocument aDoc, ILuminaire aLum)
		{
			ELumErrors rc = ELumErrors.CORRECT;

			//	Lamp 
			String s = GetNodeValue(aDoc, "//XPHL/PhotometricProduct/LAMP");
			if (s == "" && ivDataOrigin != EDataOrigin.ORIGIN_DIRECT_MEASURED_DATA)
			{
				rc = ELumErrors.LAMP_NOT_PRESENT;
			}
			else
			{
				aLum.Lamp.Name = s;
			}

			//	Lamp flux
			if (rc == ELumErrors.CORRECT)
			{
				// Unlike LAMP, the lamp flux is required whatever the data origin.
				s = GetNodeValue(aDoc, "//XPHL/PhotometricProduct/LAFLUX");
				if (s == "")
				{
					rc = ELumErrors.LAFLUX_NOT_PRESENT;
				}
				else
				{
					double d = Double.Parse(s, ivCulture);
					if (d < 0)
					{
						rc = ELumErrors.LAFLUX_WRONG;
					}
					else
					{
						aLum.PhotometricProduct.Flux = d;
					}
				}
			}
			if (rc == ELumErrors.CORRECT)
			{
				s = GetNodeValue(aDoc, "//XPHL/PhotometricProduct/NLPS");
				if (s == "")
				{
					rc = ELumErrors.NLPS_NOT_PRESENT;
				}
				else
				{
					// The lamp count must be at least 1, so "0" gives NLPS_WRONG.
					int i = Int32.Parse(s, ivCulture);
					if (i <= 0)
					{
						rc = ELumErrors.NLPS_WRONG;
					}
					else
					{
						aLum.PhotometricProduct.NrOfLamps = i;
					}
				}
			}

			if (rc == ELumErrors.CORRECT)
			{
				String valueLampCategoryCode = GetNodeValue(aDoc, "//XPHL/PhotometricProduct/LAMPCATCODE");
				aLum.Lamp.CategoryCode = valueLampCategoryCode;
			}
			if (rc == ELumErrors.CORRECT)
			{
				String valueLampCategoryName = GetNodeValue(aDoc, "//XPHL/PhotometricProduct/LAMPCATNAME");
				aLum.Lamp.CategoryName = valueLampCategoryName;
			}
			if (rc == ELumErrors.CORRECT)
			{
				String valueLampFamilyCode = GetNodeValue(aDoc, "//XPHL/PhotometricProduct/LAMPFAMCODE");
				aLum.Lamp.LampFamilyCode = valueLampFamilyCode;
			}

			if (rc == ELumErrors.CORRECT)
			{
				// Select returns an empty iterator when nothing matches, so GetNodes gives null
				// only if the expression throws. A file without COLOUR entries therefore still
				// replaces the table with a new, empty list.
				System.Xml.XPath.XPathNodeIterator ctNodes = GetNodes(aDoc, "//XPHL/PhotometricProduct/LCT/COLOUR");
				if (ctNodes != null)
				{
					aLum.Lamp.ColourTemperatureTable = new List<ILampColourTemperature>();
					while (ctNodes.MoveNext())
					{
						// Each COLOUR needs a temperature attribute and the CORRECTIONPHI and
						// CORRECTIONPOWER children. A missing child makes SelectSingleNode return
						// null and .Value throw. A missing attribute yields "", which Int32.Parse
						// rejects. Both cases end as UNKNOWN_ERROR.
						string colourTemperature = ctNodes.Current.GetAttribute("temperature", "");
						string correctionPhi = ctNodes.Current.SelectSingleNode("CORRECTIONPHI").Value;
						string correctionPower = ctNodes.Current.SelectSingleNode("CORRECTIONPOWER").Value;

						CLampColourTemperature colourTemperatureObject = new CLampColourTemperature();

						// For example temperature="3000" with CORRECTIONPHI 0.95 gives
						// ColourTemperature 3000 and CorrectionPhi 0.95. These values are not
						// range-checked.
						colourTemperatureObject.ColourTemperature = Int32.Parse(colourTemperature, ivCulture);
						colourTemperatureObject.CorrectionPhi = Single.Parse(correctionPhi, ivCulture);
						colourTemperatureObject.CorrectionPower = Single.Parse(correctionPower, ivCulture);

						aLum.Lamp.ColourTemperatureTable.Add(colourTemperatureObject);
					}
				}
			}

			if (rc == ELumErrors.CORRECT)
			{
				String valueGearCode = GetNodeValue(aDoc, "//XPHL/PhotometricProduct/GEARCODE");
				aLum.PhotometricProduct.GearCode = valueGearCode;
			}
			if (rc == ELumErrors.CORRECT)
			{
				String valueGearName = GetNodeValue(aDoc, "//XPHL/PhotometricProduct/GEARNAME");
				aLum.PhotometricProduct.GearName = valueGearName;
			}

			//	CORRECTION FACTOR
			if (rc == ELumErrors.CORRECT)
			{
				s = GetNodeValue(aDoc, "//XPHL/PhotometricProduct/CORR");
				if (s != "")
				{
					double cf = Double.Parse(s, ivCulture);
					if (cf < 0)
					{
						rc = ELumErrors.CORR_WRONG;
					}
					else
					{
						aLum.PhotometricProduct.CorrectionFactor = cf;
					}
				}
			}

			//	POWER CONSUMPTION
			if (rc == ELumErrors.CORRECT)
			{
				s = GetNodeValue(aDoc, "//XPHL/PhotometricProduct/INPW");
				if (s != "")
				{
					double pc = Double.Parse(s, ivCulture);
					if (pc < 0)
					{
						rc = ELumErrors.INPW_WRONG;
					}
					else
					{
						aLum.PhotometricProduct.PowerConsumption = pc;
					}
				}
			}

			//	VOLTAGE
			if (rc == ELumErrors.CORRECT)
			{
				s = GetNodeValue(aDoc, "//XPHL/PhotometricProduct/INVO");
				if (s != "")
				{
					double v = Double.Parse(s, ivCulture);
					if (v < 0)
					{
						rc = ELumErrors.INVO_WRONG;
					}
					else
					{
						aLum.PhotometricProduct.Voltage = v;
					}
				}
			}

			//  LAMP COLOUR
			if (rc == ELumErrors.CORRECT)
			{
				s = GetNodeValue(aDoc, "//XPHL/PhotometricProduct/LAMPCOL");
				if (s != "")
				{
					// The colour code is stored upper-cased. An empty value leaves the previous
					// ColourCode in place, unlike the unconditional assignments above.
					aLum.Lamp.ColourCode = s.ToUpper();
				}
			}

			return rc;
		}


		/// <summary>
		/// LUBA, PTYP, SYMCON and SYMPLANE are required and checked. BANGLE, DATE, STATUS, TLME and
		/// MCOD are optional. Angles are converted from degrees to radians before they are stored.
		/// </summary>
		private ELumErrors ParseMeasurement(XPathDocument aDoc, ILuminaire aLum)
		{
			ELumErrors rc = ELumErrors.CORRECT;

			//	LUMEN BASIS
			String s = GetNodeValue(aDoc, "//XPHL/Measurement/LUBA");
			if (s == "")
			{
				rc = ELumErrors.LUBA_NOT_PRESENT;
			}
			else
			{
				double d = Double.Parse(s, ivCulture);
				if (d < 0)
				{
					rc = ELumErrors.LUBA_WRONG;
				}
				else
				{
					aLum.Measurement.LumenBasis = d;
				}
			}


			//	PTYP
			if (rc == ELumErrors.CORRECT)
			{
				s = GetNodeValue(aDoc, "//XPHL/Measurement/PTYP");
				if (s == "")
				{
					rc = ELumErrors.PTYP_NOT_PRESENT;
				}
				else
				{
					// The value is trimmed and compared without regard to case, so " c " gives
					// C_GAMMA. Anything other than C or B, for example "A", gives PTYP_WRONG.
					if (s.Trim().ToUpper() == "C")
					{
						aLum.Measurement.System = EMeasurementSystem.C_GAMMA;
					}
					else if (s.Trim().ToUpper() == "B")
					{
						aLum.Measurement.System = EMeasurementSystem.B_BETA;
					}
					else
					{
						rc = ELumErrors.PTYP_WRONG;
					}
				}
			}


			//	SYMCON
			if (rc == ELumErrors.CORRECT)
			{
				s = GetNodeValue(aDoc, "//XPHL/Measurement/SYMCON");
				if (s == "")
				{
					rc = ELumErrors.SYMCON_NOT_PRESENT;
				}
				else
				{
					// Only 3, 4 or 5 are accepted. The plane code below accepts 1 to 5.
					int symcon = Int32.Parse(s, ivCulture);
					if (symcon < 3 || symcon > 5)
					{
						rc = ELumErrors.SYMCON_WRONG;
					}
					else
					{
						aLum.Measurement.SymmetryCodeCones = symcon;
					}
				}
			}


			//	SYMPLANE
			if (rc == ELumErrors.CORRECT)
			{
				s = GetNodeValue(aDoc, "//XPHL/Measurement/SYMPLANE");
				if (s == "")
				{
					rc = ELumErrors.SYMPLANE_NOT_PRESENT;
				}
				else
				{
					int sympln = Int32.Parse(s, ivCulture);
					if (sympln < 1 || sympln > 5)
					{
						rc = ELumErrors.SYMPLANE_WRONG;
					}
					else
					{
						aLum.Measurement.SymmetryCodePlanes = sympln;
					}
				}
			}


			//	BANGLE
			if (rc == ELumErrors.CORRECT)
			{
				s = GetNodeValue(aDoc, "//XPHL/Measurement/BANGLE");
				if (s != "")
				{
					double bm = Double.Parse(s, ivCulture);
					if (bm < -180 || bm > 180)
					{
						rc = ELumErrors.BANGLE_WRONG;
					}
					else
					{
						// Degrees are divided by 180/π to give radians, so 90 becomes about
						// 1.5708. The range is checked on the degree value before conversion.
						aLum.Measurement.BAngle = bm / (180 / Math.PI);
					}
				}
			}


			//	Measurement date
			if (rc == ELumErrors.CORRECT)
			{
				// The date is optional, and a malformed one is ignored: rc is not changed and
				// Measurement.Date keeps its previous value.
				s = GetNodeValue(aDoc, "//XPHL/Measurement/DATE");
				if (s != "")
				{
					bool dateCorrect = false;
					int year = -1, month = -1, day = -1, index = 0;

					String date = s.Trim();
					try
					{
						// Accepted lengths run from 8 characters (YYYY-M-D) to 10 (YYYY-MM-DD).
						// Year, month and day are parsed from fixed positions: the first four
						// characters for the year, from index 5 for the month, and from the end
						// for the day.
						if ((date != "") && (date.Length >= "YYYY-M-D".Length) && (date.Length <= "YYYY-MM-DD".Length))
						{
							bool yearCorrect = false;
							yearCorrect = Int32.TryParse(date.Substring(0, 4), out year);
							if (year < 1 || year > 9999)
							{
								yearCorrect = false;
							}
							index = index + 4;

							++index;

							bool monthCorrect = false;
							String month_string = "";
							// The month is one or two digits starting at index 5. If index 5 is
							// not a digit, month_string stays "", TryParse fails, and monthCorrect
							// is false.
							if (Char.IsDigit(date, 5))
							{
								if (Char.IsDigit(date, 6))
								{
									month_string = date.Substring(5, 2);
								}
								else
								{
									month_string = date[5].ToString();
								}
							}
							monthCorrect = Int32.TryParse(month_string, out month);
							if (month < 1 || month > 12)
							{
								monthCorrect = false;
							}
							index = index + month_string.Length;

							bool dayCorrect = false;
							String day_string = "";
							// The day is read backwards from the end: two digits when the last two
							// characters are both digits, otherwise one.
							if (Char.IsDigit(date, date.Length - 1))
							{
								if (Char.IsDigit(date, date.Length - 2))
								{
									day_string = date.Substring(date.Length - 2, 2);
								}
								else
								{
									day_string = date[date.Length - 1].ToString();
								}
							}
							// The day is only checked to be between 1 and 31, not against the
							// length of the month.
							dayCorrect = Int32.TryParse(day_string, out day);
							if (day < 1 || day > 31)
							{
								dayCorrect = false;
							}
							index = index + day_string.Length;

							// index now equals 4 + 1 + month length + day length. Exactly one
							// character must be left over, and both separators must be non-digits.
							// For example, a 9-character YYYY-M-DD value gives index 8 and leaves
							// just the second separator. Any non-digit separator, such as '/',
							// passes.
							if (date.Length - index == 1
								&& !Char.IsDigit(date, 4)
								&& !Char.IsDigit(date, 5 + month_string.Length))
							{
								dateCorrect = (yearCorrect && monthCorrect && dayCorrect);
							}
						}
					}
					catch (Exception exc)
					{
						dateCorrect = false;
					}

					if (dateCorrect)
					{
						// Rebuilds the date with zero padding, so a YYYY-M-D input is stored as
						// YYYY-0M-0D.
						String completeDate = 
						year.ToString("D4") + "-" + month.ToString("D2") + "-" + day.ToString("D2");

						if (Char.IsDigit(completeDate[0]) && Char.IsDigit(completeDate[1]) &&
							Char.IsDigit(completeDate[2]) && Char.IsDigit(completeDate[3]) &&
							(!Char.IsDigit(completeDate[4])) && Char.IsDigit(completeDate[5]) &&
							Char.IsDigit(completeDate[6]) && (!Char.IsDigit(completeDate[7])) &&
							Char.IsDigit(completeDate[8]) && Char.IsDigit(completeDate[9]))
						{
							aLum.Measurement.Date = completeDate;
						}
					}
				}
			}


			//	STATUS
			if (rc == ELumErrors.CORRECT)
			{

				s = GetNodeValue(aDoc, "//XPHL/Measurement/STATUS");
				if (s != "")
				{
					ELumStatus ElumStat;

					// Only the first character is used, without regard to case: "Released" maps to
					// LUMSTAT_RELEASED. The value is not trimmed, so a leading space or any
					// unlisted letter gives LUMSTAT_UNKNOWN, which is still stored.
					switch (char.ToLower(s[0]))
					{
						case 'f':
							ElumStat = ELumStatus.LUMSTAT_FADE_OUT;
							break;
						case 'p':
							ElumStat = ELumStatus.LUMSTAT_PRELIMINARY;
							break;
						case 's':
							ElumStat = ELumStatus.LUMSTAT_SPECIAL;
							break;
						case 'c':
							ElumStat = ELumStatus.LUMSTAT_COMPETITIVE;
							break;
						case 'd':
							ElumStat = ELumStatus.LUMSTAT_DEVELOPMENT;
							break;
						case 'q':
							ElumStat = ELumStatus.LUMSTAT_QUALITY_CONTROL;
							break;
						case 'r':
							ElumStat = ELumStatus.LUMSTAT_RELEASED;
							break;
						case 't':
							ElumStat = ELumStatus.LUMSTAT_TEMPORARY;
							break;
						default:
							ElumStat = ELumStatus.LUMSTAT_UNKNOWN;
							break;
					}
					aLum.Measurement.Status = ElumStat;
				}
			}


			//	TILT AT MEASUREMENT
			if (rc == ELumErrors.CORRECT)
			{
				s = GetNodeValue(aDoc, "//XPHL/Measurement/TLME");
				if (s != "")
				{
					double tlme = Double.Parse(s, ivCulture);
					if (tlme < -180 || tlme > 180)
					{
						rc = ELumErrors.TLME_WRONG;
					}
					else
					{
						// Same conversion from degrees to radians as BANGLE, within the same ±180
						// range.
						aLum.Measurement.TiltAtMeasurement = tlme / (180 / Math.PI);
					}
				}
			}

			//	MEASUREMENT CODE
			if (rc == ELumErrors.CORRECT)
			{
				s = GetNodeValue(aDoc, "//XPHL/Measurement/MCOD");
				if (s != "")
				{
					aLum.Measurement.Code = s;
				}
			}

			return rc;
		}


		/// <summary>
		/// NCON and NPLA set the table size, CONA and PLANA list the angles, and ITABLE holds the
		/// values. Each table is stored only after all of its own checks pass. The cone angles are
		/// stored before the planes are checked, so a PLANA error leaves the new cone angles
		/// already in aLum.
		/// </summary>
		private ELumErrors ParseIntensityTable(XPathDocument aDoc, ILuminaire aLum)
		{
			ELumErrors rc = ELumErrors.CORRECT;
			int nocones = 0;
			int noplanes = 0;

			//	NO. OF CONES
			String s = GetNodeValue(aDoc, "//XPHL/IntensityTable/NCON");
			if (s == "")
			{
				rc = ELumErrors.NCON_NOT_PRESENT;
			}
			else
			{
				nocones = Int32.Parse(s, ivCulture);
				// Counts from 1 to 361 are accepted. The same bound applies to the planes below.
				if (nocones <= 0 || nocones > 361)
				{
					rc = ELumErrors.NCON_WRONG;
				}
			}


			//	NO. OF PLANES
			if (rc == ELumErrors.CORRECT)
			{
				s = GetNodeValue(aDoc, "//XPHL/IntensityTable/NPLA");
				if (s == "")
				{
					rc = ELumErrors.NPLA_NOT_PRESENT;
				}
				else
				{
					noplanes = Int32.Parse(s, ivCulture);
					if (noplanes <= 0 || noplanes > 361)
					{
						rc = ELumErrors.NPLA_WRONG;
					}
				}
			}


			//	CONE ANGLES
			if (rc == ELumErrors.CORRECT)
			{
				s = GetNodeValue(aDoc, "//XPHL/IntensityTable/CONA");
				if (s == "")
				{
					rc = ELumErrors.CONA_NOT_PRESENT;
				}
				else
				{
					double[] angles = new double[nocones];
					// After whitespace is normalised, Split yields one token per angle, and the
					// number of tokens must equal NCON exactly.
					String[] values = RemoveEscapeCharacters(s).Split();
					if (values.Length != nocones)
					{
						rc = ELumErrors.CONA_NOT_EQUAL_TO_NCON;
					}
					else
					{
						double OldA = double.MinValue;
						// Angles must increase strictly. With NCON=3, "0 5 10" is accepted, while
						// "0 5 5" stops at the third token with CONA_WRONG. OldA starts at
						// double.MinValue so that any first value passes.
						for (int i = 0; i < values.Length && rc == ELumErrors.CORRECT; ++i)
						{
							angles[i] = Double.Parse(values[i], ivCulture);
							if (angles[i] > OldA)
							{
								OldA = angles[i];
							}
							else
							{
								rc = ELumErrors.CONA_WRONG;
							}
						}
						if (rc == ELumErrors.CORRECT)
						{
							aLum.IntensityTable.ListConeAngles = new CAngles(nocones);
							for (int i = 0; i < nocones; ++i)
							{
								// Stored in radians. For example 10 degrees becomes about 0.1745.
								aLum.IntensityTable.ListConeAngles[i] = angles[i] / (180 / Math.PI);
							}
						}
					}
				}
			}


			//	PLANE ANGLES
			if (rc == ELumErrors.CORRECT)
			{
				s = GetNodeValue(aDoc, "//XPHL/IntensityTable/PLANA");
				if (s == "")
				{
					rc = ELumErrors.PLANA_NOT_PRESENT;
				}
				else
				{
					double[] angles = new double[noplanes];
					// Same token count and strictly increasing check as the cone angles, this time
					// against NPLA.
					String[] values = RemoveEscapeCharacters(s).Split();
					if (values.Length != noplanes)
					{
						rc = ELumErrors.PLANA_NOT_EQUAL_TO_NPLANA;
					}
					else
					{
						double OldA = double.MinValue;
						for (int i = 0; i < values.Length && rc == ELumErrors.CORRECT; ++i)
						{
							angles[i] = Double.Parse(values[i], ivCulture);
							if (angles[i] > OldA)
							{
								OldA = angles[i];
							}
							else
							{
								rc = ELumErrors.PLANA_WRONG;
							}
						}
						if (rc == ELumErrors.CORRECT)
						{
							aLum.IntensityTable.ListPlaneAngles = new CAngles(noplanes);
							for (int i = 0; i < noplanes; ++i)
							{
								aLum.IntensityTable.ListPlaneAngles[i] = angles[i] / (180 / Math.PI);
							}
						}
					}
				}
			}

			//	INTENSITY TABLE
			if (rc == ELumErrors.CORRECT)
			{
				s = GetNodeValue(aDoc, "//XPHL/IntensityTable/ITABLE");
				if (s == "")
				{
					rc = ELumErrors.ITABLE_NOT_PRESENT;
				}
				else
				{
					// Values are indexed [cone, plane].
					float[,] values = new float[nocones, noplanes];

					String[] tokens = RemoveEscapeCharacters(s).Split();
					// The table must hold exactly NCON × NPLA tokens. For example 3 cones and 2
					// planes need 6 tokens.
					if (tokens.Length != noplanes * nocones)
					{
						rc = ELumErrors.NO_ELEMENTS_ITABLE_INCORRECT;
					}
					else
					{
						int index = 0;
						// Tokens run plane by plane, with every cone of one plane before the next.
						// With 3 cones, tokens 0 to 2 fill plane 0 (cones 0, 1, 2) and tokens 3 to
						// 5 fill plane 1. A negative value stops the loops with ITABLE_WRONG.
						for (int j = 0; j < noplanes && rc == ELumErrors.CORRECT; ++j)
						{
							for (int i = 0; i < nocones && rc == ELumErrors.CORRECT; ++i)
							{
								values[i, j] = Single.Parse(tokens[index], ivCulture);
								if (values[i, j] < 0)
								{
									rc = ELumErrors.ITABLE_WRONG;
								}
								++index;
							}
						}
						if (rc == ELumErrors.CORRECT)
						{
							aLum.IntensityTable.ListIntensityValues = new CIntensityValues(nocones, noplanes);
							for (int j = 0; j < noplanes; ++j)
							{
								for (int i = 0; i < nocones; ++i)
								{
									aLum.IntensityTable.ListIntensityValues[i, j] = values[i, j];
								}
							}
						}
					}
				}
			}

			return rc;
		}


		/// <summary>
		/// Every field here is optional. When a value is present it is range-checked, and the beam
		/// angles are converted to radians.
		/// </summary>
		private ELumErrors ParsePhotometricPerformance(XPathDocument aDoc, ILuminaire aLum)
		{
			ELumErrors rc = ELumErrors.CORRECT;

			//	CIE CODE
			String s = GetNodeValue(aDoc, "//XPHL/PhotometricPerformance/CIECODE");
			if (s != "")
			{
				// Five integers, each divided by 100. For example "45 77 96 100 100" gives 0.45,
				// 0.77, 0.96, 1.00 and 1.00. A count other than five gives CIECODE_NO_WRONG.
				float[] lvalues = new float[5];
				String[] values = RemoveEscapeCharacters(s).Split();
				if (values.Length != 5)
				{
					rc = ELumErrors.CIECODE_NO_WRONG;
				}
				else
				{
					for (int i = 0; i < values.Length; ++i)
					{
						lvalues[i] = Int32.Parse(values[i], ivCulture) / 100f;
						if (lvalues[i] < 0)
						{
							rc = ELumErrors.CIECODE_WRONG;
							// Setting i past the end stops the loop at the first negative value.
							i = values.Length;
						}
					}
					if (rc == ELumErrors.CORRECT)
					{
						for (int i = 0; i < values.Length; ++i)
						{
							// Writes into CIECode element by element, so that array must already
							// exist with at least five slots. Otherwise the exception surfaces as
							// UNKNOWN_ERROR from Parse.
							aLum.PhotometricPerformance.CIECode[i] = lvalues[i];
						}
					}
				}
			}


			//	K Factor
			if (rc == ELumErrors.CORRECT)
			{
				s = GetNodeValue(aDoc, "//XPHL/PhotometricPerformance/KFACTOR");
				if (s != "")
				{
					// Only an integer from 1 to 5 is accepted. Text that is not an integer throws
					// instead of returning KFACTOR_WRONG.
					int kf = Int32.Parse(s, ivCulture);
					if (kf < 1 || kf > 5)
					{
						rc = ELumErrors.KFACTOR_WRONG;
					}
					else
					{
						aLum.PhotometricPerformance.KFactor = kf;
					}
				}
			}


			//	SHC
			if (rc == ELumErrors.CORRECT)
			{
				s = GetNodeValue(aDoc, "//XPHL/PhotometricPerformance/SHC");
				if (s != "")
				{
					float shc = (float)Single.Parse(s, ivCulture);
					if (shc < 0)
					{
						rc = ELumErrors.SHC_WRONG;
					}
					else
					{
						aLum.PhotometricPerformance.SpacingHeightRatioCross = shc;
					}
				}
			}


			//	SHL
			if (rc == ELumErrors.CORRECT)
			{
				s = GetNodeValue(aDoc, "//XPHL/PhotometricPerformance/SHL");
				if (s != "")
				{
					float shl = (float)Single.Parse(s, ivCulture);
					if (shl < 0)
					{
						rc = ELumErrors.SHL_WRONG;
					}
					else
					{
						aLum.PhotometricPerformance.SpacingHeightRatioLength = shl;
					}
				}
			}


			//	UTE CLASS
			if (rc == ELumErrors.CORRECT)
			{
				s = GetNodeValue(aDoc, "//XPHL/PhotometricPerformance/UTECLASS");
				if (s != "")
				{
					aLum.PhotometricPerformance.UTEClassification = s;
				}
			}


			//	VBA0
			if (rc == ELumErrors.CORRECT)
			{
				s = GetNodeValue(aDoc, "//XPHL/PhotometricPerformance/VBA0");
				if (s != "")
				{
					// Checked in degrees, from 0 to 90, then stored in radians: 30 becomes about
					// 0.5236. VBA180 below follows the same rule.
					float a = (float)Single.Parse(s, ivCulture);
					if (a < 0 || a > 90)
					{
						rc = ELumErrors.VBA0_WRONG;
					}
					else
					{
						aLum.PhotometricPerformance.VisualBeamAngle0 = a / (180 / Math.PI);
					}
				}
			}


			//	VBA180
			if (rc == ELumErrors.CORRECT)
			{
				s = GetNodeValue(aDoc, "//XPHL/PhotometricPerformance/VBA180");
				if (s != "")
				{
					float a = (float)Single.Parse(s, ivCulture);
					if (a < 0 || a > 90)
					{
						rc = ELumErrors.VBA180_WRONG;
					}
					else
					{
						aLum.PhotometricPerformance.VisualBeamAngle180 = a / (180 / Math.PI);
					}
				}
			}


			return rc;
		}


		/// <summary>
		/// Loads the picture only when DATA has type "jpeg", compared after trimming and without
		/// regard to case. Any other type, or no picture at all, is skipped, and this method always
		/// returns CORRECT. Bad Base64 or image data throws, and Parse turns that into
		/// UNKNOWN_ERROR.
		/// </summary>
		private ELumErrors ParsePicture(XPathDocument aDoc, ILuminaire aLum)
		{
			ELumErrors rc = ELumErrors.CORRECT;

			String type = GetAttributeValue(aDoc, "//XPHL/Picture/DATA", "type");
			if (type.ToLower().Trim().CompareTo("jpeg") == 0)
			{
				String l_data = GetNodeValue(aDoc, "//XPHL/Picture/DATA");
				if (l_data != "")
				{
					byte[] decbuff = Convert.FromBase64String(l_data);

					int length = decbuff.Length;
					System.IO.Stream ms = new System.IO.MemoryStream();
					ms.Write(decbuff, 0, length);
					// The stream is rewound so that the Bitmap reads the decoded bytes from the
					// start. It is left open because a Bitmap built from a stream keeps reading
					// from it for as long as the image is in use.
					ms.Position = 0;

					aLum.HousingOptic.Picture = new Bitmap(ms);
				}
			}

			return rc;
		}


		private void ParseSource(XPathDocument aDoc, ILuminaire aLum)
		{
			// This path matches a SOURCE element anywhere in the document, not only under XPHL.
			String value = GetNodeValue(aDoc, "//SOURCE/TYPE");
			if(value == "")
			{
				// Without TYPE, the source path is not read and keeps its previous value.
				aLum.GeneralInfo.SourceType = ESourceType.SOURCE_UNKNOWN;
				return;
			}
			// The cast does not check whether the integer is a defined ESourceType member, so any
			// integer is stored. Text that is not an integer throws.
			aLum.GeneralInfo.SourceType = (ESourceType)Int32.Parse(value, ivCulture) ;

			String value1 = GetNodeValue(aDoc, "//SOURCE/PATH");
			aLum.GeneralInfo.SourcePath = value1;
		}


		/// <summary>
		/// Returns the named attribute of the first node matching the expression. It returns ""
		/// when the node is missing, when the attribute is missing, or when the expression throws.
		/// </summary>
		private String GetAttributeValue(XPathDocument aDoc, String aXPathExpression, String aAttributeName)
		{
			String rc = "";
			XPathNavigator nav = aDoc.CreateNavigator();
			XPathNavigator xnode = null;
			try
			{
				xnode = nav.SelectSingleNode(aXPathExpression);
				if (xnode != null)
				{
					rc = xnode.GetAttribute(aAttributeName, "");
				}
			}
			catch(System.Exception exc)
			{ }
			return rc;
		}

		/// <summary>
		/// Returns the text value of the first matching node, which includes the text of all its
		/// descendants, untrimmed. It returns "" when nothing matches or the expression throws,
		/// which is how callers detect an absent field.
		/// </summary>
		private String GetNodeValue(XPathDocument aDoc, String aXPathExpression)
		{
			String rc = "";
			XPathNavigator nav = aDoc.CreateNavigator();
			XPathNavigator xnode = null;
			try
			{
				xnode = nav.SelectSingleNode(aXPathExpression);
				if (xnode != null)
				{
					rc = xnode.Value;
				}
			}
			catch (System.Exception exc)
			{ }
			return rc;
		}

		/// <summary>
		/// Returns an iterator over all matching nodes, which is empty when none match. It returns
		/// null only when Select throws.
		/// </summary>
		public XPathNodeIterator GetNodes(XPathDocument aDoc, String aXPathExpression)
		{
			XPathNavigator nav = aDoc.CreateNavigator();
			XPathNodeIterator xnodes = null;
			try
			{
				xnodes = nav.Select(aXPathExpression);
			}
			catch (System.Exception exc)
			{ }
			return xnodes;
		}

		/// <summary>
		/// Turns tab, line feed, carriage return, form feed and vertical tab into spaces, trims the
		/// result, and collapses runs of spaces into one. For example "1\t\t2\n 3" becomes "1 2 3",
		/// so the Split calls in the callers yield one token per value.
		/// </summary>
		private String RemoveEscapeCharacters(String aToConvert)
		{
			String s1 = aToConvert.Trim();
			s1 = s1.Replace("\u0009", " ");												//	\u0009 is the tab character
			s1 = s1.Replace("\u000A", " ");													//	\u000A is the line feed
			s1 = s1.Replace("\u000D", " ");													//	\u000D is the carriage return
			s1 = s1.Replace("\u000C", " ");													//	\u000C is the form feed
			s1 = s1.Replace("\u000B", " ");													//	\u000B is the vertical tab 
			s1 = s1.Trim();
			int index = s1.IndexOf("  ");
			// One Replace pass only halves each run: three spaces become two. The loop repeats
			// until no double space is left.
			while (index >= 0)
			{ 	
				s1 = s1.Replace("  ", " ");
				index = s1.IndexOf("  ");
			}
			return s1;
		}
	}
}
