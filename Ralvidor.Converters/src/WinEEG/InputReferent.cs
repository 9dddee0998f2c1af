/*
 * Names five input referent choices, 0 to 4, with a 16-bit underlying type.
 */
using System;

namespace Ralvidor.Converters.WinEEG
{
    enum InputReferent : Int16
    {
        MONT_INPUT_REF_AA  = 0,
        MONT_INPUT_REF_A1  = 1,
        MONT_INPUT_REF_A2  = 2,
        MONT_INPUT_REF_Ref = 3,
        MONT_INPUT_REF_Cz  = 4,
    }
}
