/*
 * Runs the luminaire library end to end on one XPHL file. The file is parsed into a luminaire tied
 * to a PdtRepository, and its main data and a generated reference name are printed. Then the
 * luminaire is sent to the repository, has its LORs filled, and is removed. The status, id and
 * repository count are printed after each step.
 */
using System;
using System.IO;
using luminaire;
using PDT_COMLib;

namespace example
{
    //reads an XPHL file, sends the luminaire to the in-memory repository and reads it back
    class Program
    {
        static int Main(string[] args)
        {
            // The exit code is 1 for a wrong argument count, 0 when parsing returned CORRECT, and
            // 2 otherwise; the send, fill and remove results are only printed.
            if (args.Length != 1)
            {
                Console.WriteLine("usage: example.exe <file.xphl>");
                return 1;
            }
            PdtRepository lRepository = new PdtRepository();
            ILuminaireFactory lFactory = new CLuminaireFactory();
            ILuminaire lLum = null;

            // The whole file is read into memory and passed as text with origin FILE; the
            // luminaire comes back through ref lLum.
            ELumErrors lResult = lFactory.CreateLuminaire(lRepository, ELuminaireInputType.XPHL, EDataOrigin.FILE, File.ReadAllText(args[0]), ref lLum);
            Console.WriteLine("Parse: " + lResult);
            Console.WriteLine("Luminaire: " + lLum.GeneralInfo.ReferenceName + ", housing " + lLum.Housing.Name + " (" + lLum.Housing.GeometricalShape.LumShape + ")");
            Console.WriteLine("Lamps: " + lLum.PhotometricProduct.NrOfLamps + " x " + lLum.Lamp.Name + ", " + lLum.PhotometricProduct.Flux + " lm, measured " + lLum.Measurement.Date);
            // The last cone angle is ListConeAngles[NrOfConeAngles - 1]; it is printed again after
            // FillLORsPdtCom, next to the LOR.
            Console.WriteLine("Table: " + lLum.IntensityTable.NrOfConeAngles + " cones x " + lLum.IntensityTable.NrOfPlaneAngles + " planes, last cone " + lLum.IntensityTable.ListConeAngles[lLum.IntensityTable.NrOfConeAngles - 1] + " rad");
            Console.WriteLine("Reference name: " + lFactory.CreateLuminaireReferenceName(lLum.CommercialInfo.CatalogFamilyName, lLum.Housing.Name, lLum.PhotometricProduct.NrOfLamps,
                lLum.Lamp.Name, lLum.Lamp.ColourCode, lLum.PhotometricProduct.GearCode, lLum.HousingOptic.Name, true));

            // The id and repository count printed after send, fill and remove show how each step
            // changes them.
            Console.WriteLine("Send: " + lLum.SendLuminaireToPdtCom(false) + ", id " + lLum.GeneralInfo.PdtLumId + ", repository holds " + lRepository.Count);
            Console.WriteLine("FillLORs: " + lLum.FillLORsPdtCom() + ", LOR " + lLum.PhotometricPerformance.CIECode[4] + ", last cone " + lLum.IntensityTable.ListConeAngles[lLum.IntensityTable.NrOfConeAngles - 1] + " rad, repository holds " + lRepository.Count);
            Console.WriteLine("Remove: " + lLum.RemoveLuminaireFromPdtCom() + ", id " + lLum.GeneralInfo.PdtLumId + ", repository holds " + lRepository.Count);
            return lResult == ELumErrors.CORRECT ? 0 : 2;
        }
    }
}
