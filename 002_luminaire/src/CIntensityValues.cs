/*
 * Stores the intensity table as a two-dimensional array indexed [cone, plane], together with its
 * two sizes. The constructor creates a zero-filled table of the requested shape. Copy replaces the
 * array with a new one sized like the source, so the table takes over the source's shape as well
 * as its values. CLuminaire's RemoveConeAngle and RemovePlaneAngle rely on this to shrink the
 * table.
 */
namespace luminaire
{
    //***********************************************************************
    // Class CIntensityValues
    // Encapsulating a 2D-array of intensities, indexed on Cone- and Plane-angles
    //***********************************************************************
    class CIntensityValues : IIntensityValues
    {
        // Instance variables
        private double[,] ivIntensityValues;
        private int ivSizeCone;
        private int ivSizePlane;
        //***************************************************
        // Constructor
        // Create a new 2D-array of doubles. 
        //***************************************************
        public CIntensityValues(int aSizeCone, int aSizePlane)
        {
            int lIdxCone;
            int lIdxPlane;

            // A new double array is already all 0.0. The loop below sets each cell to 0.0 again,
            // so a 3x2 table starts as six zeros.
            ivIntensityValues = new double[aSizeCone, aSizePlane];
            for (lIdxCone = 0; lIdxCone < aSizeCone; lIdxCone++)
            {
                for (lIdxPlane = 0; lIdxPlane < aSizePlane; lIdxPlane++)
                {
                    ivIntensityValues[lIdxCone, lIdxPlane] = 0.0;
                }
            }
            ivSizeCone = aSizeCone;
            ivSizePlane = aSizePlane;
        }
        //***************************************************
        // Copy
        // Copy intensities from an existing instance
        //***************************************************
        public void Copy(IIntensityValues aIntensityValues)
        {
            // The array is reallocated to the source's sizes. Copying a 2x3 table into a 4x4 one
            // therefore leaves a 2x3 table, not a partly overwritten 4x4 one.
            ivIntensityValues = new double[aIntensityValues.SizeCone, aIntensityValues.SizePlane];
            int lIdxCone;
            int lIdxPlane;

            for (lIdxCone = 0; lIdxCone < aIntensityValues.SizeCone; lIdxCone++)
            {
                for (lIdxPlane = 0; lIdxPlane < aIntensityValues.SizePlane; lIdxPlane++)
                {
                    ivIntensityValues[lIdxCone, lIdxPlane] = aIntensityValues[lIdxCone, lIdxPlane];
                }
            }
            // The sizes are updated only after the loop, so SizeCone and SizePlane always describe
            // the array that was just filled.
            ivSizeCone = aIntensityValues.SizeCone;
            ivSizePlane = aIntensityValues.SizePlane;
        }

        /// <remarks>
        /// Accessor properties
        /// </remarks>

        public double this[int aConeIndex, int aPlaneIndex]
        {
            // Index order is [cone, plane]. An index outside the current sizes throws
            // IndexOutOfRangeException from the array.
            get { return ivIntensityValues[aConeIndex, aPlaneIndex]; }
            set { ivIntensityValues[aConeIndex, aPlaneIndex] = value; }
        }
        public int SizeCone { get { return ivSizeCone; } }
        public int SizePlane { get { return ivSizePlane; } }
    }
}
