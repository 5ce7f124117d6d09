/*
 * Holds a luminaire's housing data (name, geometrical shape, recessed depth and a PFC string) and
 * defines CShape, a shape kind with length, width, height and diameter that is also used for the
 * optic. A CHousing owns one CShape, created in its constructor. Copy writes the source's values
 * into that existing shape instead of taking the source's reference, so the two housings stay
 * independent. The GeometricalShape setter, by contrast, stores whatever reference it is given.
 * The defaults mean "unknown": empty strings, a recessed depth of CConsts.UNDEFINED_DOUBLE, and a
 * POINT shape with all sizes 0, which CLuminaire.SetGeoShapeToOptShapeIfUndef treats as "no
 * housing shape" and fills from the optic.
 */
namespace luminaire
{
    //***********************************************************************
    // Class CHousing
    // Shell-class, defining the housing
    //***********************************************************************
    internal class CHousing : IHousing
    {
        // Instance variables
        private string ivName;
        private IShape ivGeometricalShape;
        private double ivRecessedDepth;
        private string ivPFC;
        //*************************************************************************
        //*************************************************************************
        public CHousing()
        {
            ivName = "";
            ivGeometricalShape = new CShape();
            // Starts at -1. CLuminaire.SendLuminaireToPdtCom sends the recessed depth without a
            // range check, so an unset depth goes out as -1.
            ivRecessedDepth = CConsts.UNDEFINED_DOUBLE;
            ivPFC = "";
        }
        //************************************************************************
        // Copy
        // Take over the properties of the instance it was copied from
        //*************************************************************************
        public void Copy(IHousing aHousing)
        {
            ivName = aHousing.Name;
            // Copies values into this housing's own shape object, so a later edit of the source
            // shape does not show up here.
            ivGeometricalShape.Copy(aHousing.GeometricalShape);
            ivRecessedDepth = aHousing.RecessedDepth;
            ivPFC = aHousing.PFC;
        }

        /// <remarks>
        /// Accessor properties
        /// </remarks>

        public string Name
        {
            get { return ivName; }
            set { ivName = value; }
        }
        public IShape GeometricalShape
        {
            get { return ivGeometricalShape; }
            // Unlike Copy, this stores the given reference, so the assigned shape object is shared
            // with whoever passed it in.
            set { ivGeometricalShape = value; }
        }
        public double RecessedDepth
        {
            get { return ivRecessedDepth; }
            set { ivRecessedDepth = value; }
        }
        public string PFC
        {
            get { return ivPFC; }
            set { ivPFC = value; }
        }
    }
    //*************************************************************************
    // CShape
    // Class, used by housing and optical information
    //*************************************************************************
    internal class CShape : IShape
    {
        // Instance variables
        private ELumShape ivLumShape;
        private double ivLength;
        private double ivWidth;
        private double ivHeight;
        private double ivDiameter;
        //*************************************************************************
        //*************************************************************************
        public CShape()
        {
            // POINT with all sizes 0 is the state that SetGeoShapeToOptShapeIfUndef recognises as
            // an undefined housing shape.
            ivLumShape = ELumShape.POINT;
            ivLength = 0.0;
            ivWidth = 0.0;
            ivHeight = 0.0;
            ivDiameter = 0.0;
        }
        //*************************************************************************
        // Copy
        // Take over the properties of the instance it was copied from
        //*************************************************************************
        public void Copy(IShape aShape)
        {
            // All five fields are copied whatever the kind. For example, a SPHERE source still
            // passes on its length and width, although the export reads only its diameter.
            ivLumShape = aShape.LumShape;
            ivLength = aShape.Length;
            ivWidth = aShape.Width;
            ivHeight = aShape.Height;
            ivDiameter = aShape.Diameter;
        }

        /// <remarks>
        /// Accessor properties
        /// </remarks>

        public ELumShape LumShape
        {
            set { ivLumShape = value; }
            get { return ivLumShape; }
        }
        public double Length
        {
            set { ivLength = value; }
            get { return ivLength; }
        }
        public double Width
        {
            set { ivWidth = value; }
            get { return ivWidth; }
        }
        public double Height
        {
            set { ivHeight = value; }
            get { return ivHeight; }
        }
        public double Diameter
        {
            set { ivDiameter = value; }
            get { return ivDiameter; }
        }
    }
}
