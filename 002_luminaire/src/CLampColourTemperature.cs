using System;

namespace luminaire
{
    //***********************************************************************
    // CLampColourTemperature
    // Encapsulates the lamp-colour temperature combination, (standardised)
    // CorrectionPhi and CorrectionPower are related with a (theoretical) nominal light output group of 60%
    // This class implements the interface IComparable
    //***********************************************************************
    internal class CLampColourTemperature : ILampColourTemperature, IComparable
    {
        private int ivColourTemperature;
        private double ivCorrectionPhi;
        private double ivCorrectionPower;
        //*************************************************************************
        //*************************************************************************
        public CLampColourTemperature()
        {
            ivColourTemperature = CConsts.UNDEFINED_INT;
            ivCorrectionPhi = CConsts.UNDEFINED_DOUBLE;
            ivCorrectionPower = CConsts.UNDEFINED_DOUBLE;
        }
        //************************************************************************
        // Copy
        // Take over the properties of the instance it was copied from
        //*************************************************************************
        public void Copy(ILampColourTemperature aLampColourTemperature)
        {
            ivColourTemperature = aLampColourTemperature.ColourTemperature;
            ivCorrectionPhi = aLampColourTemperature.CorrectionPhi;
            ivCorrectionPower = aLampColourTemperature.CorrectionPower;
        }

        /// <remarks>
        /// Accessor properties
        /// </remarks>

        public int ColourTemperature
        {
            get { return ivColourTemperature; }
            set { ivColourTemperature = value; }
        }
        //*************************************************************************
        //*************************************************************************
        public double CorrectionPhi
        {
            get { return ivCorrectionPhi; }
            set { ivCorrectionPhi = value; }
        }
        //*************************************************************************
        //*************************************************************************
        public double CorrectionPower
        {
            get { return ivCorrectionPower; }
            set { ivCorrectionPower = value; }
        }
        //*************************************************************************
        // IComparable
        // Implements a sorting algorithm for this objects
        // Lamp-colour combinations having a higher CorrectionPhi will be sorted in a list 
        // at a lower location
        //*************************************************************************
        public int CompareTo(object aOtherLampColourTemperature)
        {
            double lComparision = ((CLampColourTemperature)aOtherLampColourTemperature).CorrectionPhi - this.ivCorrectionPhi;
            if (lComparision < 0.0)
                return -1;
            if (lComparision > 0.0)
                return 1;
            return 0;
        }
    }
}
