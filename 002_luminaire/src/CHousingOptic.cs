/*
 * Holds the optic data of a luminaire: a name, the optical shape, two surface values, a 3D model
 * code, a picture code and an optional picture. The constructor marks every value as unknown
 * (empty strings, -1 surfaces, a default POINT shape, no picture). Copy takes over the values of
 * another optic, filling this optic's own shape object and cloning the picture rather than sharing
 * it. CLuminaire reads these values when it sends the luminaire, writes the ULD picture file, or
 * builds the list row.
 */
using System.Drawing;

namespace luminaire
{
    //***********************************************************************
    // CHousingOptic
    // Encapsulates the housingoptic
    //***********************************************************************
    internal class CHousingOptic : IHousingOptic
    {
        // Instance variables
        private string ivName;
        private IShape ivOpticalShape;
        private double ivSurface76;
        private double ivSurface85;
        private string ivModel3DCode;
        private string ivPictureCode;
        private Bitmap ivPicture;

        //*************************************************************************
        //*************************************************************************
        public CHousingOptic()
        {
            ivName = "";
            ivOpticalShape = new CShape();
            // Both surfaces start at -1. The export sends a surface only when it is 0 or more, and
            // the list row prints it only when it is greater than -1, so an unset surface is left
            // out of both.
            ivSurface76 = CConsts.UNDEFINED_DOUBLE;
            ivSurface85 = CConsts.UNDEFINED_DOUBLE;
            ivModel3DCode = "";
            ivPictureCode = "";
            ivPicture = null;
        }
        //*************************************************************************
        // Copy
        // Take over the properties of the instance it was copied from
        //*************************************************************************
        public void Copy(IHousingOptic aHousingOptic)
        {
            ivName = aHousingOptic.Name;
            // Fills this optic's existing shape object instead of sharing the source's shape.
            ivOpticalShape.Copy(aHousingOptic.OpticalShape);
            ivSurface76 = aHousingOptic.Surface76;
            ivSurface85 = aHousingOptic.Surface85;
            ivModel3DCode = aHousingOptic.Model3DCode;
            ivPictureCode = aHousingOptic.PictureCode;
            // The bitmap is cloned so that disposing or editing the source picture does not affect
            // this copy. A source without a picture clears this one.
            if (aHousingOptic.Picture != null)
            {
                ivPicture = (Bitmap)aHousingOptic.Picture.Clone();
            }
            else
            {
                ivPicture = null;
            }
        }

        /// <remarks>
        /// Accessor properties
        /// </remarks>

        public string Name
        {
            get { return ivName; }
            set { ivName = value; }
        }
        public IShape OpticalShape
        {
            get { return ivOpticalShape; }
            // The setter keeps the given reference, unlike Copy, which copies values.
            set { ivOpticalShape = value; }
        }
        public double Surface76
        {
            set { ivSurface76 = value; }
            get { return ivSurface76; }
        }
        public double Surface85
        {
            get { return ivSurface85; }
            set { ivSurface85 = value; }
        }
        public string Model3DCode
        {
            set { ivModel3DCode = value; }
            get { return ivModel3DCode; }
        }
        public string PictureCode
        {
            get { return ivPictureCode; }
            set { ivPictureCode = value; }
        }
        public Bitmap Picture
        {
            get { return ivPicture; }
            set { ivPicture = value; }
        }
    }
}
