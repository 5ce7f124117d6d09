using System;

namespace Dralevel
{
    //****************************************************
    // CMath
    // Math constants, used by CLuminaire
    //****************************************************
    internal class CMath
    {
        public const double RAD_TO_DEG = 180.0 / Math.PI;
        public const double HALF_PI = Math.PI / 2.0;
        public const double MAX_LIMIT_FLOAT_MATH_INACCURACY = 0.001;
    }
}
