/*
 * Gathers three compile-time double constants in one internal class: two taken over from
 * luminaire.CConsts and one fixed at 0.001.
 */
namespace Dralevel
{
    //****************************************************
    // CMath
    // Math constants, used by CLuminaire
    //****************************************************
    internal class CMath
    {
        public const double RAD_TO_DEG = luminaire.CConsts.DEG_RAD;
        public const double HALF_PI = luminaire.CConsts.RAD_90;
        public const double MAX_LIMIT_FLOAT_MATH_INACCURACY = 0.001;
    }
}
