using System;

namespace luminaire
{
    //****************************************************
    // CConsts
    // Constants, used throughout the project
    //****************************************************
    internal class CConsts
    {
        //
        // General
        //
        public const float FLT_EPSILON = (float)1.192092896e-07;   // Smallest such that 1.0+FLT_EPSILON != 1.0

        //
        // Constants to be used to convert Radials to Degrees and vice versa
        //
        public const double DEG_RAD = 57.29577951308232;

        public const double RAD_540 = Math.PI * 3.0;
        public const double RAD_360 = Math.PI * 2.0;
        public const double RAD_270 = Math.PI * 1.5;
        public const double RAD_180 = Math.PI;
        public const double RAD_90 = Math.PI * 0.5;
        public const double RAD_0 = 0.0;
        public const int LINEAR_INTERPOL_DEGREE = 1;
        //
        // Constants to be used to indicate invalid data
        //
        public const int UNDEFINED_INT = -1;
        public const float UNDEFINED_FLOAT = -1.0F;
        public const double UNDEFINED_DOUBLE = -1.0;
    }
}
