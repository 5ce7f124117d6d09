using System.Collections.Generic;

namespace luminaire
{
    //***********************************************************************
    // CIntensityTable
    // Encapsulates the luminous intensity based on CxGamma
    //***********************************************************************
    internal class CIntensityTable : IIntensityTable
    {
        private IAngles ivListConeAngles;      // List of all posible coneangles
        private IAngles ivListPlaneAngles;     // List of all posible planeangles
        private IIntensityValues ivListIntensityValues;  // Photo metric 2d-field, indexd on cone-/plane angles
        //*************************************************************************
        //*************************************************************************
        public CIntensityTable()
        {
            ivListConeAngles = new CAngles(1);
            ivListPlaneAngles = new CAngles(1);
            ivListIntensityValues = new CIntensityValues(1, 1);
        }
        //*************************************************************************
        // Copy
        // Take over the properties of the instance it was copied from
        //*************************************************************************
        public void Copy(IIntensityTable aIntensityTable)
        {
            ivListConeAngles.Copy(aIntensityTable.ListConeAngles);
            ivListPlaneAngles.Copy(aIntensityTable.ListPlaneAngles);
            ivListIntensityValues.Copy(aIntensityTable.ListIntensityValues);
        }
        //************************************************************************
        // NewIntensityTable
        // Create a list of aSizeConeAngles angles and a list of aSizePlaneAngles angles
        //************************************************************************
        public void NewIntensityTable(int aSizeConeAngles, int aSizePlaneAngles)
        {
            ivListConeAngles = new CAngles(aSizeConeAngles);
            ivListPlaneAngles = new CAngles(aSizePlaneAngles);
            ivListIntensityValues = new CIntensityValues(aSizeConeAngles, aSizePlaneAngles);
        }

        /// <remarks>
        /// Accessor properties
        /// </remarks>

        public IAngles ListConeAngles
        {
            get { return ivListConeAngles; }
            set { ivListConeAngles = value; }
        }
        public IAngles ListPlaneAngles
        {
            get { return ivListPlaneAngles; }
            set { ivListPlaneAngles = value; }
        }
        /// <summary>
        /// Derived from the angle lists, so assigning a list through its setter changes the count
        /// without resizing the value array.
        /// </summary>
        public int NrOfConeAngles { get { return (ivListConeAngles.Length()); } }
        public int NrOfPlaneAngles { get { return (ivListPlaneAngles.Length()); } }
        public IIntensityValues ListIntensityValues
        {
            get { return ivListIntensityValues; }
            set { ivListIntensityValues = value; }
        }
    }
}
