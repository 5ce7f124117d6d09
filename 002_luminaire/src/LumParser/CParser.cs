/*
 * Base parser whose virtual Parse reports CORRECT without reading its luminaire or buffer.
 */
namespace luminaire.LumParser
{
    internal class CParser
    {
        protected EDataOrigin ivDataOrigin; 
        internal virtual ELumErrors Parse(ILuminaire aLum, string aXPHLBuffer)
        {
            return ELumErrors.CORRECT;
        }
    }
}
